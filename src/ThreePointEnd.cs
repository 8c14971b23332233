/*
 * Closes a three-point round. The first Team1 player drops the ball, the camera changes to
 * CS_3P_END, and after one second of unpaused time uiGame.missionComplete is shown once.
 */
using UnityEngine;

public class ThreePointEnd : BaseGameState  
{

	protected float panelDelay;
	protected bool once = false;

	int result;

	public ThreePointEnd( GameStateController sm ) : base( sm ) { }

	public override void OnEnterState()
	{
		Game.Instance.Team1[0].DropBall ();

		Game.Instance.cameraController.ChangeState( ECameraState.CS_3P_END );
		panelDelay = 1;
		once = false;
	}

	public override void OnUpdate()
	{
		if ( Game.Instance.isPaused )
			return;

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
