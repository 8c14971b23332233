using UnityEngine;

/// <summary>
/// Runs or walks the player to the destination GoTo set (PS_RUNNING). An instant GoTo places the
/// player at once. On arrival the player faces lookAt and, for a move to shoot, gets ready for the
/// next shot (the cart in the three-point contest); otherwise it goes idle.
/// </summary>
public class PlayerRunningState : BasePlayerState
{
	Vector3 destiny;
	float speed;
	bool arrived;

	public PlayerRunningState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		destiny = playerController.DestinyPos;
		arrived = false;

		if (playerController.Instant)
		{
			// The new spot is taken now; the state moves on in the next update, since a state change
			// from inside OnEnterState would be overwritten by the one that is still running.
			playerController.transform.position = destiny;
			arrived = true;
			return;
		}

		playerController.ResetAllTriggers();
		if (playerController.goWalk)
		{
			speed = playerController.walkSpeed;
			playerController.animator.SetTrigger("walk");
		}
		else
		{
			speed = playerController.MoveSpeed;
			playerController.animator.SetTrigger("run");
		}
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		if (arrived)
		{
			Arrive();
			return;
		}

		// During bullet time the player keeps moving in real time while the world is slowed, as its
		// animation does.
		float dt = playerController.powerController.Powers[(int)EPowerType.P_BULLETTIME].IsActive ? TimeManagement.GetDT() : Time.deltaTime;

		Vector3 dir = destiny - playerController.transform.position;
		dir.y = 0;
		float step = speed * dt;

		if (dir.magnitude <= step)
		{
			playerController.transform.position = destiny;
			Arrive();
			return;
		}

		playerController.transform.rotation = Quaternion.Slerp(playerController.transform.rotation, Quaternion.LookRotation(dir.normalized), Mathf.Clamp01(dt * 10.0f * playerController.RotationSpeed));
		playerController.transform.position += dir.normalized * step;
	}

	void Arrive()
	{
		Vector3 look = playerController.lookAt - playerController.transform.position;
		look.y = 0;
		if (look.sqrMagnitude > 0.0001f)
		{
			playerController.transform.rotation = Quaternion.LookRotation(look.normalized);
		}

		if (playerController.goShoot)
		{
			if (Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
				playerController.ChangeState(EPlayerState.PS_3P_WAIT_GRAB_BALL);
			else
				playerController.ChangeState(EPlayerState.PS_WAITING_TO_SHOOT);
		}
		else
		{
			playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
		}
	}
}
