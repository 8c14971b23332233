/*
 * Runs a team match as a series of possessions. SetInitialState starts a possession: it resets the
 * shared 24-second possession clock and 5-second penalty clock on Game.Instance, repositions both
 * teams and gives the ball to the attacking team's first player. OnUpdate steps the players,
 * counts those clocks down and ends a possession through SwithPossession, either at once or after
 * a delay; a requested replay also ends with a switch. Once gameObjectives reports the game over,
 * bEnd is set and the state moves to GS_TEAM_END when the ball is no longer in the air.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamGameState : BaseGameState 
{

	/// <summary>
	/// Set by PlayerReplayDelayed; the replay starts when timeUntilReplayStart runs out.
	/// </summary>
	bool wantsReplay = false;
	float timeUntilReplayStart = 0.0f;
	float countdownSwitchPossession = 0.0f;
	/// <summary>
	/// While true, the main update block is skipped, so players are not stepped until the pending
	/// switch happens.
	/// </summary>
	bool switchPosessionDelayed = false;

	AudioClip audio_end_possession;


	public TeamGameState( GameStateController sm ) : base( sm ) 
	{
		// Loaded once per state instance; it is played at the world origin whenever a possession
		// ends on a clock.
		audio_end_possession = Resources.Load<AudioClip>("Audios/final de possessio");
	}

	public override void OnEnterState()
	{
		// In the tutorial's boss phase, the tutorial is set to step 5 and DoMagic runs before the
		// first possession starts.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS)
		{
			God.instance.tutorial.step = 5;
			God.instance.tutorial.DoMagic();
		}
		start = true;

		Game.Instance.ball.mat1 = Game.Instance.matBall;
		Game.Instance.ball.GetComponent<Renderer>().material = Game.Instance.ball.mat1;

		switchPosessionDelayed = false;
		// bEnd has to be cleared before the SetInitialState call below, because that call does
		// nothing while bEnd is set.
		bEnd = false;
		wantsReplay = false;
		Game.Instance.replay.Init();


		// Team1 possession intro
		SetInitialState(1);

		Game.Instance.canastaCheck.SetActive(true);


	}

	/// <summary>
	/// Steps every player on both teams unless the tutorial freezes play; when bEnd is set it calls
	/// EndGame on all players instead.
	/// </summary>
	void PlayersUpdate()
	{
		if (God.instance.tutorial.freeze)
			return;

		if (!bEnd)
		{
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].StepUpdate();
			}
			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].StepUpdate();
			}
		}
		else
		{
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].EndGame();
			}
			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].EndGame();
			}
		}
	}

	public override void OnUpdate()
	{	
		if ( Game.Instance.isPaused )
			return;

		if ( !start )
			return;
		
		// The delayed switch counts down only while the game is not over; when it fires, the rest
		// of the frame is skipped.
		if ( switchPosessionDelayed && !bEnd)
		{
			countdownSwitchPossession -= Time.deltaTime;
			if ( countdownSwitchPossession <= 0.0f )
			{
				switchPosessionDelayed = false;
				SwithPossession();
				return;
			}
		}


		// Runs only when no replay is playing, the game has not ended and no switch is pending.
		if ( !Game.Instance.replay.isReplayOn && !bEnd && !switchPosessionDelayed)
		{
			PlayersUpdate();

			// When the objectives end the game, every player is ended and later frames go to the
			// bEnd block at the bottom.
			if ( Game.Instance.gameObjectives != null && Game.Instance.gameObjectives.CheckGameEnd() )
			{
				switchPosessionDelayed = false;
				bEnd = true;

				for (int i=0; i<Game.Instance.Team1.Length; i++)
				{
					Game.Instance.Team1[i].EndGame();
				}
				for (int i=0; i<Game.Instance.Team2.Length; i++)
				{
					Game.Instance.Team2[i].EndGame();
				}
				return;
			}



			// The possession clock runs only while isCountingPosession is set. In the tutorial
			// boss phase it also needs shouldCountTime1v1. The clamp keeps it within 0..24, e.g.
			// 0.01 minus a 0.016 frame becomes 0.
			if ( Game.Instance.isCountingPosession )
			{
				if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.shouldCountTime1v1)
				{
					Game.Instance.possessionTime -= Time.deltaTime;
					Game.Instance.possessionTime = Mathf.Clamp( Game.Instance.possessionTime, 0.0f, 24.0f);
				}
			}

			// Shot-clock expiry: it needs a clock at zero, no shot taken this possession and
			// someone holding the ball. Recording stops, everyone goes idle and the switch comes
			// 1.5 seconds later.
			if ( Game.Instance.possessionTime <= 0.0f && !Game.Instance.posessionShot && Game.Instance.IsAnyoneWithBall() )
			{
				//Play AUDIO
				AudioSource.PlayClipAtPoint(audio_end_possession, Vector3.zero);

				Game.Instance.replay.StopRecording();

				for (int i=0; i<Game.Instance.Team1.Length; i++)
					Game.Instance.Team1[i].ChangeState(EPlayerState.PS_IDLE_NO_BALL);

				for (int i=0; i<Game.Instance.Team2.Length; i++)
					Game.Instance.Team2[i].ChangeState(EPlayerState.PS_IDLE_NO_BALL);

				SwithPossession(1.5f);
				return;
			}

			if ( Game.Instance.isCountingPenaltyFiveSecond )
			{
				if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.shouldCountTime1v1)
				{
					Game.Instance.penaltyFiveSecondsTime -= Time.deltaTime;
					Game.Instance.penaltyFiveSecondsTime = Mathf.Clamp( Game.Instance.penaltyFiveSecondsTime, 0.0f, 5.0f);
				}
			}

			// Unlike the shot clock, this expiry does not require anyone to be holding the ball.
			if (Game.Instance.penaltyFiveSecondsTime <= 0.0f && !Game.Instance.posessionShot )
			{
				//Play AUDIO
				AudioSource.PlayClipAtPoint(audio_end_possession, Vector3.zero);

				Game.Instance.replay.StopRecording();

				for (int i=0; i<Game.Instance.Team1.Length; i++)
					Game.Instance.Team1[i].setIdle();

				for (int i=0; i<Game.Instance.Team2.Length; i++)
					Game.Instance.Team2[i].setIdle();

				SwithPossession(1.5f);
				return;
			}

			// The five-second count starts once the holder is not bouncing and has not shot. In
			// this file the flag is cleared only by SetInitialState, so it keeps counting for the
			// rest of the possession.
			if (!Game.Instance.isCountingPenaltyFiveSecond)
			{
				PlayerStateController playerWithBall = Game.Instance.GetPlayerWithBall();
				if ( playerWithBall != null && !playerWithBall.playerIsBouncing && !Game.Instance.posessionShot )
				{
					Game.Instance.isCountingPenaltyFiveSecond = true;
				}
			}
	
			// When the replay countdown ends, recording stops and the replay plays; its completion
			// callback switches possession.
			if (wantsReplay)
			{
				timeUntilReplayStart -= Time.deltaTime;
				if ( timeUntilReplayStart <= 0.0f )
				{
					wantsReplay = false;
					Game.Instance.replay.StopRecording();
					Game.Instance.replay.PlayReplay( delegate {
						switchPosessionDelayed = false;
						SwithPossession();
					} );
				}
			}
		} 
		else if ( Game.Instance.replay.isReplayOn )
		{
			// During a replay, any pending delayed switch is dropped. A mouse press ends the
			// replay and switches at once unless the game has ended.
			switchPosessionDelayed = false;

			if ( Input.GetMouseButtonDown(0) ) // Interupt replay
			{
				Game.Instance.replay.EndReplay();
				if ( !bEnd )
					SwithPossession();
			}
		}

		// After the game ends, players keep being stepped until the ball lands, so a shot in
		// flight finishes before GS_TEAM_END.
		if (bEnd)
		{
			for (int i=0;i<Game.Instance.Team1.Length;i++) 
			{
				Game.Instance.Team1[i].StepUpdate();
			}
			for (int i=0;i<Game.Instance.Team2.Length;i++) 
			{
				Game.Instance.Team2[i].StepUpdate();
			}

			bool nobody = true;
			if (Game.Instance.ball.bUpInTheAir) {
				nobody = false;
			}

			if (nobody) 
			{
				stateManager.ChangeState ( EGameState.GS_TEAM_END );
			}
		}
	}

    /// <summary>
    /// A negative delay (the default -1) switches now: team 1 hands over to 2, and any other value
    /// hands over to 1. A delay such as 1.5 instead arms the countdown, so OnUpdate switches on the
    /// first frame after 1.5 seconds of unpaused time.
    /// </summary>
    public void SwithPossession(float delay = -1)
    {
		if ( delay < 0.0f )
		{
            SetInitialState(Game.Instance.teamAttacking == 1 ? 2 : 1);
		}
        else
        {
            countdownSwitchPossession = delay;
            switchPosessionDelayed = true;
        }
    }

	/// <summary>
	/// Ignored once the game has ended; otherwise it resets all per-possession flags and clocks for
	/// teamAttack, which is expected to be 1 or 2 (any value but 1 makes Team2 attack).
	/// </summary>
	public void SetInitialState(int teamAttack)
	{
		if ( bEnd )
			return;

		Game.Instance.teamAttacking = teamAttack;
		Game.Instance.possessionScored = false;
		Game.Instance.possessionTime = 24.0f;
		Game.Instance.penaltyFiveSecondsTime = 5.0f;
		Game.Instance.posessionShot = false;
		Game.Instance.isCountingPosession = false;
		Game.Instance.isCountingPenaltyFiveSecond = false;

		foreach( PlayerStateController player in Game.Instance.Team1 )
			player.input.Reset();
		foreach( PlayerStateController player in Game.Instance.Team2 )
			player.input.Reset();
			
		// RepositionPlayers reads teamAttacking, so it must run after teamAttacking is assigned
		// above.
		RepositionPlayers();

		if ( teamAttack == 1 )
		{
		
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].newPossession = true;
				Game.Instance.Team1[i].instantTransition = true;
				// Only the attacker at index 0 gets the intro-attack state and the ball; the other
				// attackers only get the flags.
				if (i == 0) {
					Game.Instance.Team1[i].ChangeState (EPlayerState.PS_TEAM_INTRO_ATTACK);
					Game.Instance.Team1[i].GiveBall (Game.Instance.ball);
					Game.Instance.Team1[i].hasBall = true;
				} 
			}
			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				// Defenders are paired by index with the attackers, so Team1 must be at least as
				// long as Team2 or the indexing throws.
				Game.Instance.Team2[i].playerDefending = Game.Instance.Team1[i];
				Game.Instance.Team2[i].instantTransition = true;
				Game.Instance.Team2[i].hasBall = false;
				if (i == 0) {
					Game.Instance.Team2[i].ChangeState (EPlayerState.PS_TEAM_INTRO_DEFENSE);
				} else {
					Game.Instance.Team2[i].ChangeState (EPlayerState.PS_COVERING);
				}
			}

			Game.Instance.cameraController.immediateTransition = true;
			Game.Instance.cameraController.ChangeState( ECameraState.CS_TEAM_INTRO_ATTACK );


		}
		else
		{
			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].newPossession = true;
				Game.Instance.Team2[i].instantTransition = true;
				// Only the first player, who is given the ball below, is marked as having it.
				Game.Instance.Team2[i].hasBall = i == 0;
				if (i == 0) {
					Game.Instance.Team2[i].ChangeState (EPlayerState.PS_TEAM_INTRO_ATTACK);
					Game.Instance.Team2[i].GiveBall (Game.Instance.ball);
				} 
			}

			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].playerDefending = Game.Instance.Team2[i];
				Game.Instance.Team1[i].instantTransition = true;
				Game.Instance.Team1[i].hasBall = false;
				if (i == 0) {
					Game.Instance.Team1[i].ChangeState (EPlayerState.PS_TEAM_INTRO_DEFENSE);
				} else {
					Game.Instance.Team1[i].ChangeState (EPlayerState.PS_COVERING);
				}
			}

			Game.Instance.cameraController.immediateTransition = true;
			Game.Instance.cameraController.ChangeState( ECameraState.CS_TEAM_INTRO_DEFENSE );
		}
	}

	/// <summary>
	/// The countdown runs only inside OnUpdate's main block, so it pauses during a replay or a
	/// pending switch.
	/// </summary>
	public void PlayerReplayDelayed( float sec )
	{
		wantsReplay = true;
		timeUntilReplayStart = sec;
	}
	
	/// <summary>
	/// Positions flagged initialAttacker are handed out in array order, one per attacker by index.
	/// Each defender is placed relative to the current position of the attacker with the same
	/// index. Dequeue throws if there are fewer flagged positions than attackers.
	/// </summary>
	void RepositionPlayers()
	{
		Queue<PositionData> positions = new Queue<PositionData>();

		for ( int i=0; i<Game.Instance.positionsData.positions.Length; i++ )
		{
			if ( Game.Instance.positionsData.positions[i].initialAttacker )
			{
				positions.Enqueue(Game.Instance.positionsData.positions[i]);
			}
		}

		if ( Game.Instance.teamAttacking == 1 )
		{
			for (int i=0; i< Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].SetToPosition( positions.Dequeue() );
			}
			for (int i=0; i< Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].SetToDefensePositionFromAttacker( Game.Instance.Team1[i].currentPos );
			}
		}
		else
		{
			for (int i=0; i< Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].SetToPosition( positions.Dequeue() );
			}
			for (int i=0; i< Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].SetToDefensePositionFromAttacker( Game.Instance.Team2[i].currentPos );
			}
		}
		positions = null;
	}
}
