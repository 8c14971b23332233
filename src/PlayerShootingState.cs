using UnityEngine;

/// <summary>
/// Shooting state of the shooting modes (PS_SHOOTING outside TEAM_ONE_VS_ONE). Sets the points of
/// the ball and plays the shot; the ball leaves the hand at the animation event
/// OnAnimationEventRelaseBall, which moves the player on to PS_SHOOTING_WAITING.
/// </summary>
public class PlayerShootingState : BasePlayerState
{
	public PlayerShootingState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		// A ghost shot or a cutscene shot can start without the waiting state having handed a ball.
		if (playerController.CurrentBall == null)
		{
			playerController.GetBall();
		}

		// Shots made without a swipe (computer player, ghost replay, cutscene) get their power here;
		// a controlled shot keeps the one its swipe gave.
		if (!playerController.isControlled || playerController.isCutscene)
		{
			playerController.input.calculateSpeed(playerController);
		}

		Ball b = playerController.CurrentBall;
		if (b != null)
		{
			// Every ball of the three-point contest is worth three; elsewhere the spot decides.
			if (Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
				b.points = 3;
			else
				b.points = playerController.input.Points;

			playerController.animator.SetInteger("shotPoints", b.points);

			// Attempts by kind, compared with the makes at the end of the match.
			if (playerController.isControlled && !playerController.isCutscene)
			{
				if (b.points == 2)
					playerController.shots2++;
				else if (b.points == 3)
					playerController.shots3++;
			}

			// A live player records the shot, so that a replay of this match shoots at the same time.
			// Its result is recorded by AddScoreToTeam under the same shot id.
			if (playerController.ghost != null && !playerController.ghost.isFilled && !playerController.isCutscene)
			{
				playerController.ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, Game.Instance.gameTime, Vector3.zero, 0, EPowerType.P_BONUS_SCORE, b.shotId));
			}
		}

		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("shoot");
	}

	public override void OnExitState()
	{
		// A cutscene shot lasts until the cutscene moves the player on. A new Shoot() straight into
		// this state again keeps the flag it has just set.
		if (playerController.futureStateEnum != EPlayerState.PS_SHOOTING)
		{
			playerController.isCutscene = false;
		}
	}

	public override void OnUpdate()
	{
		Vector3 d = playerController.canasta.position - playerController.transform.position;
		d.y = 0;
		if (d.sqrMagnitude < 0.0001f)
			return;

		// Turns gradually toward the basket on the ground plane during the shot.
		Quaternion r = Quaternion.LookRotation(d.normalized);
		playerController.transform.rotation = Quaternion.Lerp(playerController.transform.rotation, r, Mathf.Clamp01(Time.deltaTime * 4));
	}
}
