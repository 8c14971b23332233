/*
 * Runs the in-game phase of single-player matches. On entry it resets the game clock and replay,
 * puts the players into waiting-to-shoot and turns canastaCheck on. Each playable frame it steps
 * every player, ends those whose CheckEndGame reports true, and sets bEnd once every player on
 * both teams has ended. After that it keeps stepping players, collects all their balls and changes
 * to GS_SINGLEPLAYER_END only when none is active and in the air, so a last shot can finish first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerGameState : BaseGameState
{

	/// <summary>
	/// Scratch list, rebuilt from the players' balls on every frame after bEnd.
	/// </summary>
	List<Ball> balls;

    public SinglePlayerGameState( GameStateController sm ) : base( sm ) { }

    public override void OnEnterState()
    {
        base.OnEnterState();
		bEnd = false;
		Game.Instance.gameTime = 0.0f;
		balls = new List<Ball>();
		Game.Instance.replay.Init();

		// ONE_PLAYER readies only the first Team1 player; other game types ready every player on
		// both teams.
		if ( Game.Instance.gameType == Game.GAME_TYPE.ONE_PLAYER ) 
		{
			Game.Instance.Team1[0].ChangeState( EPlayerState.PS_WAITING_TO_SHOOT );
		}
		else
		{
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].ChangeState( EPlayerState.PS_WAITING_TO_SHOOT );
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].ChangeState( EPlayerState.PS_WAITING_TO_SHOOT );
			}
		}

		Game.Instance.canastaCheck.SetActive(true);
    }



	public override void OnUpdate()
	{
		// Paused frames, frames before start is set and tutorial-frozen frames are skipped, so
		// gameTime advances only on frames that pass all three checks.
		if ( Game.Instance.isPaused )
			return;

		if ( !start )
			return;

		if (God.instance.tutorial.freeze)
			return;

		Game.Instance.gameTime += Time.deltaTime;

        if (!bEnd)
        {

			for (int i=0; i<Game.Instance.Team1.Length; i++) 
			{
				Game.Instance.Team1[i].StepUpdate();
				// Checking end first means EndGame is called at most once per player from here.
				if ( !Game.Instance.Team1[i].end && Game.Instance.Team1[i].CheckEndGame() )
				{
					Game.Instance.Team1[i].EndGame();
				}
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++) 
			{
				Game.Instance.Team2[i].StepUpdate();
				if ( !Game.Instance.Team2[i].end && Game.Instance.Team2[i].CheckEndGame() )
				{
					Game.Instance.Team2[i].EndGame();
				}
			}

			// Check for game end
			bool endgame = true;

			// endgame stays true only if every player on both teams has end set, and is true at
			// once if both teams are empty.
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				if ( !Game.Instance.Team1[i].end )
				{
					endgame = false;
				}
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				if ( !Game.Instance.Team2[i].end )
				{
					endgame = false;
				}
			}

			if (endgame)
			{
				bEnd = true;
			}
        }
        else
        {
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].StepUpdate();
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].StepUpdate();
			}

			// Cleared so balls from earlier frames don't pile up in the list.
			balls.Clear();

			for (int i=0; i<Game.Instance.Team1.Length; i++) 
			{
				Game.Instance.Team1[i].animator.speed = 1;
				balls.AddRange(Game.Instance.Team1[i].getBalls());
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++) 
			{
				Game.Instance.Team2[i].animator.speed = 1;
				balls.AddRange(Game.Instance.Team2[i].getBalls());
			}

			bool nobody = true;
			// nobody stays true when the list is empty or every ball is inactive or grounded.
			for (int i = 0; i < balls.Count; i++) 
			{
				if (balls[i].gameObject.activeSelf && balls[i].bUpInTheAir) {
					nobody = false;
					break;
				}
			}
		

			if (nobody) 
			{
				stateManager.ChangeState(EGameState.GS_SINGLEPLAYER_END);
			}
        }
	}

	public override void OnExitState()
	{

	}

	public override void OnGUIButtonPressed(string buttonNamePressed)
	{
	}
}
