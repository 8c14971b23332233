/*
 * Moves the game between the menu and match scenes, and records what each match leaves behind.
 * PrepareAndLoadMatch stores the match in God.matchToPlay, picks a target scene name and loads
 * "LoadingScreen". After a match, SaveMatchResult fills the shared static result and the arcade
 * progress fields; it also spends energy and raises the team level. EndGame then updates missions
 * and either reloads the match for a retry, sends scores to the server or returns to the menu.
 * SaveMatchResult must run before EndGame for the same match, because EndGame reads result,
 * m_previous and m_after.
 */
using UnityEngine;

public class SceneJumper {
	/// <summary>
	/// w_previous and m_previous hold the player's world and mission as read before
	/// UpdateArcadeResult, and m_after holds them as read after it; EndGame compares m_previous
	/// with a fresh reading to flag a completed mission.
	/// </summary>
	private static int w_previous;
	private static int m_previous = 0;
	private static int m_after = 0;
	/// <summary>
	/// Written by SaveMatchResult and read by EndGame when sending multiplayer and event scores, so
	/// SaveMatchResult must run first for the current match.
	/// </summary>
	private static MatchResult result;
	/// <summary>
	/// Set when a boss win raises the team level; EndGame shows the popup only if the tutorial is
	/// finished and otherwise clears the flag, and showNewPlayerInfo clears it once the popup is
	/// answered.
	/// </summary>
	public static bool showPopupNewPlayer = false;

	/// <summary>
	/// Worlds 1 to 14 map to BOSS1 to BOSS14; any other value, including 0, negatives or 15 and
	/// above, falls to BOSS15.
	/// </summary>
	static AvatarEdit.MODEL GetBossModelFromWorld(int world){
		
		if(world == 1){	
			return AvatarEdit.MODEL.BOSS1;
		}else if(world == 2){
			return AvatarEdit.MODEL.BOSS2;
		}else if(world == 3){
			return AvatarEdit.MODEL.BOSS3;
		}else if(world == 4){
			return AvatarEdit.MODEL.BOSS4;
		}else if(world == 5){
			return AvatarEdit.MODEL.BOSS5;
		}else if(world == 6){
			return AvatarEdit.MODEL.BOSS6;
		}else if(world == 7){
			return AvatarEdit.MODEL.BOSS7;
		}else if(world == 8){
			return AvatarEdit.MODEL.BOSS8;
		}else if(world == 9){
			return AvatarEdit.MODEL.BOSS9;
		}else if(world == 10){
			return AvatarEdit.MODEL.BOSS10;
		}else if(world == 11){
			return AvatarEdit.MODEL.BOSS11;
		}else if(world == 12){
			return AvatarEdit.MODEL.BOSS12;
		}else if(world == 13){
			return AvatarEdit.MODEL.BOSS13;
		}else if(world == 14){
			return AvatarEdit.MODEL.BOSS14;
		}else{
			return AvatarEdit.MODEL.BOSS15;
		}
	}
	
	/// <summary>
	/// items is stored as given, so the null default clears any consumables left on the match from
	/// an earlier run.
	/// </summary>
	public static void PrepareAndLoadMatch(Match m,Player p,ItemConsumable.EItemConsumable[] items = null){
		UIGenericPopup.Instance.ShowLoading();
		God.matchToPlay = m;
		m.MatchData.ControllerPlayer = p;
		m.MatchData.Items = items;


		// A multiplayer match with a ghost loads the vs scene at once; one without a ghost falls
		// through to the matchType choice below with LocationLoader.sceneToLoad left unchanged.
		if(m.MatchData.GameType == MatchData.EGameType.Multiplayer){ 
			if(m.MatchData.Ghost != null){
				LocationLoader.sceneToLoad = (LocationLoader.SCENE)(m.MatchData.Playground);
				LoadingController.sceneToLoad = "game_singleplayer_vs";
				Application.LoadLevel("LoadingScreen");
				return;
			}
		}
		else if(m.MatchData.GameType == MatchData.EGameType.Arcade){ 
			LocationLoader.sceneToLoad = (LocationLoader.SCENE)(m.MatchData.Playground);
			// Every fifth mission is a boss: NumeroMissio 4 gives 5 % 5 == 0. The loops find the
			// arcade world whose Matches list holds m; break leaves the inner loop and parar stops
			// the outer one. If m is in no world, the enemy model stays unchanged.
			if((m.NumeroMissio+1) % 5 == 0){
				bool parar = false;
				for(int i = 0; i < God.arcadeData.Count && !parar; i++){
					for(int u = 0; u < God.arcadeData[i].Matches.Count; u++){
						if(God.arcadeData[i].Matches[u] == m){
							parar = true;
							// World indices start at 0, so a match in arcadeData[0] gets BOSS1.
							m.MatchData.EnemyPlayer.avatar.model = GetBossModelFromWorld(i + 1);
							break;
						}
					}
				}
			}
		}else if(m.MatchData.GameType == MatchData.EGameType.Events){
			LocationLoader.sceneToLoad = (LocationLoader.SCENE)(m.MatchData.Playground);
		}
		
		// ShootContest and any unlisted match type both load "game_singleplayer".
		if(m.MatchData.matchType == MatchData.MatchType.OneonOne){
			LoadingController.sceneToLoad = "game_oneonone";
			Application.LoadLevel("LoadingScreen");
		}
		else if(m.MatchData.matchType == MatchData.MatchType.ThreePoints){
			LoadingController.sceneToLoad = "game_3p";
			Application.LoadLevel("LoadingScreen");
		}
		else if(m.MatchData.matchType == MatchData.MatchType.ShootContest){
			LoadingController.sceneToLoad = "game_singleplayer";
			Application.LoadLevel("LoadingScreen");
		}
		else if(m.MatchData.matchType == MatchData.MatchType.ShootContestVS){
			LoadingController.sceneToLoad = "game_singleplayer_vs";
			Application.LoadLevel("LoadingScreen");
		}
		else {
			LoadingController.sceneToLoad = "game_singleplayer";
			Application.LoadLevel("LoadingScreen");
		}
	}
	/// <summary>
	/// For tutorials this returns before result is rebuilt, so result still holds the previous
	/// match; EndGame does not read it for tutorials.
	/// </summary>
	public static void SaveMatchResult(Match data, int stars)
	{
		if(Game.instance.matchData.GameType == MatchData.EGameType.Tutorial)
			return;
		
		result = new MatchResult();
		// afilat is true when there is no opponent team, and lets the MINIMUM and CONSECUTIVE
		// branches store 0 as Res2. The GEATER_THAN_OPONENT branches read Team2[0] without this
		// guard, so they need an opponent.
		bool afilat = Game.Instance.Team2 == null || Game.Instance.Team2.Length == 0;
		// The first objective type that matches decides what is recorded, and score types are
		// tested before shot types. For a score margin of 21 to 15, Res1 is 21 and Res2 is 6; Res2
		// goes negative when the player loses.
		if (Game.Instance.gameObjectives.objective.score.type == GameObjective.ScoreObjective.EScoreObjective.GEATER_THAN_OPONENT)
		{
			result.Res1 = Game.Instance.Team1[0].score;
			result.Res2 = result.Res1 - Game.Instance.Team2[0].score;
		}
		else if (Game.Instance.gameObjectives.objective.score.type == GameObjective.ScoreObjective.EScoreObjective.MINIMUM)
		{
			result.Res1 = Game.Instance.Team1[0].score;
			result.Res2 = !afilat?Game.Instance.Team2[0].score:0;
		}
		else if (Game.Instance.gameObjectives.objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.MINIMUM)
		{
			result.Res1 = Game.Instance.Team1[0].shotsIn;
			result.Res2 = !afilat?Game.Instance.Team2[0].shotsIn:0;
		}
		else if (Game.Instance.gameObjectives.objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.GEATER_THAN_OPONENT)
		{
			result.Res1 = Game.Instance.Team1[0].shotsIn;
			result.Res2 = result.Res1 - Game.Instance.Team2[0].shotsIn;
		}
		else if (Game.Instance.gameObjectives.objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS)
		{
			result.Res1 = Game.Instance.Team1[0].maxConsecutiveShots;
			result.Res2 = !afilat?Game.Instance.Team2[0].maxConsecutiveShots:0;
		}

		// Guardar dades del resultat
		if (stars == 1)
			result.result = MatchResult.TypeResult.Bronze;
		else if (stars == 2)
			result.result = MatchResult.TypeResult.Silver;
		else if (stars == 3)
			result.result = MatchResult.TypeResult.Gold;
		else
			result.result = MatchResult.TypeResult.None;

		if (data.MatchData.GameType == MatchData.EGameType.Arcade)
		{

			//Get  World previ partit
			w_previous = 0;
			m_previous = 1;
			God.instance.GetPlayerCurrentWorldAndMission(ref w_previous, ref m_previous);

			if (stars > 0)
			{
				// Energy is spent only when UpdateArcadeResult reports success and the finished
				// mission is not one of the listed cases.
				bool success = data.MatchData.UpdateArcadeResult(result);

				// Energy is skipped only for mission 5 of world indices 0, 2, 5, 9 and 14. World 2
				// mission 5 costs nothing, while world 1 mission 5 still costs energy.
				if(m_previous != 5 || (w_previous != 0 && w_previous != 2 && w_previous != 5 && w_previous != 9 && w_previous != 14)){
					if(success){
						data.MatchData.ControllerPlayer.spendEnergy();
					}
				}
			}

			//Get  World actual
			int w_actual = 0;
			m_after = 1;
			God.instance.GetPlayerCurrentWorldAndMission(ref w_actual, ref m_after);

			// A first win over the boss of world w_previous + 1 opens the team slot after it.
			if (m_previous == 5 && w_previous < 4 && (w_actual != w_previous || m_after != m_previous)
			    && God.usuari.userTeam.teamLevel < w_previous + 2){
				// If teamLevel is 2 and the player beats mission 5 of world index 1, teamLevel
				// becomes 3. The teamLevel comparison stops a replay from applying the raise
				// again. saveUser stores the raise at once, while saveArcade below runs for every
				// arcade result, losses included.
				God.usuari.userTeam.teamLevel = w_previous + 2;
				showPopupNewPlayer = true;
				God.gameStates.saveUser();
			}

			God.gameStates.saveArcade();
		}
	}
	
	public static void EndGame(Match data, int stars, bool retry = false ){
		bool loadMenu = true;
		if(Game.instance.matchData.GameType != MatchData.EGameType.Tutorial){
			God.UpdateMission(Mission.EMissionType.ConsecutivePointsInGame, Game.Instance.Team1[0].maxConsecutivePoints);
			God.UpdateMission(Mission.EMissionType.ConsecutiveShotsInGame, Game.Instance.Team1[0].maxConsecutiveShots);
			God.UpdateMission(Mission.EMissionType.NumberShots2InOverall, Game.Instance.Team1[0].num2Shots);
			God.UpdateMission(Mission.EMissionType.NumberShots3InOverall, Game.Instance.Team1[0].num3Shots);
			// Converted to a rounded whole percentage: 7 shots in out of 10 fired gives 70.
			God.UpdateMission (Mission.EMissionType.PercentInGame, 	Mathf.RoundToInt((((float)Game.Instance.Team1[0].shotsIn)/Game.Instance.Team1[0].shotsFired) * 100f ));
			God.UpdateMission(Mission.EMissionType.TotalPointsInGame, Game.Instance.Team1[0].score);
			God.UpdateMission(Mission.EMissionType.TotalPointsOverall, Game.Instance.Team1[0].score);
            God.gameStates.saveMissions();

			if(stars == 0 && data.MatchData.GameType == MatchData.EGameType.Arcade){
				// A retry spends the lives this match costs and reloads the same match for the
				// same controller, with no items passed.
				if (retry && God.CanPlay(Game.Instance.match))
				{
					God.usuari.SpendLife(God.GetConsumedLifesForMatch(Game.Instance.match));
					PrepareAndLoadMatch(Game.Instance.match, Game.Instance.matchData.ControllerPlayer);
					return;
				}
				else
				{
					if (data.cartoonImageLose != EditedMatch.PopupType.None)
					{
						MainArcadeController.cartoonTypeToShow = data.cartoonImageLose;
						MainArcadeController.cartoonLiteralToShow = data.cartoonLiteralLose;
					}
					
					MainArcadeController.goToArcade = true;
					MainArcadeController.completedMission = false;

					int w = 0;
					int m = 1;
					// Only w is used here, to choose the arcade background as arcadeData[w].
					God.instance.GetPlayerCurrentWorldAndMission(ref w, ref m);
					LocationLoader.sceneToLoad = (LocationLoader.SCENE)(God.arcadeData[w].Background);
					LoadingController.sceneToLoad = "main_menu";
					Application.LoadLevel("LoadingScreen");
					return;
				}
			}else if(data.MatchData.GameType == MatchData.EGameType.Arcade){
				if (retry && God.CanPlay(Game.Instance.match))
				{
					God.usuari.SpendLife(God.GetConsumedLifesForMatch(Game.Instance.match));
					PrepareAndLoadMatch(Game.Instance.match, Game.Instance.matchData.ControllerPlayer);
					return;
				}
				else
				{
					if (data.cartoonImageWin != EditedMatch.PopupType.None 
					    && (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE7_NEW_MEMBER))
					{
						MainArcadeController.cartoonTypeToShow = data.cartoonImageWin;
						MainArcadeController.cartoonLiteralToShow = data.cartoonLiteralWin;
					}
					
					int w = 0;
					// m_after is overwritten with the current mission. A change from m_previous,
					// taken by SaveMatchResult, means the win moved the player to a new mission
					// number.
					God.instance.GetPlayerCurrentWorldAndMission(ref w, ref m_after);
					if (m_previous != m_after){
						MainArcadeController.completedMission = true;
					}
					MainArcadeController.goToArcade = true;

					LocationLoader.sceneToLoad = (LocationLoader.SCENE)(God.arcadeData[w].Background);
				}
			}else if(data.MatchData.GameType == MatchData.EGameType.Events){
				// The score goes to the server before the retry check, so it is sent even when the
				// event is replayed at once.
				ServerData.sendEventScore(God.eventsData.getRealId(), ""+result.Res1, God.callbackEventScore);
				if (retry && God.CanPlay(God.eventsData))
				{
					God.usuari.SpendLife(God.GetConsumedLifesForMatch(Game.Instance.match));
					PrepareAndLoadMatch(God.eventsData, Game.Instance.matchData.ControllerPlayer);
					return;
				}
				else
				{
					CameraMainController.vullAanarAEvento = true;
					
				}
			}else if(data.MatchData.GameType == MatchData.EGameType.Multiplayer){
				CameraMainController.vullAanarAMulti = true;
				// The entry's tipo chooses the server call. Any other tipo sends nothing and loads
				// no scene here.
				MatchMulti mt = (MatchMulti)Game.Instance.match;
				MultiplayerEntry me = mt.Entry;

				if(me.tipo == MultiplayerEntry.friendly_new){
					God.facebookSwipe.sendFriendNewMatch(me.idPlayer2);
					// The controlled player's recording is packed before the match data is serialised
					// and sent with the new friend challenge.
					Game.Instance.matchData.Ghost = Game.Instance.GetCurrentControllerPlayer().ghost;
					if(Game.Instance.matchData.Ghost != null){
						Game.Instance.matchData.Ghost.PackData();
					}
					// The callback ignores success, so the menu loads whether or not the challenge
					// was accepted by the server.
					ServerData.newMatchFriend(me.idPlayer2, ""+Game.Instance.matchData.ControllerPlayer.level, ""+result.Res1, God.gameStates.GetAsString(Game.Instance.matchData), delegate(string datos, bool success) {
						UIMultiplayer.goToMultiplayer = true;

						LoadingController.sceneToLoad = "main_menu";
						Application.LoadLevel("LoadingScreen");
					});
				}else if(me.tipo == MultiplayerEntry.friendly_pending){
					ServerData.respondFriendMatch(me.idMultiplayer, ""+result.Res1, delegate(string datos, bool success) {
						UIMultiplayer.goToMultiplayer = true;
						
						LoadingController.sceneToLoad = "main_menu";
						Application.LoadLevel("LoadingScreen");
					});
				}else if(me.tipo == MultiplayerEntry.rand_new){
					// Random challenges send the rank as an int, and send both Res1 and Res2.
					ServerData.sendMultiChallenge(""+Game.Instance.matchData.ControllerPlayer.level, ""+(int)Game.Instance.matchData.ControllerPlayer.rank, me.partidoId, ""+result.Res1, ""+result.Res2, delegate(string datos, bool success) {
						UIMultiplayer.goToMultiplayer = true;
						
						LoadingController.sceneToLoad = "main_menu";
						Application.LoadLevel("LoadingScreen");
					});
				}

				// Returning skips the new-player popup and loadMenu; for multiplayer the only
				// scene change happens in the server callbacks above.
				return;


			}

			// showNewPlayerInfo loads the menu itself once the popup closes, so loadMenu is
			// cleared to avoid a second load.
			if(showPopupNewPlayer && God.instance.tutorial.IsFinished()){
				loadMenu = false;
				showNewPlayerInfo();
			}else{
				showPopupNewPlayer = false;
			}
		}

		if(loadMenu){
			UIGenericPopup.Instance.ShowLoading();
			LoadingController.sceneToLoad = "main_menu";
			Application.LoadLevel("LoadingScreen");
		}
	}

	/// <summary>
	/// Confirming sends the player to the team manager instead of the arcade. The menu is loaded
	/// only after Hide finishes, whichever answer is given.
	/// </summary>
	public static void showNewPlayerInfo(){
		UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("new_player_available"), LocaleManager.getLiteral("new_player_available_desc"), true, delegate(bool ok) {
			if(ok){
				UITeamManager.goToTeamManager = true;
				MainArcadeController.goToArcade = false;
			}
			
			showPopupNewPlayer = false;
			
			UIGenericPopup.Instance.Hide(delegate {
				UIGenericPopup.Instance.ShowLoading();
				LoadingController.sceneToLoad = "main_menu";
				Application.LoadLevel("LoadingScreen");
			});
			
		});
	}
}
