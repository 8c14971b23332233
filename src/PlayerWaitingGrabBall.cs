using UnityEngine;

/// <summary>
/// Three-point wait before taking the next ball from the cart (PS_3P_WAIT_GRAB_BALL).
/// </summary>
public class PlayerWaitingGrabBall : BasePlayerState
{
	public PlayerWaitingGrabBall(PlayerStateController pc) : base(pc) { }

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
