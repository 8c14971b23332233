using UnityEngine;

/// <summary>
/// Three-point grab of the next ball from the cart (PS_3P_GRAB_BALL).
/// </summary>
public class PlayerGrabBall : BasePlayerState
{
	public PlayerGrabBall(PlayerStateController pc) : base(pc) { }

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
