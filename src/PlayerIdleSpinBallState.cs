using UnityEngine;

/// <summary>
/// Idle spinning the ball (PS_IDLE_SPINBALL).
/// </summary>
public class PlayerIdleSpinBallState : BasePlayerState
{
	public PlayerIdleSpinBallState(PlayerStateController pc) : base(pc) { }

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
