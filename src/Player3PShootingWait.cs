using UnityEngine;

/// <summary>
/// Three-point wait after a shot (PS_SHOOTING_WAITING in THREE_POINT): the player watches the ball
/// for a moment, then goes back to the cart for the next one.
/// </summary>
public class Player3PShootingWait : PlayerTimedState
{
	public Player3PShootingWait(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		remaining = 0.6f;
	}

	public override void OnExitState()
	{
	}

	protected override void OnTimeUp()
	{
		playerController.ChangeState(EPlayerState.PS_3P_WAIT_GRAB_BALL);
	}
}
