using UnityEngine;

/// <summary>
/// Wait after a shot in the shooting modes (PS_SHOOTING_WAITING).
/// </summary>
public class PlayerShootingWaitState : BasePlayerState
{
	public PlayerShootingWaitState(PlayerStateController pc) : base(pc) { }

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
