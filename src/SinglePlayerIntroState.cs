/*
 * Sets up a single-player match and plays an intro before switching to GS_SINGLEPLAYER_INGAME.
 * OnEnterState resets the clock and camera states, initializes both teams with names "P1" and "P2"
 * and zero scores, hides canastaCheck, and starts the cutscene for the game type. The cutscene's
 * finished callback performs the state change. Releasing the mouse button during the intro cancels
 * both cutscenes, sends the players to their start spots and switches state directly.
 */
using UnityEngine;

public class SinglePlayerIntroState : BaseGameState
{

	CutSceneMaker cutscene;
	Vector3 finalPosition;


	public SinglePlayerIntroState( GameStateController sm ) : base( sm ) { }

	public override void OnEnterState()
	{

		Game.Instance.gameTime = 0.0f;

		Game.Instance.cameraController.InitiStates ();
		// canastaCheck stays off through the intro; SinglePlayerGameState turns it back on when
		// play begins.
		Game.Instance.canastaCheck.SetActive (false);

		for (int i=0; i<Game.Instance.Team1.Length; i++) 
		{
			Game.Instance.Team1[i].Initialize( 1, false );
			Game.Instance.Team1[i].name = "P1";
			Game.Instance.Team1[i].score = 0;
		}

		for (int i=0; i<Game.Instance.Team2.Length; i++) 
		{
			Game.Instance.Team2[i].Initialize( 2, false );
			Game.Instance.Team2[i].name = "P2";
			Game.Instance.Team2[i].score = 0;
		}


		Game.Instance.cameraController.ChangeState( ECameraState.CS_INTRO_SINGLEPLAYER );

		if (Game.Instance.gameType == Game.GAME_TYPE.ONE_PLAYER) 
		{
			// The ONE_PLAYER cutscene finishes at the Team1 starting shot position.
			finalPosition = Game.Instance.startingShoot1.transform.position;

			Game.Instance.cutscene1.MakeCutsceneIntro(new CutSceneMaker.OnFinished (() => {
				stateManager.ChangeState (EGameState.GS_SINGLEPLAYER_INGAME);

			}), finalPosition);
		} 
		else if (Game.Instance.gameType == Game.GAME_TYPE.VS_COMPUTER_THROW) 
		{
			// Only cutscene1's callback advances the state; cutscene2 runs alongside it with an
			// empty callback, so the state changes once. For any other game type no cutscene
			// starts, and only the click below moves on.
			Game.Instance.cutscene1.MakeVsCutsceneIntro (new CutSceneMaker.OnFinished (() => {
				stateManager.ChangeState (EGameState.GS_SINGLEPLAYER_INGAME);
			}));

			Game.Instance.cutscene2.MakeVsCutsceneIntro (new CutSceneMaker.OnFinished (() => {

			}));
		}

	}

	public override void OnUpdate()
	{
		if ( Game.Instance.isPaused )
			return;

		// True only on the frame the left button is released.
		if (Input.GetMouseButtonUp (0)) 
		{
			Game.Instance.cutscene1.CancelCutscene ();
			Game.Instance.cutscene2.CancelCutscene ();

			Game.Instance.cameraController.immediateTransition = true;
			Game.Instance.cameraController.ChangeState( ECameraState.CS_GAME_SINGLEPLAYER );

			for (int i=0; i<Game.Instance.Team1.Length; i++) 
			{
				// Each player goes to its own side's starting shot position, with its canasta
				// position as the last argument.
				Game.Instance.Team1[i].GoTo (Game.Instance.startingShoot1.transform.position, true, false, false, Game.Instance.Team1[i].canasta.position);
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++) 
			{
				Game.Instance.Team2[i].GoTo (Game.Instance.startingShoot2.transform.position, true, false, false, Game.Instance.Team2[i].canasta.position);
			}

			stateManager.ChangeState (EGameState.GS_SINGLEPLAYER_INGAME);
		}
	}

	public override void OnExitState()
	{

	}

	public override void OnGUIButtonPressed(string buttonNamePressed)
	{
	}
}
