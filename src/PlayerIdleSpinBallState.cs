using UnityEngine;

/// <summary>
/// Idle spinning the ball on a finger (PS_IDLE_SPINBALL): one of the idle animations.
/// </summary>
public class PlayerIdleSpinBallState : PlayerIdleAnimationState
{
	public PlayerIdleSpinBallState(PlayerStateController pc) : base(pc, "idle_spinball") { }
}
