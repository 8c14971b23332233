using UnityEngine;

/// <summary>
/// Runs or walks the player to the destination GoTo set (PS_RUNNING).
/// </summary>
public class PlayerRunningState : BasePlayerState
{
	public PlayerRunningState(PlayerStateController pc) : base(pc) { }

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
