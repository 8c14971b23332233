/*
 * Runs the main menu's data refresh. Start shows a popup for each daily mission flagged for a
 * reward. When God.hasToUpdateUser is set, Update applies campaign, mission and event data from
 * God.tempServerData, reloads the interstitial rules and requests daily data. The callback for
 * that request updates events, messages, the user save, missions, timing and lives, and may defer
 * a prompt to a later frame before the local save is replaced. Update also advances a
 * review-prompt state kept in PlayerPrefs, and actualitzaCampanya copies saved results into the
 * campaign matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// Last whole second of Time.timeSinceLevelLoad at which the review check ran.
	/// </summary>
	private int lastupdatesecond;
	/// <summary>
	/// 0 means no prompt shown yet, 1 the first prompt shown, 2 the second shown and waiting two
	/// days, and 3 done.
	/// </summary>
	private int reviewAppState;
	private bool shouldShowLoadFromFB=false;
	private static bool first;
	/// <summary>
	/// Captured by the daily-data callback for the deferred replace prompt and its answer.
	/// </summary>
	private ServerDataUpdates _pendingUpdate;
	private string _numLevels;
	private string _plural;

	void Start()
	{
		shouldShowLoadFromFB = false;
		checkMissionsPopup();
		this.reviewAppState = PlayerPrefs.GetInt ("swipe2-userReviewState",0);

	}

	void checkMissionsPopup()
	{
		if (God.missionsData == null)
			return;
		
		foreach (var i in God.missionsData)
		{
			if (i != null && i.hasToShowReward)
			{
				// Cleared before showing, so each reward popup appears once.
				i.hasToShowReward = false;
				UIGenericPopup.Instance.ShowGeneric(
					LocaleManager.getLiteral("_mission_complete"),
					LocaleManager.getLiteral("_mission_complete_desc"),
					true,
					delegate (bool ok) 
					{
						if (ok)
						{
							UIHome.Instance.animBody.Play("DailyMissionsIn");
							UIHome.Instance.animFooter.Play("FooterDailyMissionsIn");

						}
						UIGenericPopup.Instance.Hide(null);	
					}
				);
			}
		}
	}

	void Update() 
	{
        // Waits until no popup is visible; accepting replaces the local user with the pending
        // server copy.
        if (shouldShowLoadFromFB && !UIGenericPopup.Instance.IsVisible())
        {
			shouldShowLoadFromFB = false;
			UIGenericPopup.Instance.ShowGeneric( 
				LocaleManager.getLiteral("_facebook_save_game_replace"), 
				LocaleManager.getLiteral("_facebook_save_game_replace_text", 
					"numLevels", _numLevels,
					"s", _plural
				), 
				true, 
				delegate(bool ok){
					UIGenericPopup.Instance.Hide(null);
					if(ok)
						replaceUser(_pendingUpdate.usuario);
					else
						ServerData.updateUserData(null);

				});
        }

		if ( God.hasToUpdateUser  )
		{
			God.UIActual.GetComponent<UIHome>().uiEvents.setEventToNotLogedIn();
			God.UIActual.GetComponent<UIHome>().uiMultiplayer.setMultiToNotLogedIn();

			// Each part of tempServerData is applied only when present; a missing part keeps the
			// current data.
			if (God.tempServerData != null && God.tempServerData.misiones != null)
			{
				God.completeMissionsData = God.tempServerData.misiones;
				God.gameStates.setMisionsHash(God.tempServerData.hm);
			}

			if (God.tempServerData != null && !string.IsNullOrEmpty(God.tempServerData.he))
				God.gameStates.setEventsHash(God.tempServerData.he);

			if (God.tempServerData != null && God.tempServerData.camino != null)
			{
				God.arcadeData = God.tempServerData.camino;
				God.gameStates.setArcadeHash(God.tempServerData.hc);
			}

			// Results are applied again because God.arcadeData may have just been replaced.
			actualitzaCampanya();
			God.logros.updateLogrosState();

			//======= INTERSTITIAL ======
			try
			{
				// Rules come from the server string, which is also saved; failing that, from the
				// last saved string; failing that, from the bundled text file. Any exception is
				// logged so the rest of the update still runs.
				if (God.tempServerData != null && !String.IsNullOrEmpty(God.tempServerData.inter))
				{
					InterstialManager.LoadConditionList(God.tempServerData.inter);
					PlayerPrefs.SetString("interstitial_config", God.tempServerData.inter);
				}
				else
				{
					string currConfig = PlayerPrefs.GetString("interstitial_config", String.Empty);
					if (currConfig != String.Empty)
					{
						InterstialManager.LoadConditionList(currConfig);
					}
					else
					{
						string jsonConfig = GameStates.GetTextFile("interstitials");
						InterstialManager.LoadConditionList(jsonConfig);
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning(e.ToString()); 
				Debug.LogWarning(e.StackTrace);
			}

			ServerData.getDailyData(delegate(string data, bool success) 
			{
				// A parse failure leaves serverUpdate null, and the whole reply is then ignored.
				if(success) 
				{
					ServerDataUpdates serverUpdate = null;
				try
					{
						serverUpdate = God.gameStates.loadServerUpdate(data);
					} 
					catch (Exception e)
					{
						Debug.Log(e.Message);
						Debug.Log(e.StackTrace);
					}
					if(serverUpdate != null) 
					{
						if (ServerData.isCloudConnected())
						{
							DataEvent ev = serverUpdate.evento != null ? serverUpdate.evento.evento : null;
							if (ev != null && God.tempServerData != null)
							{
								God.eventsData = new MatchEvent();
								God.eventsData = God.tempServerData.getEventFromID(serverUpdate.evento.evento.id);
								God.eventsData.individualScore = (double)GameStates.parseShitData(ev.IndividualScore, "double");
								God.eventsData.claimedReward = ev.claimedReward;
								God.eventsData.rankingMultiPosition = ev.posMulti;
								God.eventsData.claimedMultiReward = ev.claimedMultiReward;
								God.eventsData.StartDate = ev.iniDate;
								God.eventsData.EndDate = ev.endDate;

								UIHome ui = God.UIActual.GetComponent<UIHome>();

								if (ui != null)
								{
									ui.uiEvents.startEventInfo();
									ui.uiMultiplayer.setMultiLogedIn();
								}
							}

							if (serverUpdate.usuario != null && serverUpdate.mensajes != null)
							{
								// A different save with a higher version waits for the player's
								// answer, and the same save with a higher version replaces the
								// local user at once. Otherwise the local user is kept.
								if (God.usuari.saveName != serverUpdate.usuario.saveName && serverUpdate.usuario.versionNumber > God.usuari.versionNumber)
								{
									string s = serverUpdate.usuario.CampaignResults.Count + string.Empty;
									// Example: 3 campaign results give "3" and "s", while 1 gives
									// "1" and an empty suffix.
									string S = (!s.Equals("1")) ? "s" : string.Empty;
									_numLevels = s;
									_plural = S;

									_pendingUpdate =serverUpdate;
									shouldShowLoadFromFB = true;
									Debug.Log("shouldShowLoadFromFB");

								}
								else
								{
									if(serverUpdate.usuario.versionNumber > God.usuari.versionNumber)
										replaceUser(serverUpdate.usuario);
								}
								God.mensajes = serverUpdate.mensajes;
								if(UIHome.Instance.uiMail != null)
									UIHome.Instance.uiMail.UpdateData();
							}

							if(serverUpdate.evento != null)
								God.cloudEventID = int.Parse(serverUpdate.evento.id);
						}


						//MissionsData
						if (God.missionsData == null || God.missionDayID != serverUpdate.dailyId)
						{
							God.missionsData = new List<Mission>(3);

							for (int i = 0; i < 3; i++)
							{
								God.missionsData.Insert(i,  God.tempServerData.getMissionFromID((serverUpdate.daily[i].id)));
								God.missionsData[i].claimedReward = serverUpdate.daily[i].paid;
							}
						}
						else
						{
							for (int i = 0; i < 3; i++)
							{
								//els que estaven pagats els tornem a dir que estan pagats, forcem true
								if (!God.missionsData[i].claimedReward)
									God.missionsData[i].claimedReward = serverUpdate.daily[i].paid;

							}
						}
						God.missionDayID = serverUpdate.dailyId;

						God.missionsEndTime = serverUpdate.dailyEnd;
						//Refill energy sync
						God.usuari.thisTimeCheckin = serverUpdate.thisTimeCheckin;
						// Seconds the device clock is ahead of the server check-in, e.g. 30 when
						// it reads 30 seconds past thisTimeCheckin.
						God.localTimeOffset = (int)DateTime.Now.Subtract(GameStates.formatTime(God.usuari.thisTimeCheckin)).TotalSeconds;


						// 0 when Items is too short to hold the IC_MAX_LIFE index.
						int lifeSlots = (God.usuari.Items.Count <= (int)ItemConsumable.EItemConsumable.IC_MAX_LIFE ? 0 : God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity);
						// The IC_MAX_LIFE item's quantity adds 5 lives per unit, capped at 4 units, e.g.
						// quantity 7 gives startingLifes + 20.
						God.maxLifes = God.startingLifes + 5 * (lifeSlots > 4 ? 4 : lifeSlots);
						PlayerPrefs.SetInt("missionsID", serverUpdate.dailyId);
						God.gameStates.saveMissions();
						God.usuari.initTiming();//reset counter because of new timeNow

						if (God.usuari != null && God.usuari.userTeam.players != null) 
						{
							foreach (Player p in God.usuari.userTeam.players) 
							{
								if (p != null) 
								{
									p.assignNewId();
								}
							}
						}
						UIHome homeUi = God.UIActual.GetComponent<UIHome>();
						if (homeUi != null)
							homeUi.uiHeader.UpdateData();

					}

				}
			});

			// These saves run right after the request is sent, so they store the campaign and
			// missions taken from tempServerData; the daily reply's missions are saved when it
			// arrives.
			God.gameStates.saveArcade();
			God.gameStates.saveMissions();

			// Cleared so the block runs once per request.
			God.hasToUpdateUser = false;
		}

		if ((int)Time.timeSinceLevelLoad > lastupdatesecond) 
		{
			// Once swipe2-userhasreviewed is 1 these checks stop for good.
			if (PlayerPrefs.GetInt ("swipe2-userhasreviewed",0)==0 && !UIGenericPopup.Instance.IsVisible())
	        {
				this.reviewAppState = PlayerPrefs.GetInt ("swipe2-userReviewState",0);
		        //first of all check first review
	            if (this.reviewAppState == 0 && God.gameTotalSpentTime > 720)
	            {
		            UIGenericPopup.Instance.ShowPopupRateApp();
		            // The state is saved as soon as a prompt shows, so each prompt appears once.
		            this.reviewAppState = 1;
					PlayerPrefs.SetInt ("swipe2-userReviewState",this.reviewAppState);
	            }
		        //secon check - second review
	            else if (this.reviewAppState == 1 && God.gameTotalSpentTime > 2880)
	            {
		            UIGenericPopup.Instance.ShowPopupRateApp();
		            this.reviewAppState = 2;
					PlayerPrefs.SetInt ("swipe2-userReviewState",this.reviewAppState);
					PlayerPrefs.SetString("swipe2-userReviewPlus2Days",GameStates.toTime(DateTime.Now.AddDays(2)) + string.Empty);
	            }
	            else if (this.reviewAppState == 2)
	            {
		            // No prompt is shown in state 2; once the stored time has passed, the state
		            // becomes 3 and the reviewed flag is set.
		            long timeToShowAgain = long.Parse(PlayerPrefs.GetString ("swipe2-userReviewPlus2Days", "0"));

		            if (GameStates.formatTime (timeToShowAgain) < DateTime.Now)
		            {
			            this.reviewAppState++;
						PlayerPrefs.SetInt ("swipe2-userReviewState", this.reviewAppState);

						PlayerPrefs.SetInt ("swipe2-userhasreviewed", 1);
		            }
	            }
	        }
			lastupdatesecond = (int)Time.timeSinceLevelLoad;
		}
	}
	/// <summary>
	/// Replaces the local user, restarts the tutorial from its saved state at step 0 and saves. i
	/// counts every slot, nulls included, so array position k maps to team view k, and only the
	/// first five positions have a view. Campaign results and updateLogrosState then run for the
	/// new user.
	/// </summary>
	private void replaceUser(UserData usu)
	{
		God.usuari = usu;
		God.instance.tutorial.status = usu.tutorialState;
		God.instance.tutorial.step = 0;
		God.instance.tutorial.DoMagic();
		God.gameStates.saveUser();
		int i = 0;
		foreach (Player j in God.usuari.userTeam.players)
		{
			if (j != null)
			{
				God.avatarController.applyEdit(j.avatar);
				God.avatarController.save();
				God.UIActual.GetComponent<UIHome>().uiHeader.UpdateData();
				switch (i)
				{
					case 0:
						God.UIActual.GetComponent<UIHome>().uiTeamManager.player1.GetComponent<CustomizePlayer>().Customize(j);
						break;
					case 1:
						God.UIActual.GetComponent<UIHome>().uiTeamManager.player2.GetComponent<CustomizePlayer>().Customize(j);
						break;
					case 2:
						God.UIActual.GetComponent<UIHome>().uiTeamManager.player3.GetComponent<CustomizePlayer>().Customize(j);
						break;
					case 3:
						God.UIActual.GetComponent<UIHome>().uiTeamManager.player4.GetComponent<CustomizePlayer>().Customize(j);
						break;
					case 4:
						God.UIActual.GetComponent<UIHome>().uiTeamManager.player5.GetComponent<CustomizePlayer>().Customize(j);
						break;
				}
				God.UIActual.GetComponent<UIHome>().uiTeamManager.showMyTeam();
			}
			i++;
		}

		actualitzaCampanya();
		God.logros.updateLogrosState();

	}
	/// <summary>
	/// For each match whose NumeroMissio has a saved result above 0, that result object is assigned
	/// to MatchData.Result; any other match keeps what it had. Example: a saved result of 0 for
	/// mission 12 leaves that match unchanged.
	/// </summary>
	public static void actualitzaCampanya()
	{
		for (int i = 0; i < God.arcadeData.Count; i++)
		{
			if (God.arcadeData[i] != null)
			{
				for (int j = 0; j < God.arcadeData[i].Matches.Count; j++)
				{
					Match match = God.arcadeData[i].Matches[j];
					if (God.usuari != null && God.usuari.CampaignResults != null && match != null && God.usuari.CampaignResults.ContainsKey(match.NumeroMissio) && God.usuari.CampaignResults[match.NumeroMissio] != null && God.usuari.CampaignResults[match.NumeroMissio].result > 0)
					{
						match.MatchData.Result = God.usuari.CampaignResults[match.NumeroMissio];
					}
				}
			}
		}
	}
}
