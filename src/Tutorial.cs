/*
 * Tracks the main tutorial as a stage plus a step counter and tells every registered ITutorial
 * view to refresh whenever either one changes. SetState moves to a new stage, copies it onto
 * God.usuari, resets the step to 0, refreshes the views and then saves the user through
 * God.gameStates. DoMagicStep only advances the step and refreshes. Side tutorials are tracked
 * apart from the stage, as PlayerPrefs integer flags that stay 0 until the matching Complete
 * method writes 1. Most ShouldShow checks also require the main stage to be T_FINISHED. SkipAll
 * finishes the stage and sets every flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial {
	public ETutorialState status;
	public bool isMultiplayer;
	public bool isEvents;
	public bool isEnergy;
	public bool isTeam;
	public bool isPWChange;
	public bool isMission;
	/// <summary>
	/// Views add themselves in their OnEnable and are not removed here, so entries can outlive
	/// their objects; both refresh loops skip such entries.
	/// </summary>
	public List<ITutorial> lTutorials;
	/// <summary>
	/// Position inside the current stage: SetState resets it to 0 and DoMagicStep adds one, while
	/// some views also write it directly.
	/// </summary>
	public int step;
	public bool shouldCountTime1v1;
	public bool freeze;

	public Tutorial ()
	{
		this.isMultiplayer = false;
		this.status = ETutorialState.T_START_MENU;
		this.step = 0;
		this.lTutorials = new List<ITutorial>();
	}
	/// <summary>
	/// Stages count up from 0 for the first one; T_FINISHED is -1.
	/// </summary>
	public enum ETutorialState
	{
		T_FINISHED = -1,
		T_START_MENU = 0,
		T_FASE2_ARCADE = 1,
		T_FASE3 = 2,
		T_FASE4_ITEM = 3,
		T_FASE5 = 4,
		T_FASE6_BOSS = 5,
		T_FASE7_NEW_MEMBER = 6
	}
	public bool IsFinished(){
		return status == ETutorialState.T_FINISHED;
	}
	public ETutorialState GetState(){
		return status;
	}
	public void SaveState(){
		God.gameStates.saveUser();
	}
	/// <summary>
	/// The step is reset before DoMagic so views draw step 0 of the new stage, and the user is
	/// saved only after the views are refreshed.
	/// </summary>
	public void SetState(ETutorialState newState){
		this.status = newState;
		God.usuari.tutorialState = newState;
		step = 0;
		this.DoMagic();
		SaveState();
	}
	public void DoMagic(){
		for(int i = 0; lTutorials != null && i<this.lTutorials.Count; i++){
			// Casting to MonoBehaviour uses Unity's overloaded ==, so views whose objects were
			// destroyed compare equal to null and are skipped instead of being called.
			if(lTutorials[i] == null || lTutorials[i] as MonoBehaviour == null || (lTutorials[i] as MonoBehaviour).gameObject == null){
				continue;
			}
			lTutorials[i].SetState();
		}
	}
	public void DoMagicStep(){
		// The step is increased before the refresh so views see the new value; for example, step 3
		// becomes 4 and views then draw step 4.
		step++;
		for(int i = 0; lTutorials != null && i<this.lTutorials.Count; i++){
			if(lTutorials[i] == null || lTutorials[i] as MonoBehaviour == null || (lTutorials[i] as MonoBehaviour).gameObject == null){
				continue;
			}
			lTutorials[i].SetState();
		}
	}

	public void SkipAll(){
		// SetState runs first and already saves the user with T_FINISHED, and the PlayerPrefs
		// flags are written after that.
		this.SetState( ETutorialState.T_FINISHED );
		CompleteChellenge();
		CompleteEnergy();
		CompleteEvents();
		CompleteFireBall();
		CompleteLegend();
		CompleteMail();
		CompleteMisison();
		CompleteMultiplayer();
		CompletePWChange();
		CompletePWStore();
		CompleteRankUp();
		CompleteTeam();
	}
	public bool ShouldShowLEgendTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_LEGEND_FINISHED", 0) == 0;
	}
	public bool ShouldShowMailTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_MAIL_FINISHED", 0) == 0;
	}
	public bool ShouldShowChallengeTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_CHALLENGE_FINISHED", 0) == 0;
	}
	public bool ShouldShowMisisonTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_MISSION_FINISHED", 0) == 0;
	}
	public bool ShouldShowPWStoreTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_PWSTORE_FINISHED", 0) == 0;
	}
	public bool ShouldShowPWChangeTutorial(){
		// This check ignores the main stage and is true only while the team flag is 1 and the
		// change flag is still 0, so it follows CompleteTeam.
		return PlayerPrefs.GetInt("TUTORIAL_PWCHANGE_FINISHED", 0) == 0 && PlayerPrefs.GetInt("TUTORIAL_TEAM_FINISHED", 0) == 1;
	}
	public bool ShouldShowTeamTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_TEAM_FINISHED", 0) == 0;
	}
	public bool ShouldShowMultiplayerTutorial(){
		// Like the fire ball check, this one does not depend on the main stage.
		return PlayerPrefs.GetInt("TUTORIAL_MULTI_FINISHED", 0) == 0;
	}
	public bool ShouldShowEnergy(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_ENERGY_FINISHED", 0) == 0;
	}
	public bool ShouldShowFireTutorial(){
		return PlayerPrefs.GetInt("TUTORIAL_FIRE_BALL_FINISHED", 0) == 0;
	}
	public bool ShouldShowRankUpTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_RANKUP_FINISHED", 0) == 0;
	}
	public void CompleteLegend(){
		PlayerPrefs.SetInt("TUTORIAL_LEGEND_FINISHED", 1);
	}
	public void CompleteMail(){
		PlayerPrefs.SetInt("TUTORIAL_MAIL_FINISHED", 1);
	}
	public void CompleteChellenge(){
		PlayerPrefs.SetInt("TUTORIAL_CHALLENGE_FINISHED", 1);
	}
	public void CompleteMisison(){
		PlayerPrefs.SetInt("TUTORIAL_MISSION_FINISHED", 1);
	}
	public void CompleteRankUp(){
		PlayerPrefs.SetInt("TUTORIAL_RANKUP_FINISHED", 1);
	}
	public void CompletePWStore(){
		PlayerPrefs.SetInt("TUTORIAL_PWSTORE_FINISHED", 1);
	}
	public void CompleteFireBall(){
		PlayerPrefs.SetInt("TUTORIAL_FIRE_BALL_FINISHED", 1);
	}
	public void CompleteMultiplayer(){
		PlayerPrefs.SetInt("TUTORIAL_MULTI_FINISHED", 1);
	}
	public void CompleteEnergy(){
		PlayerPrefs.SetInt("TUTORIAL_ENERGY_FINISHED", 1);
	}
	public void CompleteTeam(){
		PlayerPrefs.SetInt("TUTORIAL_TEAM_FINISHED", 1);
	}
	public void CompletePWChange(){
		PlayerPrefs.SetInt("TUTORIAL_PWCHANGE_FINISHED", 1);
	}
	public bool ShouldShowEventsTutorial(){
		return this.status == ETutorialState.T_FINISHED && PlayerPrefs.GetInt("TUTORIAL_EVENTS_FINISHED", 0) == 0;
	}
	public void CompleteEvents(){
		PlayerPrefs.SetInt("TUTORIAL_EVENTS_FINISHED", 1);
	}
}
