using UnityEngine;

/// <summary>
/// Three-point wait after a shot (PS_SHOOTING_WAITING in THREE_POINT).
/// </summary>
public class Player3PShootingWait : BasePlayerState
{
	public Player3PShootingWait(PlayerStateController pc) : base(pc) { }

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
