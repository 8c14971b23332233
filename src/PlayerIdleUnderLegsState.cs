using UnityEngine;

/// <summary>
/// Idle passing the ball under the legs (PS_IDLE_UNDER_LEGS): one of the idle animations.
/// </summary>
public class PlayerIdleUnderLegsState : PlayerIdleAnimationState
{
	public PlayerIdleUnderLegsState(PlayerStateController pc) : base(pc, "idle_underlegs") { }
}
