using UnityEngine;

/// <summary>
/// Three-point wait before taking the next ball from the cart (PS_3P_WAIT_GRAB_BALL). When the
/// current cart is empty the player runs to the next one; after the last cart it stays idle.
/// </summary>
public class PlayerWaitingGrabBall : PlayerTimedState
{
	public PlayerWaitingGrabBall(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("idle_noball");
		remaining = 0.2f;
	}

	public override void OnExitState()
	{
	}

	protected override void OnTimeUp()
	{
		BallCart[] carts = Game.Instance.carts;
		if (playerController.currentCart < carts.Length && !carts[playerController.currentCart].isEmpty())
		{
			playerController.ChangeState(EPlayerState.PS_3P_GRAB_BALL);
			return;
		}

		// The cart camera of the last shot goes back to the main camera before moving on.
		playerController.Restore3PCam();
		playerController.currentCart++;

		if (playerController.currentCart >= carts.Length)
		{
			playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
			return;
		}

		// The player stands beside the next cart, on its side toward the basket. Arriving from a
		// move to shoot brings it back to this state.
		Transform cart = carts[playerController.currentCart].transform;
		Vector3 toBasket = playerController.canasta.position - cart.position;
		toBasket.y = 0;
		Vector3 spot = cart.position + toBasket.normalized * 0.7f;
		spot.y = 0;

		playerController.GoTo(spot, false, false, true, playerController.canasta.position);
	}
}
