/*
 * Drives the arcade main-menu screen. UpdateData lights a shop alert when a powerup upgrade is
 * affordable. Start fixes canvas scaling, hides a set of buttons by name and calls UpdateData.
 * Update, while connected to the cloud with event data, refreshes the missions badge, the event
 * countdown, its colour and a scheduled ending notification at most once per second; otherwise it
 * shows connect prompts every frame. The button methods only send tracking events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIArcade : BaseUI
{
    public TutorialArcadeBody tutorial;

    public Image imageEventsTime;
    public Text textEventsTime;
    public GameObject missionsIcon;
    
    public Image imageMultiplayerTime;
    public Text textMultiplayerTime;

    public Image shopAlert;


    /// <summary>
    /// Whole minutes, 0 to 9, taken off the event's remaining time when scheduling the ending
    /// notification; Random.Range with int arguments excludes the upper bound.
    /// </summary>
    private float rndTime;

    public override void UpdateData()
    {
        tutorial.OnMainArcade();

        int coins = God.usuari.SoftCurrency;
        // The cost of the first PURCHASE_PLAYER entry is held back, so the alert needs an upgrade
        // affordable with that amount still left over.
        coins -= StoreValues.PURCHASE_PLAYER[0].val;

        bool showShopAlert = false;

        List<StoreValues.Price[]> itemsCheck = new List<StoreValues.Price[]>();
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_PRECISION);
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_FREE_THROWS);
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_BONUS_POINTS);
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_BULLET_TIME);
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_TELEPORT);
        itemsCheck.Add(StoreValues.POWERUP_UPGRADE_RAMPAGE);

        // itemsCheck and types are parallel: index i in both must refer to the same powerup, and
        // the loop bound 6 matches their length.
        EPowerType[] types = { EPowerType.P_PRECISION, EPowerType.P_FREE_THROW, EPowerType.P_BONUS_SCORE, EPowerType.P_BULLETTIME, EPowerType.P_TELETRANSPORT, EPowerType.P_RAMPAGE };
        
        
        
        for (int i = 0;i < 6;i++)
        {
            int lvl = God.usuari.powerupLevels[(int)types[i]];
            if(lvl < 5)
            {
                // The price index is lvl - 1, so a level-2 powerup reads its second price.
                // Example: 1000 coins minus a held-back cost of 300 leaves 700; a price of 500
                // lights the alert, but a price of 700 does not, because the test is strictly less
                // than.
                int price = itemsCheck[i][lvl - 1].val;
                if(price < coins)
                {
                    showShopAlert = true;
                }
            }
        }

        if (showShopAlert)
        {
            shopAlert.gameObject.SetActive(true);
        }
        else
        {
            shopAlert.gameObject.SetActive(false);
        }
    }

    public override EHomeSrcreen GetScreen()
    {
        return EHomeSrcreen.HS_ARCADE;
    }

    /// <summary>
    /// Time of the last throttled refresh in Update; starting at 0 delays the first refresh until
    /// Time.time reaches one second.
    /// </summary>
    float updateTime;

	public override void Start()
	{
	    updateTime = 0;
        rndTime = UnityEngine.Random.Range(0, 10);
		UpdateData();

		// Every CanvasScaler found is switched to scale with screen size using Expand matching;
		// the prior settings are only logged.
		UnityEngine.Object[] scalers = FindObjectsOfType(typeof(CanvasScaler));
		foreach (CanvasScaler scaler in scalers) {
			Debug.LogFormat("name:{0} uiscale?mode{1} match mode:{2} resolution:{3}",scaler.name, scaler.uiScaleMode, scaler.screenMatchMode,scaler.referenceResolution);
			scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
		}

		// FindObjectsOfType returns active objects only, but GetComponentsInChildren(true) also
		// reaches inactive child buttons. A button under several active ancestors is visited once
		// per ancestor, and deactivating it again has no further effect.
		foreach (GameObject go in (GameObject[])FindObjectsOfType (typeof(GameObject))) {
			Debug.Log ("gameObject name ------------" + go.gameObject.name);
			Button[] buttons = go.GetComponentsInChildren<Button> (true);
			for (int i = 0; i < buttons.Length; i++) {
				Debug.Log (" gameObject text -------------" + buttons [i].name);
				if (buttons [i].name == "ButtonMultiplayer") {
					// Hidden buttons are both deactivated and scaled to zero, so they stay
					// invisible even if something later reactivates them.
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				} else if (buttons [i].name == "ButtonEvents") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				} else if (buttons [i].name == "ButtonMail") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonRanking") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonLeaderboard") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonSocial") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonFriends") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonRenmetra") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "ButtonGoogle") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}else if (buttons [i].name == "") {
					buttons [i].gameObject.SetActive (false);
					buttons [i].transform.localScale = Vector3.zero;
				}
			}
		}
	}

    /// <summary>
    /// True only when connected to the cloud and at least one mission is completed but its reward
    /// is unclaimed; with no mission data the result is false.
    /// </summary>
    bool checkMissionsIcon()
    {
        if (ServerData.isCloudConnected() && God.missionsData != null)
        {
            foreach (Mission mission in God.missionsData)
            {
                if (mission.isCompleted && !mission.claimedReward)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void Update()
    {
        base.Update();
        // The once-per-second throttle applies only in this branch; the disconnected branch below
        // writes its texts every frame.
        if (ServerData.isCloudConnected() && God.eventsData!=null)
        {
            if (Time.time - updateTime < 1)
                return;
            missionsIcon.SetActive(checkMissionsIcon());
            updateTime = Time.time;
            MatchEvent matchEvent = God.eventsData;
            DateTime nowTime = God.getNow();
            DateTime end = GameStates.formatTime(matchEvent.EndDate);

            if (end > nowTime)
            {
                TimeSpan remain = end - nowTime;
                // Example: 1 day 3 h 5 m 9 s left gives 1d 03h 05m 09s.
                string str = string.Format("{0:0}d {1:00}h {2:00}m {3:00}s", remain.Days, remain.Hours, remain.Minutes, remain.Seconds);
                // Schedules the ending notification rndTime minutes early. With 250.7 minutes left
                // and rndTime 4 the argument is 246, because the cast drops the fraction. This
                // call repeats on every refresh.
                Notifications.createNotificationEventEnding((int)(remain.TotalMinutes - rndTime));

                // At or under four hours (240 minutes) left, the badge turns red; above that it is
                // green.
                if (remain.TotalMinutes <= 4 * 60)
                {
                    imageEventsTime.color = new Color32(221, 71, 57, 255); // red
                }
                else
                {
                    imageEventsTime.color = new Color32(74, 227, 128, 255); // green
                }
                textEventsTime.text = str;
            }
            else
            {
                // An event whose end is not after the current time counts as ended.
                imageEventsTime.color = new Color32(255, 255, 255, 255); // white
                textEventsTime.text = LocaleManager.getLiteral("event_has_end");
            }

            imageMultiplayerTime.color = new Color32(255, 255, 255, 255); // white
            textMultiplayerTime.text = LocaleManager.getLiteral("with_your_friends");

        }
        else
        {
            imageEventsTime.color = new Color32(76, 104, 161, 255); // blue
            textEventsTime.text = LocaleManager.getLiteral("connect_with_fb");

            imageMultiplayerTime.color = new Color32(76, 104, 161, 255); // blue
            textMultiplayerTime.text = LocaleManager.getLiteral("connect_with_fb");
        }
    }

	/// <summary>
	/// Each button handler only records a MainMenu tracking event with its label.
	/// </summary>
	public void buttonPlay() { Tracker.trackGUI ("MainMenu", "Play"); }
	public void buttonMultiplayer() { Tracker.trackGUI ("MainMenu", "Multiplayer"); }
	public void buttonEvents() { Tracker.trackGUI ("MainMenu", "Events"); }
	public void buttonTeam() { Tracker.trackGUI ("MainMenu", "Team"); }
    public void buttonAlertMission() { Tracker.trackGUI ("MainMenu", "AlertMission"); }
    public void buttonLeaderboard() { Tracker.trackGUI ("MainMenu", "Leaderboard"); }
	public void buttonMissions() { Tracker.trackGUI ("MainMenu", "Missions"); }
	public void buttonAchievements() { Tracker.trackGUI ("MainMenu", "Achievements"); }
	public void buttonOptions() { Tracker.trackGUI ("MainMenu", "Options"); }
	public void buttonMailbox() { Tracker.trackGUI ("MainMenu", "Mailbox"); }
	public void buttonShop() { Tracker.trackGUI ("MainMenu", "Shop"); }
	public void buttonCorporative() { Tracker.trackGUI ("MainMenu", "Corporative"); }
	public void buttonFriends() { Tracker.trackGUI ("MainMenu", "Friends"); }
}
