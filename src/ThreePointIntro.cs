/*
 * Prepares a three-point round. It initializes both teams, fills the carts with balls according to
 * the attempt limit, and plays the three-point intro cutscene, whose finished callback switches to
 * GS_3P_INGAME. Releasing the mouse button cancels both cutscenes, jumps the camera, sends the
 * players to their start spots and switches immediately.
 */
using UnityEngine;

public class ThreePointIntro : BaseGameState
{
    public ThreePointIntro(GameStateController sm) : base(sm) { }

	CutSceneMaker cutscene;
	Vector3 finalPosition;

    public override void OnEnterState()
    {
		Game.Instance.cameraController.InitiStates ();

		for (int i=0; i<Game.Instance.Team1.Length; i++) 
		{
			Game.Instance.Team1[i].Initialize( 1, false );
			Game.Instance.Team1[i].name = "Player 1";
			Game.Instance.Team1[i].score = 0;
		}

		for (int i=0; i<Game.Instance.Team2.Length; i++) 
		{
			Game.Instance.Team2[i].Initialize( 2, false );
			Game.Instance.Team2[i].name = "Player 2";
			Game.Instance.Team2[i].score = 0;
		}
			
		// Carts setup
		if ( Game.Instance.gameObjectives.objective.intents.type != GameObjective.IntentsRestriction.EIntentsRestriction.INFINITE )
		{
			// A limited attempt count is clamped to 0..25 and divided by a fixed 5 with integer
			// division, whatever carts.Length is, e.g. 12 attempts gives 2 balls per cart and 23
			// gives 4.
			int balls = Game.Instance.gameObjectives.objective.intents.intentsRestriction;
			balls = Mathf.Clamp( balls, 0, 25);
			int perCart = balls/5;

			for (int i=0; i<Game.Instance.carts.Length; i++)
			{
				// Every cart is emptied before any cart is refilled.
				Game.Instance.carts[i].RemoveBalls();
			}
			for (int i=0; i<Game.Instance.carts.Length; i++)
			{
				Game.Instance.carts[i].InitWithBalls(perCart);
			}
		}
		else
		{
			for (int i=0; i<Game.Instance.carts.Length; i++)
			{
				// With infinite attempts, each cart is filled with 5 balls; this branch does not
				// call RemoveBalls first.
				Game.Instance.carts[i].InitWithBalls(5);
			}
		}


    
		Game.Instance.cameraController.ChangeState( ECameraState.CS_3P_INTRO );

		finalPosition = Game.Instance.startingShoot1.transform.position;

		// The cutscene finishes at the Team1 starting shot position.
		Game.Instance.cutscene1.Make3PCutsceneIntro (new CutSceneMaker.OnFinished (() => {
			stateManager.ChangeState (EGameState.GS_3P_INGAME);

		}), finalPosition);
	
    }

    public override void OnUpdate()
    {
		if ( Game.Instance.isPaused )
			return;

		if (Input.GetMouseButtonUp (0)) 
		{
			Game.Instance.cutscene1.CancelCutscene ();
			Game.Instance.cutscene2.CancelCutscene ();

			Game.Instance.cameraController.immediateTransition = true;
			// Skipping uses the same CS_GAME_SINGLEPLAYER camera state as the single-player intro.
			Game.Instance.cameraController.ChangeState( ECameraState.CS_GAME_SINGLEPLAYER );
			for (int i=0; i<Game.Instance.Team1.Length; i++) 
			{
				Game.Instance.Team1[i].GoTo (Game.Instance.startingShoot1.transform.position, true, false, false, Game.Instance.Team1[i].canasta.position);
			}

			for (int i=0; i<Game.Instance.Team2.Length; i++) 
			{
				Game.Instance.Team2[i].GoTo (Game.Instance.startingShoot2.transform.position, true, false, false, Game.Instance.Team2[i].canasta.position);
			}
			stateManager.ChangeState (EGameState.GS_3P_INGAME);
		}
    }

    public override void OnExitState()
    {

    }

    public override void OnGUIButtonPressed(string buttonNamePressed)
    {
    }
}
