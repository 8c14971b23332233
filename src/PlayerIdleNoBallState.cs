using UnityEngine;

/// <summary>
/// Idle without the ball (PS_IDLE_NO_BALL): after a possession, at the end of a match, or after a
/// move that is not followed by a shot. It never leaves on its own.
/// </summary>
public class PlayerIdleNoBallState : BasePlayerState
{
	public PlayerIdleNoBallState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();

		// An instant transition jumps straight to the idle pose and is used once.
		if (playerController.instantTransition)
		{
			playerController.animator.Play("idle", 0, 0f);
			playerController.instantTransition = false;
		}
		else
		{
			playerController.animator.SetTrigger("idle_noball");
		}

		playerController.playerIsBouncing = false;
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
