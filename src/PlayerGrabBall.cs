using UnityEngine;

/// <summary>
/// Three-point grab of the next ball from the cart (PS_3P_GRAB_BALL): the ball goes to the hand and,
/// once the grab has played, the player waits to shoot it.
/// </summary>
public class PlayerGrabBall : PlayerTimedState
{
	public PlayerGrabBall(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("grab_ball");
		playerController.GrabNextBall();
		remaining = 0.4f;
	}

	public override void OnExitState()
	{
	}

	protected override void OnTimeUp()
	{
		// With no ball taken (the cart ran out) the wait state moves on to the next cart.
		if (playerController.CurrentBall == null)
			playerController.ChangeState(EPlayerState.PS_3P_WAIT_GRAB_BALL);
		else
			playerController.ChangeState(EPlayerState.PS_WAITING_TO_SHOOT);
	}
}
