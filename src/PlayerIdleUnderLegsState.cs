using UnityEngine;

/// <summary>
/// Idle passing the ball under the legs (PS_IDLE_UNDER_LEGS).
/// </summary>
public class PlayerIdleUnderLegsState : BasePlayerState
{
	public PlayerIdleUnderLegsState(PlayerStateController pc) : base(pc) { }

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
