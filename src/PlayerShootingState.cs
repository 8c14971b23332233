using UnityEngine;

/// <summary>
/// Shooting state of the shooting modes (PS_SHOOTING outside TEAM_ONE_VS_ONE).
/// </summary>
public class PlayerShootingState : BasePlayerState
{
	public PlayerShootingState(PlayerStateController pc) : base(pc) { }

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
