/*
 * Moves a ball carrier from their current court spot to another one in four phases kept in state:
 * turn to an angled start direction, run along it, curve onto the target, then turn to face
 * canasta and switch to PS_TEAM_IDLE_BOUNCING. OnEnterState picks the target PositionData from
 * currentPos, goToBasketDir and how far the player stands from their spot, and stores it back in
 * playerController.currentPos. Each frame, OnUpdate advances the phase and then lets the
 * controlled player's input or the AI act, so a shot, swipe or AI choice can cut the drive short.
 * Colliding with a player in PlayerHoldPositionState costs the ball and switches possession.
 */
using UnityEngine;

public class PlayerGoToBasketState : BasePlayerState
{
	public PlayerGoToBasketState(PlayerStateController pc) : base(pc) { }
	/// <summary>
	/// World position of the chosen PositionData; phases 2 and 3 measure against it, and phase 3
	/// snaps onto it.
	/// </summary>
	Vector3 destinyPos;
	Quaternion rFinal;
	Quaternion rStart;
	Vector3 dirMove;
	float lerp = 0;
	/// <summary>
	/// Phase of the drive: 1 turns to rStart, 2 runs straight, 3 homes in on destinyPos, 4 turns to
	/// rFinal, and 0 means finished or exited.
	/// </summary>
	public int state = 0;

	float timeAI;
	float lastTimeAI;
	bool backwards = false;

	/// <summary>
	/// Distance run during phase 2; it is reset on entry.
	/// </summary>
	float acumul = 0;

	/// <summary>
	/// When true, phase 3 steers straight at destinyPos instead of rotating the player towards it.
	/// </summary>
	bool straight;
	float speed;

	public override void OnEnterState()
	{
		// Counts drives since the last reset; FinishedGoTo and idle bouncing reset it, and
		// UpdateControlled ignores side swipes once it exceeds 2.
		playerController.numberMoves++;

		timeAI = 0.1f;

		acumul = 0;

		speed = playerController.MoveSpeed;

		PositionData goToPositionData;

		Vector3 currentPositionDataPos = playerController.currentPos.transform.position;
		// Distance to the assigned spot; 1.5 or more means the player has drifted off it.
		float d = Vector3.Distance(currentPositionDataPos, playerController.transform.position);

		if (playerController.currentPos.distanceToBasket == 7)
		{
			if (playerController.goToBasketDir == 1)
			{
				goToPositionData = playerController.currentPos.nextRight;
			}
			else
			{
				goToPositionData = playerController.currentPos.nextLeft;
			}
		}
		else if (d >= 1.5f)
		{
			// Off the spot and closer than 7: from the spot named "3", direction 1 keeps that spot
			// and -1 goes to positions[1]; from any other spot, 1 goes to positions[3] and -1
			// keeps the current spot. Beyond 7 the player returns to the current spot.
			if (playerController.currentPos.distanceToBasket < 7)
			{
				if (playerController.currentPos.name == "3")
				{
					if (playerController.goToBasketDir == 1)
					{
						goToPositionData = playerController.currentPos;
					}
					else
					{
						goToPositionData = Game.Instance.positionsData.positions[1];
					}
				}
				else
				{
					if (playerController.goToBasketDir == 1)
					{
						goToPositionData = Game.Instance.positionsData.positions[3];
					}
					else
					{
						goToPositionData = playerController.currentPos;
					}
				}
			}
			else
			{
				goToPositionData = playerController.currentPos;
			}
		}
		else
		{
			// Standing on the spot, step to the neighbour on the chosen side, as the distance-7
			// case does.
			if (playerController.goToBasketDir == 1)
			{
				goToPositionData = playerController.currentPos.nextRight;
			}
			else
			{
				goToPositionData = playerController.currentPos.nextLeft;
			}
		}

		Vector3 targetPos = Game.Instance.canasta.transform.position;
		targetPos.y = 0;

		// Reassigned before moving, so the next drive and later states start from the new spot.
		playerController.currentPos = goToPositionData;

		destinyPos = goToPositionData.transform.position;

		playerController.playerBounced = true;
		playerController.playerIsBouncing = true;


		playerController.ResetAllTriggers();

		if (playerController.handBouncing == 1)
		{
			playerController.animator.SetTrigger("run_bounce_right");
		}
		else
		{
			playerController.animator.SetTrigger("run_bounce_left");
		}

		// For a closer target, aim at canasta rotated by angleOffset: 40 by default, 55 when a
		// defender in front is within 1.0, and 10 with no defender in front. Direction 1 uses
		// positive yaw.
		if (goToPositionData.distanceToBasket < 7)
		{
			float angleOffset = 40;
			if (IsDefenderInFront())
			{
				if (GetDistanceFromDefender() <= 1.0f)
				{
					angleOffset = 55;
				}
			}
			else
			{
				angleOffset = 10;
			}

			dirMove = Quaternion.Euler(0, playerController.goToBasketDir == 1 ? angleOffset : -angleOffset, 0) * (targetPos - playerController.transform.position).normalized;
		}
		else
		{
			// Otherwise aim at the target rotated 35 degrees against the drive direction, so phase
			// 3 bends back onto the spot.
			dirMove = Quaternion.Euler(0, playerController.goToBasketDir == 1 ? -35 : 35, 0) * (destinyPos - playerController.transform.position).normalized;
		}

		dirMove = dirMove.normalized;
		rStart = Quaternion.LookRotation(dirMove.normalized);

		lerp = 0;
		state = 1;
		lastTimeAI = -1;

		straight = false;


		// Already within 1.5 of the target: skip the turn and the run and home in directly.
		if (Vector3.Distance(playerController.transform.position, destinyPos) < 1.5f)
		{
			straight = true;
			state = 3;
		}

	}

	public override void OnExitState()
	{
		state = 0;

	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		playerController.animator.SetFloat("attack_speed", speed);

		if (state == 1)
		{
			// A Lerp factor of deltaTime*30 closes the gap quickly; within 2 degrees the rotation
			// snaps and phase 2 begins.
			playerController.transform.rotation = Quaternion.Lerp(playerController.transform.rotation, rStart, Time.deltaTime * 30);

			float a = Quaternion.Angle(playerController.transform.rotation, rStart);
			if (a <= 2)
			{
				playerController.transform.rotation = rStart;
				state = 2;
			}

		}
		else if (state == 2)
		{
			// dstToDest is remeasured every frame, so the run stops once acumul reaches 35% of
			// what remains. For example, starting 10 away and heading straight at the spot, that
			// happens at about 2.59, since 2.59 >= 0.35 * 7.41.
			float dstToDest = Vector3.Distance(destinyPos, playerController.transform.position);

			dirMove = playerController.transform.forward;
			dirMove.y = 0;

			Vector3 diff = dirMove * playerController.MoveSpeed * Time.deltaTime;
			float dist = diff.magnitude;
			acumul += dist;

			speed = playerController.MoveSpeed;

			if (acumul >= dstToDest * 0.35f)
			{
				state = 3;
				// Returning before the move keeps the crossing frame from stepping any further.
				return;
			}

			playerController.transform.position += diff;
		}
		else if (state == 3)
		{
			// Measured on X and Z only, so a height difference cannot block arrival.
			float distanceXZ = Vector2.Distance(new Vector2(playerController.transform.position.x, playerController.transform.position.z), new Vector2(destinyPos.x, destinyPos.z));

			Quaternion rot = UpdateDirection();
			if (straight)
			{
				dirMove = destinyPos - playerController.transform.position;
			}
			else
			{
				// The turn rate rises from 5 to 25 within 2 units, which tightens the curve near
				// the spot.
				playerController.transform.rotation = Quaternion.Lerp(playerController.transform.rotation, rot, Time.deltaTime * (Vector3.Distance(playerController.transform.position, destinyPos) < 2f ? 25 : 5));
				dirMove = playerController.transform.forward;
			}

			dirMove.y = 0;

			Vector3 diff = dirMove.normalized * playerController.MoveSpeed * Time.deltaTime;
			float magnitude = diff.magnitude;

			speed = playerController.MoveSpeed;

			// Arrive when this frame's step would reach or pass the spot; snapping to it prevents
			// overshoot.
			if (distanceXZ <= magnitude)
			{

				playerController.transform.position = destinyPos;

				Vector3 diffBasket = Game.Instance.canasta.position - playerController.transform.position;
				diffBasket.y = 0;
				rFinal = Quaternion.LookRotation(diffBasket.normalized);
				state = 4;
			}
			else
			{
				playerController.transform.position += diff;
			}
		}
		else if (state == 4)
		{
			speed = 0;

			// Turns at twice RotationSpeed; FinishedGoTo runs once within 10 degrees.
			playerController.transform.rotation = Quaternion.Slerp(playerController.transform.rotation, rFinal, playerController.RotationSpeed * 2 * Time.deltaTime);

			float a = Quaternion.Angle(playerController.transform.rotation, rFinal);
			if (a < 10)
			{
				FinishedGoTo();
			}
		}

		if (playerController.isControlled)
		{
			// During the T_FASE6_BOSS tutorial, input and AI run only at step 48.
			if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step == 48)
			{
				UpdateControlled();
			}
		}
		else
		{
			if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step == 48)
			{
				UpdateIA();
			}
		}
	}

	private void UpdateControlled()
	{
		// A shot input becomes a dunk within 3 units of canasta (projected to y = 0) when no
		// defender is in front, and a shot otherwise.
		if (playerController.input.DetectInput(playerController))
		{
			float d = Vector3.Distance(playerController.transform.position, new Vector3(Game.Instance.canasta.position.x, 0, Game.Instance.canasta.position.z));

			if (!IsDefenderInFront() && d < 3)
			{
				playerController.ChangeState(EPlayerState.PS_TEAM_DUNK);
			}
			else
			{
				playerController.ChangeState(EPlayerState.PS_SHOOTING);

			}

			return;
		}

		InputManager.INPUT sw = playerController.inputManager.DetectSwipe();

		switch (sw)
		{
			case InputManager.INPUT.SWIPE_DOWN:
				break;
			case InputManager.INPUT.SWIPE_LEFT:
				// Once numberMoves exceeds 2, the swipe returns without chaining another move.
				if (playerController.numberMoves > 2) return;
				playerController.goToBasketDir = -1;
				playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_LEFT);
				break;
			case InputManager.INPUT.SWIPE_RIGHT:
				if (playerController.numberMoves > 2) return;
				playerController.goToBasketDir = 1;
				playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_RIGHT);
				break;
			case InputManager.INPUT.TAP:
				playerController.ChangeState(EPlayerState.PS_TEAM_FAINT);
				break;
		}
	}

	private void UpdateIA()
	{
		playerController.iaController.iaAttackAction();
	}

	private Quaternion UpdateDirection()
	{
		// Flat direction to the target, used in phase 3 when straight is false.
		Vector3 diffBasket = destinyPos - playerController.transform.position;

		diffBasket.y = 0;
		return Quaternion.LookRotation(diffBasket.normalized);
	}

	void FinishedGoTo()
	{
		state = 0;

		playerController.numberMoves = 0;
		playerController.ChangeState(EPlayerState.PS_TEAM_IDLE_BOUNCING);
	}

	public override void Oncollision(Collision c)
	{
		base.Oncollision(c);

		if (c.collider.tag == "Player")
		{
			PlayerStateController p = c.collider.GetComponent<PlayerStateController>();
			// Skips the player's own collider.
			if (p == playerController) return;
			// A defender holding position is knocked back; the carrier drops the ball and goes
			// idle, and possession switches with 1.5f passed on.
			if (p.CurrentState is PlayerHoldPositionState)
			{
				p.ChangeState(EPlayerState.PS_TEAM_FALL_BACK);

				playerController.DropBall();

				playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);

				(Game.Instance.gameStateController.currentState as TeamGameState).SwithPossession(1.5f);
			}
		}
	}
}
