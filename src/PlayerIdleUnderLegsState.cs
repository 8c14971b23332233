using UnityEngine;

/// <summary>
/// Idle passing the ball under the legs (PS_IDLE_UNDER_LEGS): plays its idle animation and stays
/// until another state is asked for.
/// </summary>
public class PlayerIdleUnderLegsState : BasePlayerState
{
	public PlayerIdleUnderLegsState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("idle_underlegs");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
