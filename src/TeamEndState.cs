/*
 * Finishes a team match. On entry it hides the match ball; every unpaused frame it steps the first
 * player of each team, and after one second of unpaused time it shows uiGame.missionComplete once.
 */
using UnityEngine;

public class TeamEndState : BaseGameState 
{

	float timeToExit;
	float panelDelay;
	bool once = false;
	int result;

	public TeamEndState( GameStateController sm ) : base( sm ) { }

	public override void OnEnterState()
	{
		Game.Instance.ball.gameObject.SetActive (false);

		panelDelay = 1;
		once = false;

	}

	public override void OnUpdate()
	{	
		if ( Game.Instance.isPaused )
			return;

		Game.Instance.Team1[0].StepUpdate ();
		Game.Instance.Team2[0].StepUpdate ();

		// After the panel is shown, the countdown stops and the panel is not activated again.
		if (once) 
			return;
		
		panelDelay -= Time.deltaTime;

		if (panelDelay <= 0.0f) {
			once = true;

			Game.Instance.uiGame.missionComplete.gameObject.SetActive (true);

		}
	}

	public override void OnExitState()
	{
	}

	public override void OnGUIButtonPressed(string buttonNamePressed)
	{
	}
}
