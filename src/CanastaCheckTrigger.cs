/*
 * Basket trigger that scores shots. Any collider that enters plays the hoop sound and then gets
 * the same check as a collider staying inside, where an active ball with a known shooter is scored
 * once and deactivated. When an object leaves the trigger, the static eventOnScore is raised with
 * that object's Ball component. After the check, outside RULETA games, a dunk or shooting camera
 * is told to stop tracking the ball.
 */
using UnityEngine;

public class CanastaCheckTrigger : MonoBehaviour 
{
	AudioClip audio_canasta;
	public static event System.Action<Ball> eventOnScore ;

	void Start () 
	{
		// Resources.Load returns null when the clip is missing, and the check in OnTriggerEnter
		// handles that case.
		audio_canasta = (AudioClip)Resources.Load("Audios/pilota_entra a l aro");
	}

	void OnTriggerExit (Collider other) 
	{
		if(eventOnScore != null){
			// The Ball passed to subscribers may be null when a collider that is not a ball
			// leaves.
			eventOnScore(other.GetComponent<Collider>().gameObject.GetComponent<Ball>());
		}
	}
	void OnTriggerEnter (Collider other) 
	{
		if ( audio_canasta != null )		
		{
			AudioSource.PlayClipAtPoint(audio_canasta, transform.position);
		}
		OnTriggerStay(other);
	}
	void OnTriggerStay (Collider other) 
	{
		if(other.GetComponent<Collider>().gameObject)	
		{
			Ball b = other.GetComponent<Collider>().gameObject.GetComponent<Ball>();
			
			
			if ( b != null && b.bActive )
			{
				if(b.playerShot != null)
				{
					if(b.playerShot.bTeamMode)
					{
						// In team mode, the input of every player on both teams is reset.
						foreach(PlayerStateController p in Game.Instance.Team1)
						{
							p.input.Reset();
						}
						foreach(PlayerStateController p in Game.Instance.Team2)
						{
							p.input.Reset();
						}
					}

					Game.Instance.possessionScored = true;
					// Clearing bActive stops later Stay frames from scoring the same shot again.
					// possessionScored is read by the shooting camera to change its zoom.
					b.bActive = false;
					b.playerShot.AddScoreToTeam(b);

					if(b.bShouldGivePowerup)
					{
						b.RemovePowerEffect();
					}
					
					if ( b.bShouldGivePowerup )
					{
						b.playerShot.powerController.bGeneratePower = true;
						if(b.playerShot.isControlled){
							Game.instance.uiGame.GetComponent<TutorialGame>().OnScoredFire();
						}

					}
				}
			}

			if ( Game.Instance.gameType == Game.GAME_TYPE.RULETA )
			{
				return;
			}
			// This runs on every Stay frame; the cameras ignore repeated calls while their
			// countdown is active.
			if ( b != null && Game.Instance.cameraController.currentState is CameraTeamDunkState )
			{
				(Game.Instance.cameraController.currentState as CameraTeamDunkState ).StopLookingAtBall(0.0f);
				return;
			}
			else if ( b != null && Game.Instance.cameraController.currentState is CameraTeamShootingState )
			{
				(Game.Instance.cameraController.currentState as CameraTeamShootingState ).StopLookingAtBall(0.0f);
				return;
			}
			
		}
	}
}
