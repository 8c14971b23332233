using UnityEngine;

/// <summary>
/// Lost-match state (PS_LOOSE).
/// </summary>
public class PlayerLooseState : BasePlayerState
{
	public PlayerLooseState(PlayerStateController pc) : base(pc) { }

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
