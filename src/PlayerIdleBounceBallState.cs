using UnityEngine;

/// <summary>
/// Idle bouncing the ball (PS_IDLE_BOUNCE_BALL).
/// </summary>
public class PlayerIdleBounceBallState : BasePlayerState
{
	public PlayerIdleBounceBallState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		throw new System.NotImplementedException();
	}

	public override void OnExitState()
	{
		throw new System.NotImplementedException();
	}

	public override void OnUpdate()
	{
		throw new System.NotImplementedException();
	}
}
