/*
 * Runs a three-point round. On entry every player waits to grab a ball. Each playable frame steps
 * all players and ends the round when gameObjectives reports the end or when no cart still holds
 * an active ball. After bEnd it keeps stepping players and moves to GS_3P_END once no active cart
 * ball is in the air, so the last shot can land.
 */
using UnityEngine;

public class ThreePointGameState : BaseGameState
{
    public ThreePointGameState(GameStateController sm) : base(sm) { }

    public override void OnEnterState()
    {
		base.OnEnterState ();

		bEnd = false;

		Game.Instance.replay.Init();

		for (int i=0; i<Game.Instance.Team1.Length; i++)
		{
			Game.Instance.Team1[i].ChangeState(EPlayerState.PS_3P_WAIT_GRAB_BALL);
		}
		for (int i=0; i<Game.Instance.Team2.Length; i++)
		{
			Game.Instance.Team2[i].ChangeState(EPlayerState.PS_3P_WAIT_GRAB_BALL);
		}


		Game.Instance.canastaCheck.SetActive(true);

    }

    public override void OnUpdate()
    {
		if ( Game.Instance.isPaused )
			return;

		if ( !start )
			return;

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

			// Ending through the objectives returns at once, so the cart check below is skipped on
			// that frame.
			if (Game.Instance.gameObjectives != null && Game.Instance.gameObjectives.CheckGameEnd() )
			{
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


			// Check for game end
			bool endgame = true;

			// Unlike the scan after bEnd, this one ignores bUpInTheAir: any active ball in any
			// cart keeps the round going, while carts with empty lists or only inactive balls
			// don't.
			for (int i=0; i<Game.Instance.carts.Length; i++)
			{
				bool someoneUpInTheAir = false;
				for (int j=0; j<Game.Instance.carts[i].GetRealBalls().Count; j++)
				{
					if ( Game.Instance.carts[i].GetRealBalls()[j].gameObject.activeSelf )
					{
						endgame = false;
						someoneUpInTheAir = true;
						break;
					}
				}
			}

			if (endgame)
			{
				bEnd = true;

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
        else
        {
			bool nobody = true;
            
			for (int i=0; i<Game.Instance.Team1.Length; i++)
			{
				Game.Instance.Team1[i].StepUpdate();
			}
			for (int i=0; i<Game.Instance.Team2.Length; i++)
			{
				Game.Instance.Team2[i].StepUpdate();
			}

			// The scan stops at the first active ball in the air; nobody stays true when there is
			// none.
			for (int i=0; i<Game.Instance.carts.Length; i++)
			{
				bool someoneUpInTheAir = false;
				for (int j=0; j<Game.Instance.carts[i].GetRealBalls().Count; j++)
				{
					if ( Game.Instance.carts[i].GetRealBalls()[j].gameObject.activeSelf && Game.Instance.carts[i].GetRealBalls()[j].bUpInTheAir )
					{
						nobody = false;
						someoneUpInTheAir = true;
						break;
					}
				}

				if (someoneUpInTheAir)
					break;
			}



			if (nobody) 
			{
				stateManager.ChangeState (EGameState.GS_3P_END);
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
