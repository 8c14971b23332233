using UnityEngine;

/// <summary>
/// Idle bouncing the ball (PS_IDLE_BOUNCE_BALL): plays its idle animation and stays
/// until another state is asked for.
/// </summary>
public class PlayerIdleBounceBallState : BasePlayerState
{
	public PlayerIdleBounceBallState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("idle_bounceball");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
