using UnityEngine;

/// <summary>
/// Idle spinning the ball on a finger (PS_IDLE_SPINBALL): plays its idle animation and stays
/// until another state is asked for.
/// </summary>
public class PlayerIdleSpinBallState : BasePlayerState
{
	public PlayerIdleSpinBallState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("idle_spinball");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
