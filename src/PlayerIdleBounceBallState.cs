using UnityEngine;

/// <summary>
/// Idle bouncing the ball (PS_IDLE_BOUNCE_BALL): one of the idle animations.
/// </summary>
public class PlayerIdleBounceBallState : PlayerIdleAnimationState
{
	public PlayerIdleBounceBallState(PlayerStateController pc) : base(pc, "idle_bounceball") { }
}
