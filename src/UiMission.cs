/*
 * Shows three daily missions with a shared countdown and a claim button for each. Start runs only
 * once missions exist. It finds the children under "BoxList", caches their Text, Image and button
 * references in three-slot arrays, and fills in titles, progress and conditions. Update calls
 * Start again until hasInited is set, then refreshes the timers and buttons at most once per
 * second. claimReward marks a mission as claimed, grants a roulette ball and saves. The code reads
 * slots 0 to 2 of God.missionsData, so that list needs at least three entries.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UiMissions : BaseUI {

	public TutorialDailyMisisons tutorial;
	public UIFooMissions footer;

	GameObject ui;

	public GameObject pantallaActiva;

	public GameObject connectToFace;

	GameObject[] mission;
	GameObject[] missionComplete;

	Text[] missionTitle;
	Text[] missionTime;
	Text[] conditions;
	Text[] progress;

	Image[] missionType;

	GameObject[] buttonDisabled;
	GameObject[] buttonEnabled;

	/// <summary>
	/// Holds the Time.time of the last refresh. It starts at 0, so the first refresh waits until
	/// Time.time reaches 1.
	/// </summary>
	private float 	updateTime;

	/// <summary>
	/// Start sets this only when mission data was present, so Update keeps calling Start until the
	/// arrays are built.
	/// </summary>
	private bool 	hasInited = false;


	#region implemented abstract members of BaseUI
	public override void UpdateData() {
		tutorial.ThisScreenVisible();
	}
	public override EHomeSrcreen GetScreen(){ return EHomeSrcreen.HS_UNKNOWN;}
	#endregion

	public void OnButtonFB() {
		
		God.facebookSwipe.LoginFB( delegate( bool res ) {
			if( res ) { 
					
			}
		});
	}
	// Update is called once per frame
	void Update () {

		base.Update();

		// Returning here keeps Start and the cached arrays from being touched while there is no
		// mission data.
		if (God.missionsData == null || God.missionsData.Count == 0) {
			return;
		}
		// Solo modificamos la interfaz cada segundo
		if (!hasInited) {
			// Start may have run before the missions arrived. This retries it, and the refresh
			// waits for a later frame.
			Start ();
			return;
		}
		// If the last refresh was at 10.2 s, a frame at 10.9 s is skipped and a frame at 11.3 s
		// refreshes.
		if (Time.time - updateTime < 1) {
			return;
		}
		updateTime = Time.time;

		DateTime now = God.getNow ();
		DateTime missEndTime = GameStates.formatTime (God.missionsEndTime);

		// The format uses only Hours, Minutes and Seconds, so whole days are dropped. For example,
		// 1 day 2 hours shows as 02.
		if (missEndTime > now) {
			TimeSpan timeLeft = missEndTime - now;
			string temporal = string.Format ("{0:00}时 {1:00}分 {2:00}秒" , timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			for( int i = 0; i < 3; i++ ) {
				missionTime[i].text = temporal;
			}
		} else {
			for( int i = 0; i < 3; i++ ) {
				missionTime[i].text = LocaleManager.getLiteral("missions_time_ended");
			}
		}
		
		// A claimed mission swaps to its complete panel. A completed but unclaimed mission enables
		// its button. Any other mission keeps the disabled button.
		for( int i = 0; i < 3; i++ ) {
			if (God.missionsData[i].claimedReward)
			{
				mission[i].SetActive(false);
				missionComplete[i].SetActive(true);
			} else if (God.missionsData[i].CheckCompleted() && !God.missionsData[i].claimedReward) {
				buttonDisabled[i].SetActive(false);
				buttonEnabled[i].SetActive(true);
			} else {
				buttonDisabled[i].SetActive(true);
				buttonEnabled[i].SetActive(false);
			}
		}
	}

	// Esta funcion activara la compensacion (recompensa) de la mission seleccionada
	public void claimReward(int missionNum) {
		GGManager.Log ("UiMissions claimReward:" + missionNum);
		// This guard means repeated clicks grant the reward once. The reward is applied locally
		// right away, without waiting for the server callback.
		if ( !God.missionsData[missionNum].claimedReward ) {
			ServerData.achieveDailyMission("" + God.missionsData[ missionNum ].missionID, 
			                               delegate(string data, bool success) {
									                     CallbackMission objMission = God.gameStates.LoadStateFromJson<CallbackMission>(data);
									                     if(objMission.error == 0) {
									                     }
			});
			// Difficulty 1 adds a good ball and difficulty 0 adds a bad ball. Any other difficulty
			// adds neither.
			if (God.missionsData[ missionNum ].difficulty == 1) {
				God.usuari.GoodRouletteBalls ++;
			} else if (God.missionsData[ missionNum ].difficulty == 0) {
				God.usuari.BadRouletteBalls ++;
			}
			God.missionsData [missionNum].claimedReward = true;
		}
		// The footer refresh and the save run even when the mission was already claimed.
		footer.UpdateData ();

		God.gameStates.saveMissions ();

	}

	#region implemented abstract members of BaseUI
	public override void Start () {
		connectToFace.SetActive (false);

		// Comprovamos que la lista de missions no sea NULL y que contenga algo
		if (God.missionsData == null || God.missionsData.Count == 0) {
			pantallaActiva.SetActive (false);
		} else {

			pantallaActiva.SetActive (true);

			ui 					= transform.FindChild ("BoxList").gameObject;

			mission				= new GameObject[3];
			missionComplete 	= new GameObject[3];

			missionTitle 		= new Text[3];
			missionTime 		= new Text[3];
			conditions	 		= new Text[3];
			progress 			= new Text[3];
			missionType			= new Image[3];
			
			buttonEnabled 		= new GameObject[3];
			buttonDisabled 		= new GameObject[3];
			
			for (int i = 0; i < 3 ; i++) {
				
				mission[i] = ui.transform.FindChild("Mission" + (i+1)).gameObject;
				missionComplete[i] = ui.transform.FindChild("Mission" + (i+1) + "Complete").gameObject;
				
				// For a claimed mission, the title, time and icon come from the complete panel.
				// The buttons, conditions and progress still come from the normal panel.
				GameObject theMission = mission[i];
				if (God.missionsData[i] != null)
				{
					if (God.missionsData[i].claimedReward)
					{
						theMission = missionComplete[i];
					}
				}
					
				missionTitle[i] 		= theMission.transform.FindChild("Title").FindChild("Text").GetComponent<Text>();
				missionTime[i] 			= theMission.transform.FindChild("Time").GetComponent<Text>();
				missionType[i]			= theMission.transform.FindChild("Detail").FindChild("Icon").GetComponent<Image>();

				buttonDisabled [i] 	= mission[i].transform.FindChild("ButtonDisabled").gameObject;
				buttonEnabled 	[i] = mission[i].transform.FindChild("ButtonEnabled").gameObject;
				
				conditions		[i] = mission[i].transform.FindChild("Conditions").GetComponent<Text>();
				progress		[i] = mission[i].transform.FindChild("Progress").GetComponent<Text>();
				
				if (God.missionsData[i] != null) {
					missionTitle[i].text 		= LocaleManager.getLiteral(God.missionsData[i].missionName);
					missionComplete[i].transform.FindChild("Title").FindChild("Text").GetComponent<Text>().text = LocaleManager.getLiteral(God.missionsData[i].missionName);

					// Progress is capped at the target, so a value of 7 toward 5 shows "5/5".
					progress[i].text 			= "" 
													+ (God.missionsData[i].currentValue >= God.missionsData[i].valueToComplete ? 
														God.missionsData[i].valueToComplete : 
														God.missionsData[i].currentValue) 
													+ "/" 
													+ God.missionsData[i].valueToComplete;

					// The description gets three placeholders. b is the retry count, and c and n
					// both receive valueToComplete.
					conditions[i].text			= ""
						+ LocaleManager.getLiteral(God.missionsData[i].missionDescription,
						                           "b", 	God.missionsData[i].retriesToBeat.ToString(),
						                           "c", 	God.missionsData[i].valueToComplete.ToString(),
						                           "n", 	God.missionsData[i].valueToComplete.ToString());
				}
			}
			hasInited = true;
		}
	}
#endregion
}

/// <summary>
/// Only the error field is read from the JSON that the server returns.
/// </summary>
public class CallbackMission {
	public int error { get; set; }
};
