/*
 * Prepares a team match and leaves right away. It finds and caches a CutSceneMaker on first entry,
 * resets camera states, and initializes both teams with per-team names "P1", "P2", and so on, team
 * numbers and zero scores. It then hides canastaCheck and switches to GS_TEAM_GAME from inside
 * OnEnterState.
 */
using UnityEngine;

public class TeamIntroState : BaseGameState 
{

	CutSceneMaker cutscene;
	Vector3 finalPosition;

	public TeamIntroState( GameStateController sm ) : base( sm ) { }

	public override void OnEnterState()
	{

		if ( cutscene == null )
		{
			cutscene = Object.FindObjectOfType (typeof(CutSceneMaker)) as CutSceneMaker;
		}

		Game.Instance.cameraController.InitiStates ();

		for (int i=0; i<Game.Instance.Team1.Length; i++) 
		{
			Game.Instance.Team1[i].Initialize( 1, true );
			Game.Instance.Team1[i].name = "P" + (i + 1);
			Game.Instance.Team1[i].team = 1;
			Game.Instance.Team1[i].score = 0;
		}

		for (int i=0; i<Game.Instance.Team2.Length; i++) 
		{
			Game.Instance.Team2[i].Initialize( 2, true );
			Game.Instance.Team2[i].name = "P" + (i + 1);
			Game.Instance.Team2[i].score = 0;
			Game.Instance.Team2[i].team = 2;
		}

		Game.Instance.canastaCheck.SetActive (false);

		stateManager.ChangeState ( EGameState.GS_TEAM_GAME );

	}

	public override void OnUpdate()
	{
	}

}
