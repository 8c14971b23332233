using UnityEngine;

/// <summary>
/// Wait after a shot in the shooting modes (PS_SHOOTING_WAITING): while the ball flies the player
/// stays, then runs to a new spot on the court and gets ready to shoot again. Rampage shoots again
/// from the same spot at once; teleport takes the new spot instantly. A replayed ghost waits for
/// its recorded moves instead.
/// </summary>
public class PlayerShootingWaitState : BasePlayerState
{
	float remaining;

	public PlayerShootingWaitState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		if (playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive)
			remaining = 0.3f;
		else
			remaining = 1.0f;
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		if (Game.Instance.isPaused)
			return;

		// The ghost's moves and shots come from its recording (StepUpdate).
		if (!playerController.isControlled && playerController.ghost != null && playerController.ghost.isFilled)
			return;

		// During bullet time the player acts in real time while the world is slowed.
		if (playerController.powerController.Powers[(int)EPowerType.P_BULLETTIME].IsActive)
			remaining -= TimeManagement.GetDT();
		else
			remaining -= Time.deltaTime;

		if (remaining > 0)
			return;

		if (playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive)
		{
			playerController.ChangeState(EPlayerState.PS_WAITING_TO_SHOOT);
			return;
		}

		// GetNewCourtPosition gives the free-throw spot while that power is active.
		Vector3 pos = playerController.GetNewCourtPosition();
		bool teleport = playerController.powerController.Powers[(int)EPowerType.P_TELETRANSPORT].IsActive;

		if (teleport)
		{
			// A trail copy is left where the player stood.
			playerController.SetOneGhostModel(0.5f);
		}

		if (playerController.ghost != null && !playerController.ghost.isFilled)
		{
			playerController.ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_MOVE, Game.Instance.gameTime, pos, 0, EPowerType.P_BONUS_SCORE, -1));
		}

		playerController.GoTo(pos, teleport, false, true, playerController.canasta.position);
	}
}
