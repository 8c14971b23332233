using UnityEngine;

/// <summary>
/// Three-point waiting-to-shoot state (PS_WAITING_TO_SHOOT in THREE_POINT).
/// </summary>
public class PlayerWaitingToShoot : BasePlayerState
{
	public PlayerWaitingToShoot(PlayerStateController pc) : base(pc) { }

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
