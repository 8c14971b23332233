/*
 * Freezes a defender in front of a driving attacker. For an AI defender, it also slows the game by
 * the attacker's velocity minus the defender's defense. The slow-down ends after 0.3 seconds, when
 * the attacker stops driving, or on exit. Once the defender no longer blocks the path, leaveDelay
 * runs down and the defender returns to covering.
 */
using UnityEngine;

public class PlayerHoldPositionState : BasePlayerState
{
	float time;
	float leaveDelay;

	public PlayerHoldPositionState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("standstill");
		playerController.animator.SetFloat("defense_speed", 0);

		if (!playerController.isControlled)
		{
			PlayerStateController defendingController = playerController.playerDefending;

			if (defendingController == null)
			{
				TimeManagement.SetTimeScale( 1.0f );
				return;
			}

			int difference = defendingController.skills.velocity - playerController.skills.defense;
			float m = -0.0037f;
			// b works out to 0.43, so a difference of 0 gives scale 0.43, -100 gives 0.8 and 100
			// gives 0.06; the clamps match the line's ends.
			float b = 0.06f - (m * 100);
			float value;

			if ( difference <= -100 )
				value = 0.8f;
			else if (difference >= 100)
				value = 0.060f;
			else
				value = m * difference + b;

			TimeManagement.SetTimeScale( value );

		}
		else
		{
			TimeManagement.SetTimeScale( 1.0f );
		}

		time = 0.3f;

		if (playerController.isControlled)
		{
			// Faster controlled players leave sooner: velocity 100 gives 0.2 seconds and 0 gives 1
			// second.
			leaveDelay = Mathf.Lerp(0.2f, 1f, (100 - playerController.skills.velocity)/100.0f);
		}
		else
		{
			if (playerController.difficultyIA < 20)
			{
				leaveDelay = 1.0f;
			}
			else if (playerController.difficultyIA < 50)
			{
				// At difficulty 20 this gives 0.52 and at 49 about 0.40; from 50 the delay falls
				// to between 0.1 and 0.
				leaveDelay = Mathf.Lerp(0.2f, 0.6f, (100 - playerController.difficultyIA) / 100.0f);
			}
			else
			{
				leaveDelay = Mathf.Lerp(0.0f, 0.2f, (100 - playerController.difficultyIA) / 100.0f);
			}
			
		}
	}

	public override void OnExitState()
	{
		TimeManagement.SetTimeScale( 1.0f );
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		time -= Time.deltaTime;
		if ( time <= 0 || playerController.playerDefending.currentStateEnum != EPlayerState.PS_TEAM_MODE_GOTO_BASKET)
		{
			TimeManagement.SetTimeScale( 1.0f );
		}


		Vector3 a = Game.instance.canasta.transform.position - playerController.transform.position;
		a.y = 0;

		Vector3 b = Game.instance.canasta.transform.position - playerController.playerDefending.transform.position;
		b.y = 0;

		// Leave when the defender is no farther from canasta than the attacker, the attacker is
		// 2.5 away, shooting, or off the defender's line by 15 degrees.
		if (
			GetDistanceToBasket() >= playerController.playerDefending.CurrentState.GetDistanceToBasket()
			|| playerController.playerDefending.CurrentState.GetDistanceFromDefender() >= 2.5f
			|| playerController.playerDefending.currentStateEnum == EPlayerState.PS_SHOOTING
			|| Vector3.Angle( a, b ) >= 15f
			)
		{
			leaveDelay -= Time.deltaTime;
			if (leaveDelay <= 0)
			{
				playerController.ChangeState(EPlayerState.PS_COVERING);
			}
		}

	}
}
