using UnityEngine;

/// <summary>
/// Idle without the ball (PS_IDLE_NO_BALL).
/// </summary>
public class PlayerIdleNoBallState : BasePlayerState
{
	public PlayerIdleNoBallState(PlayerStateController pc) : base(pc) { }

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
