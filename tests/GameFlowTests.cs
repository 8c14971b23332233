using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Home navigation, achievement toasts, an event match, multiplayer challenges, lives in the
// mailbox, friends, the tutorial's first stage and the device integration, each through the game's
// own code.
public class GameFlowTests
{
	// ---- the host's part ----

	// The main menu as the game opens it once the server's init data is in, the scenes registered
	// as start/ does; its intro has played.
	static UIHome MainMenu(bool skipTutorial = true)
	{
		World.Boot();
		if (skipTutorial)
			God.instance.tutorial.SkipAll();
		Scenes.Register();
		World.RunUntil(() => God.hasToUpdateUser);
		Application.LoadLevel("main_menu");
		Host.Frame(2);
		return World.MenuIntro();
	}

	static bool Playing(Animator animator, string state)
	{
		return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	// The coach's popup as its animation runs it: the portrait loads and shows, the entrance event
	// shows the text, a tap continues and the end event closes it. Returns what the coach said.
	internal static string CoachSpeaks()
	{
		UIBoss boss = UIGenericPopup.Instance.boss;
		Assert.True(boss.gameObject.activeSelf);
		Host.Frame(4);
		Assert.True(boss.imageSubject.enabled);
		BossBGAnimEvents events = boss.animBG.GetComponent<BossBGAnimEvents>();
		events.BeginEntrancePlayer();
		string said = boss.bocadillo_text.text;
		MatchPlay.Press(boss.gameObject, "ButtonContinue");
		events.OnBGHid();
		return said;
	}

	// A server call, as another player's game makes it: that player's save name and Facebook id.
	static void AsPlayer(string saveName, string facebookId, Action<Connection.GeneralCallback> call)
	{
		string mySave = God.usuari.saveName;
		string myId = God.usuari.Perfil.FacebookID;
		God.usuari.saveName = saveName;
		God.usuari.Perfil.FacebookID = facebookId;
		try
		{
			MatchPlay.Server(call);
		}
		finally
		{
			God.usuari.saveName = mySave;
			God.usuari.Perfil.FacebookID = myId;
		}
	}

	static List<JObject> ServerChallenges()
	{
		string list = null;
		ServerData.getMultiList((data, success) => list = data);
		World.RunUntil(() => list != null);
		return ((JArray)JObject.Parse(list)["lista"]).Cast<JObject>().ToList();
	}

	static ServerDataUpdates Daily()
	{
		string reply = null;
		ServerData.getDailyData((data, success) => reply = data);
		World.RunUntil(() => reply != null);
		return God.gameStates.loadServerUpdate(reply);
	}

	// Plays the match of the game scene loaded to its end panel: the first shots go in, the rest
	// miss.
	static UIMissionComplete PlayToTheEnd(Game game, int baskets)
	{
		MatchPlay.SkipIntro();
		game.uiGame.bubbleBox.EventStartGame();
		PlayerStateController p = game.Team1[0];
		GameObject panel = game.uiGame.missionComplete.gameObject;
		bool timed = game.gameObjectives.objective.time.type == GameObjective.TimeRestriction.ETimeRestriction.TIME;
		for (int frame = 0; frame < 90 * 30 && !panel.activeSelf; frame++)
		{
			// No shot is started in the last second of a timed match.
			if (p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null && !p.end && (!timed || game.timeLeft > 1f))
			{
				Ball b = MatchPlay.Shoot(p);
				// The ball's flight.
				Host.Frame(15);
				if (baskets-- > 0)
					MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
			}
			else
				Host.Frame(1);
		}
		Assert.True(panel.activeSelf);
		return game.uiGame.missionComplete;
	}

	// The rewards the end panel shows, by kind: 's' soft coins, 'h' hard coins, 'x' experience.
	static Dictionary<char, string> Rewards(UIMCReward reward)
	{
		Dictionary<char, string> shown = new Dictionary<char, string>();
		foreach (UIMCRewardItem item in reward.items)
		{
			if (!item.gameObject.activeSelf)
				continue;
			shown[item.typ] = item.typ == 's' ? item.sText.text : item.typ == 'h' ? item.hText.text : item.xpGain.text;
		}
		return shown;
	}

	static List<string> Log(Action action)
	{
		List<string> log = new List<string>();
		Application.LogCallback cb = (text, stack, type) => log.Add(text);
		Application.logMessageReceived += cb;
		try { action(); }
		finally { Application.logMessageReceived -= cb; }
		return log;
	}

	// ---- home navigation ----

	[Fact]
	public void TheMenuCameraRoutesOneRequestAFrameAndTheAnimationEventsRelayToTheHome()
	{
		using (MatchLog log = new MatchLog())
		{
			UIHome home = MainMenu();
			UIGenericPopup popup = UIGenericPopup.Instance;

			// Thirty frames after the menu opens, the camera takes the loading popup away.
			popup.ShowLoading();
			Host.Frame(30);
			Assert.False(popup.loading.activeSelf);

			// Back from a match that asked for the player edit and for the events: the edit first.
			CameraMainController.vullAnarATemEdit = true;
			CameraMainController.vullAanarAEvento = true;
			Host.Frame(1);
			Assert.False(CameraMainController.vullAnarATemEdit);
			Assert.True(CameraMainController.vullAanarAEvento);
			Assert.True(Playing(home.animBody, "PlayerEditIn"));
			Assert.Equal(new[] { "PlayerEdit" }, World.Shown(home));
			Assert.Equal(3, home.animBody.GetInteger("Screen"));
			Assert.True(home.uiTeamManager.playerCloset.activeSelf);
			Assert.Equal(God.usuari.userTeam.players[0].name, home.uiPlayerEdit.inputName.text);

			Host.Frame(1);
			Assert.False(CameraMainController.vullAanarAEvento);
			Assert.True(Playing(home.animBody, "EventsRightIn"));
			Assert.True(Playing(home.animFooter, "FooterEventsIn"));
			Assert.Equal(new[] { "Events" }, World.Shown(home));
			Assert.Equal(2, home.animBody.GetInteger("Screen"));

			// The team manager: its screen, with the team shown again.
			UITeamManager.goToTeamManager = true;
			Host.Frame(3);
			Assert.False(UITeamManager.goToTeamManager);
			Assert.True(Playing(home.animBody, "TeamLeftIn"));
			Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
			Assert.Equal(3, home.animBody.GetInteger("Screen"));
			Assert.True(home.uiTeamManager.myTeam.activeSelf);
			Assert.False(home.uiTeamManager.playerCloset.activeSelf);
			Assert.False(popup.loading.activeSelf);

			UIMultiplayer.goToMultiplayer = true;
			Host.Frame(1);
			Assert.False(UIMultiplayer.goToMultiplayer);
			Assert.Equal(1, home.animBody.GetInteger("Screen"));
			Assert.Equal(new[] { "Multiplayer" }, World.Shown(home));

			// The animation events of the menu's screens.
			EventsUI relay = home.animBody.GetComponent<EventsUI>();
			relay.UpdateDataBody(EHomeSrcreen.HS_SHOP);
			Assert.Equal(EHomeSrcreen.HS_SHOP, home.currentStateEnum);
			Assert.Equal(LocaleManager.formatNumber(500), home.uiShop.powerups_cost[0].text);
			popup.ShowLoading();
			relay.HideLoading();
			Assert.False(popup.loading.activeSelf);

			// The career screen: with coins to spare for an upgrade, the shop's alert shows.
			Assert.False(home.uiArcade.shopAlert.gameObject.activeSelf);
			God.store.awardCurrency(false, 1200);
			relay.UpdateDataBody(EHomeSrcreen.HS_ARCADE);
			Assert.True(home.uiArcade.shopAlert.gameObject.activeSelf);

			// A menu loaded again, as after a match, shows the user's lives, coins and level in its header.
			God.usuari.Lifes = 7;
			God.usuari.changeCurrency(true, 3);
			God.usuari.userTeam.teamLevel = 4;
			Application.LoadLevel("main_menu");
			Host.Frame(2);
			home = World.MenuIntro();
			Assert.Equal("7", home.uiHeader.textLifes.text);
			Assert.Equal(LocaleManager.formatNumber(God.usuari.SoftCurrency), home.uiHeader.textSoftCurrency.text);
			Assert.Equal(LocaleManager.formatNumber(God.usuari.HardCurrency), home.uiHeader.textHardCurrency.text);
			Assert.Equal("4", home.uiHeader.textLevel.text);
			log.AssertNoErrors();
		}
	}

	// ---- achievements ----

	[Fact]
	public void AchievementsWonInAMatchAreToastedOneAfterTheOther()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Scenes.Register();

			// Three clean baskets in a row: two achievements at once.
			Game game = MatchPlay.StartPlaying(God.arcadeData[0].Matches[1]);
			UIMCAchievment toast = UnityEngine.Object.FindObjectOfType<UIMCAchievment>();
			for (int i = 0; i < 3; i++)
			{
				Ball b = MatchPlay.Shoot(game.Team1[0]);
				MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
			}
			Logro clean = God.logros.logros["ACHIEVEMENT_CLEAN_3_ID"];
			Logro streak = God.logros.logros["ACHIEVEMENT_STREAK_3_ID"];
			UserData saved = God.gameStates.loadUser();
			Assert.Equal(Logros.LOGRO_DONE, saved.LogrosDone[clean.id]);
			Assert.Equal(Logros.LOGRO_DONE, saved.LogrosDone[streak.id]);

			// The first shows for two seconds; the second waits until the first has gone out.
			Host.Frame(1);
			Assert.Equal(clean.title, toast.title.text);
			Assert.Equal(clean.description, toast.des.text);
			Assert.True(Playing(toast.animator, "MCAchievIn"));
			Host.Frame(61);
			Assert.True(Playing(toast.animator, "MCAchievOut"));
			Assert.Equal(clean.title, toast.title.text);
			toast.SetInvisible();
			Host.Frame(1);
			Assert.Equal(streak.title, toast.title.text);
			Assert.True(Playing(toast.animator, "MCAchievIn"));

			// An achievement is toasted once; in the main menu the alert shows it.
			God.logros.CompletarLogro(clean.id);
			toast.SetInvisible();
			Host.Frame(1);
			Assert.Equal(streak.title, toast.title.text);
			Application.LoadLevel("main_menu");
			Host.Frame(1);
			UIAlertAchievement alert = UnityEngine.Object.FindObjectOfType<UIAlertAchievement>();
			Logro bank = God.logros.logros["ACHIEVEMENT_BANK_SHOT_ID"];
			God.logros.CompletarLogro(bank.id);
			Assert.Equal(bank.title, alert.titleObj.text);
			Assert.Equal(bank.description, alert.descObj.text);
			log.AssertNoErrors();
		}
	}

	// ---- events ----

	[Fact]
	public void AnEventMatchFromTheEventsScreenPaysItsTierAndGoesBackToTheEvents()
	{
		using (MatchLog log = new MatchLog())
		{
			// The event of 20 balls whose tiers are 10, 25, 50 and 100 baskets.
			GameServer.Server.RunEvent("2");
			UIHome home = MainMenu();
			World.RunUntil(() => God.eventsData != null);
			MatchEvent ev = God.eventsData;
			int lifes = God.usuari.Lifes;
			int soft = God.usuari.SoftCurrency;
			int hard = God.usuari.HardCurrency;
			Player player = God.usuari.userTeam.players[0];
			int xp = player.experience;

			World.ShowScreen(home, home.uiEvents);
			home.uiEvents.play.onClick.Invoke();
			UIPlayerSelect select = home.uiPlayerSelect;
			Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
			Assert.Equal(LocaleManager.getLiteral(ev.EventName), select.textMissionName.text);
			MatchPlay.Press(select.gameObject, "ButtonPlay");
			Assert.Same(ev, God.matchToPlay);
			Assert.Equal(lifes - 1, God.usuari.Lifes);
			MatchPlay.Until(() => Application.loadedLevelName == "game_singleplayer", 30);
			Host.Frame(1);

			UIMissionComplete panel = PlayToTheEnd(Game.Instance, 12);
			int stars = Game.Instance.gameObjectives.CheckObjective();
			Assert.True(stars > 0);

			// An event pays the tier of the medal won, and the event's experience.
			Dictionary<char, string> shown = Rewards(panel.reward);
			if (ev.awardSoft[stars] > 0)
				Assert.Equal("+ " + LocaleManager.formatNumber(ev.awardSoft[stars]), shown['s']);
			if (ev.awardHard[stars] > 0)
				Assert.Equal("+ " + LocaleManager.formatNumber(ev.awardHard[stars]), shown['h']);
			Assert.StartsWith("+ " + LocaleManager.formatNumber(ev.expForMatch), shown['x']);

			// The experience has begun to count up; leaving pays the rest of it, once.
			Array.Find(panel.reward.items, it => it.gameObject.activeSelf && it.typ == 'x').PlayXPGain();
			Host.Frame(1);
			MatchPlay.Press(panel.gameObject, "ButtonContinue");
			Assert.Equal(soft + ev.awardSoft[stars], God.usuari.SoftCurrency);
			Assert.Equal(hard + ev.awardHard[stars], God.usuari.HardCurrency);
			Assert.Equal(xp + ev.expForMatch, player.experience);
			Assert.Equal(soft + ev.awardSoft[stars], God.gameStates.loadUser().SoftCurrency);

			// Back in the menu, the camera opens the events screen.
			MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 60);
			World.MenuIntro();
			Host.Frame(2);
			Assert.Equal(xp + ev.expForMatch, player.experience);
			Assert.False(CameraMainController.vullAanarAEvento);
			Assert.True(Playing(UIHome.Instance.animBody, "EventsRightIn"));
			Assert.Equal(new[] { "Events" }, World.Shown(UIHome.Instance));

			// A second match of 9 baskets; after a new start the events screen shows the event's
			// total score on the server, its first tier reached, and the rank.
			UIHome.Instance.uiEvents.play.onClick.Invoke();
			MatchPlay.Press(UIHome.Instance.uiPlayerSelect.gameObject, "ButtonPlay");
			MatchPlay.Until(() => Application.loadedLevelName == "game_singleplayer", 30);
			Host.Frame(1);
			PlayToTheEnd(Game.Instance, 9).OnButtonContinue();
			MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 60);
			World.Restart();
			Scenes.BuildGod();
			World.RunUntil(() => God.hasToUpdateUser);
			Application.LoadLevel("main_menu");
			World.RunUntil(() => God.eventsData != null);
			UIEvents events = UIHome.Instance.uiEvents;
			World.ShowScreen(UIHome.Instance, events);
			World.RunUntil(() => events.rankNumber.text == "1");
			Assert.Equal("21", events.scoreTitle.text);
			Assert.True(events.reward1.transform.Find("Tick/Icon").gameObject.activeSelf);
			Assert.False(events.reward2.transform.Find("Tick/Icon").gameObject.activeSelf);
			AsPlayer("rival", "fb-rival", cb => ServerData.sendEventScore(God.eventsData.getRealId(), "30", cb));
			MatchPlay.Press(events.gameObject, "ButtonBack");
			World.ShowScreen(UIHome.Instance, events);
			World.RunUntil(() => events.rankNumber.text == "2");
			GameServer.Server.RunEvent(null);
			log.AssertNoErrors();
		}
	}

	// ---- multiplayer ----

	[Fact]
	public void ChallengesArePlayedPokedViewedAndDeletedAndAPlayedOneSendsTheScore()
	{
		using (MatchLog log = new MatchLog())
		{
			UIHome home = MainMenu();
			World.RunUntil(() => ServerData.isCloudConnected());
			God.usuari.Perfil.FacebookID = "fb-me";
			MatchData career = God.arcadeData[0].Matches[0].MatchData;
			string match = God.gameStates.GetAsString(career);
			// A mail calls the user to the multiplayer screen, and its Play opens it. Shown a first
			// time, the screen fills twice (its Start and its clip's event).
			GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_INFO, "multiplayer", "Your rivals wait", 0);
			God.mensajes = Daily().mensajes;
			MatchPlay.Press(home.uiArcade.gameObject, "ButtonMailbox");
			Host.Frame(1);
			MatchPlay.Press(home.uiMail.content.GetComponentInChildren<UIMCMailEntry>().gameObject, "ButtonPlay");
			UIMultiplayer multi = home.uiMultiplayer;
			Assert.Equal(new[] { "Multiplayer" }, World.Shown(home));
			Host.Frame(1);

			// Ana challenged the user; the user challenged Bob, and won a match for glory.
			AsPlayer("save-ana", "fb-ana", cb => ServerData.newMatchFriend("fb-me", "4", "12", match, cb));
			MatchPlay.Server(cb => ServerData.newMatchFriend("fb-bob", "3", "25", match, cb));
			MatchPlay.Server(cb => ServerData.sendMultiChallenge("3", "0", "7", "30", "10", cb));

			// For glory opens the player select, whose Back goes back to the multiplayer screen.
			MatchPlay.Press(multi.gameObject, "ButtonForGlory");
			Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonBack");
			Assert.Equal(new[] { "Multiplayer" }, World.Shown(home));
			UIMCMultiplayerEntry[] rows = null;
			World.RunUntil(() => (rows = multi.content.GetComponentsInChildren<UIMCMultiplayerEntry>(true)).Length == 3);
			UIMCMultiplayerEntry fromAna = rows.Single(r => r.name.text == "fb-ana");
			UIMCMultiplayerEntry toBob = rows.Single(r => r.name.text == "fb-bob");
			UIMCMultiplayerEntry glory = rows.Single(r => r.name.text == "Street rival");
			Assert.True(fromAna.buttonPlay.activeSelf && !fromAna.buttonPoke.activeSelf && fromAna.inArrow.activeSelf && fromAna.modeFun.activeSelf);
			Assert.True(toBob.buttonPoke.activeSelf && !toBob.buttonPlay.activeSelf && toBob.outarrow.activeSelf);
			Assert.True(glory.buttonVer.activeSelf && glory.resultWin.activeSelf && glory.modeGlory.activeSelf && glory.icon.activeSelf);
			Assert.Equal("200", glory.reward.text);

			// The result, from the user's side, in a popup that a tap closes.
			glory.buttonVer.GetComponent<Button>().onClick.Invoke();
			UIPopupMatchInfo info = multi.popup.GetComponent<UIPopupMatchInfo>();
			Assert.True(multi.popup.activeSelf);
			Assert.Equal("30", info.youScore.text);
			Assert.Equal("10", info.rivalScore.text);
			Assert.Equal("200", info.textGained.text);
			Assert.Equal("Street rival", info.textRivalName.text);
			World.RunUntil(() => info.rivalImage.sprite != null);
			multi.popup.GetComponent<Button>().onClick.Invoke();
			Assert.False(multi.popup.activeSelf);

			// A poke once a day; a deleted challenge goes from the list and from the server.
			Button poke = toBob.buttonPoke.GetComponent<Button>();
			poke.onClick.Invoke();
			Assert.False(poke.interactable);
			Host.Frame(1);
			Assert.False(poke.interactable);
			toBob.buttonDelete.GetComponent<Button>().onClick.Invoke();
			Host.Frame(1);
			Assert.Equal(2, multi.content.GetComponentsInChildren<UIMCMultiplayerEntry>(true).Length);
			World.RunUntil(() => ServerChallenges().All(c => (string)c["idPlayer2"] != "fb-bob"));

			// Ana's challenge, played: a life paid, her match loaded.
			God.store.awardCurrency(false, 1000);
			fromAna.buttonPlay.GetComponent<Button>().onClick.Invoke();
			UIPlayerSelect select = home.uiPlayerSelect;
			Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
			MatchMulti played = Assert.IsType<MatchMulti>(select.match);
			Assert.Equal(MultiplayerEntry.friendly_pending, played.Entry.tipo);
			int lifes = God.usuari.Lifes;
			MatchPlay.Press(select.gameObject, "ButtonPlay");
			Assert.Equal(lifes - 1, God.usuari.Lifes);
			MatchPlay.Until(() => Application.loadedLevelName == "game_singleplayer", 30);
			Host.Frame(1);

			UIMissionComplete panel = PlayToTheEnd(Game.Instance, 3);
			Assert.False(panel.buttonRetry.activeSelf);
			int score = Game.Instance.Team1[0].score;
			MatchPlay.Press(panel.gameObject, "ButtonContinue");
			World.RunUntil(() => Application.loadedLevelName == "main_menu");
			JObject answered = ServerChallenges().Single(c => (string)c["idPlayer1"] == "fb-ana");
			Assert.Equal("played", (string)answered["state"]);
			Assert.Equal(score, (int)answered["res2"]);

			// The menu opens on the multiplayer screen.
			World.MenuIntro();
			Host.Frame(2);
			Assert.False(CameraMainController.vullAanarAMulti);
			Assert.Equal(1, UIHome.Instance.animBody.GetInteger("Screen"));
			Assert.Equal(new[] { "Multiplayer" }, World.Shown(UIHome.Instance));
			log.AssertNoErrors();
		}
	}

	// ---- mailbox ----

	[Fact]
	public void AFriendsAskForALifeAndAGivenLifeAreAnsweredFromTheMailbox()
	{
		using (MatchLog log = new MatchLog())
		{
			UIHome home = MainMenu();
			World.RunUntil(() => ServerData.isCloudConnected());
			GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_INFO, "ask_life", "Ana needs a life", 0);
			GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_REGALO, Mensaje.REGALO_VIDA + "0", "A life from Bob", 1);
			God.mensajes = Daily().mensajes;
			// They come from the friends' Facebook requests, which name the sender.
			God.mensajes[0].sender = new ProfileData { NamePlayer = "Ana", FacebookID = "fb-ana" };
			God.mensajes[1].sender = new ProfileData { NamePlayer = "Bob", FacebookID = "fb-bob" };
			God.usuari.Lifes = 3;

			MatchPlay.Press(home.uiArcade.gameObject, "ButtonMailbox");
			Host.Frame(1);
			UIMCMailEntry[] entries = home.uiMail.content.GetComponentsInChildren<UIMCMailEntry>(true);
			UIMCMailEntry ask = entries.Single(e => e.name.text == "Ana");
			UIMCMailEntry life = entries.Single(e => e.name.text == "Bob");
			Assert.True(ask.boxLife.activeSelf && ask.rewardImg.sprite == ask.iconLife);
			Assert.True(life.boxLife.activeSelf && life.rewardImg.sprite == life.iconLife);

			// Answering the ask sends a life through Facebook and takes one too; so does sending one
			// back for a life received.
			MatchPlay.Press(ask.boxLife, "ButtonAccept");
			Assert.Equal(4, God.usuari.Lifes);
			Assert.Equal("4", home.uiHeader.textLifes.text);
			life.buttonResend.GetComponent<Button>().onClick.Invoke();
			Assert.Equal(5, God.usuari.Lifes);
			Assert.Equal(5, God.gameStates.loadUser().Lifes);
			Host.Frame(1);
			Assert.Empty(home.uiMail.content.GetComponentsInChildren<UIMCMailEntry>(true));
			World.RunUntil(() => God.mensajes.Count == 0);
			Assert.Empty(Daily().mensajes);
			Assert.False(home.uiMail.mailButtonCounters[0].activeSelf);
			log.AssertNoErrors();
		}
	}

	// ---- friends ----

	[Fact]
	public void TheFriendsScreenListsTheFriendsWithTheirPicturesAndAFriendsRowShowsTheScore()
	{
		using (MatchLog log = new MatchLog())
		{
			MainMenu();
			World.RunUntil(() => ServerData.isCloudConnected());

			// Ana and Bob have played; Zoe, the user's third Facebook friend, has not. The user logs
			// in from the options.
			AsPlayer("save-ana", "fb-ana", ServerData.getDailyData);
			AsPlayer("save-bob", "fb-bob", ServerData.getDailyData);
			FB.AnswerLoggedIn("fb-me", "fb-ana", "fb-bob", "fb-zoe");
			MatchPlay.Press(UIHome.Instance.uiArcade.gameObject, "ButtonOptions");
			MatchPlay.Press(UIHome.Instance.animBody.gameObject, "Options/ButtonFacebook");
			World.RunUntil(() => God.userFriends != null);
			string[] friends = { "fb-ana", "fb-bob" };
			Assert.Equal(friends, God.userFriends.Keys);
			Assert.Equal(friends, God.gameStates.loadUserFriends().Keys);

			// A new start reads them back.
			World.Restart();
			Scenes.BuildGod();
			World.RunUntil(() => God.hasToUpdateUser);
			Assert.Equal(friends, God.userFriends.Keys);
			Application.LoadLevel("main_menu");
			Host.Frame(2);
			UIHome home = World.MenuIntro();
			World.RunUntil(() => ServerData.isCloudConnected());

			UISocial social = home.uiSocial;
			World.ShowScreen(home, social);
			Host.Frame(1);

			UIMCSocial[] rows = social.content.GetComponentsInChildren<UIMCSocial>();
			Assert.Equal(friends, rows.Select(r => r.name.text));
			World.RunUntil(() => rows.All(r => r.image.sprite != null));
			Assert.Equal(64, rows[0].image.sprite.texture.width);
			// Asking a friend for a life goes through Facebook, which is not logged in here.
			rows[0].SendLife();

			// The friends popup, to pick a friend for a match for fun, offers both.
			World.ShowScreen(home, home.uiMultiplayer);
			home.uiMultiplayer.buttonForFun.GetComponent<Button>().onClick.Invoke();
			UIFriendsPopup picker = UIGenericPopup.Instance.popupFriends;
			Assert.Equal(friends, picker.content.GetComponentsInChildren<UIMCFriendsPopupEntry>().Select(r => r.name.text));

			// Shown again, the list is rebuilt, not doubled.
			World.ShowScreen(home, social);
			Host.Frame(1);
			Assert.Equal(2, social.content.GetComponentsInChildren<UIMCSocial>().Length);

			// A friend in a ranking: the name, the score without decimals, the picture.
			GameObject friendGo = new GameObject("Friend");
			UIMCFriend friend = friendGo.AddComponent<UIMCFriend>();
			friend.textName = Scenes.UiAdd<Text>(friendGo, "Name");
			friend.textScoreNumber = Scenes.UiAdd<Text>(friendGo, "Score");
			friend.imgRank = Scenes.UiAdd<Image>(friendGo, "Rank");
			friend.imgFriend = Scenes.UiAdd<Image>(friendGo, "Picture");
			friend.spriteSilver = Resources.Load<Sprite>("Icons/rankSilver");
			UserRanking ranked = new UserRanking { NamePlayer = "Ana", Result = 1234.7f, Image = Connection.swipe2Url + "avatar/ana.png" };
			friend.Fill(ranked, MatchResult.TypeResult.Silver);
			Assert.Equal("Ana", friend.textName.text);
			Assert.Equal(LocaleManager.formatNumber(1234), friend.textScoreNumber.text);
			Assert.False(friend.imgRank.gameObject.activeSelf);
			Assert.Same(friend.spriteSilver, friend.imgRank.sprite);
			World.RunUntil(() => friend.imgFriend.sprite != null);
			log.AssertNoErrors();
		}
	}

	// ---- tutorial ----

	[Fact]
	public void TheTutorialLeadsANewPlayerFromTheMapThroughHisFirstMissions()
	{
		using (MatchLog log = new MatchLog())
		{
			// While the menu's body is in its entry state "PreIntro", the screens leave their
			// tutorials alone.
			UIHome home = MainMenu(false);
			Assert.False(God.instance.tutorial.isMultiplayer);
			Tutorial tutorial = God.instance.tutorial;
			Assert.Equal(Tutorial.ETutorialState.T_START_MENU, tutorial.status);
			TutorialMainCamera camera = UnityEngine.Object.FindObjectOfType<TutorialMainCamera>();
			Assert.True(camera.canShoot);
			Assert.False(camera.canSwipe || camera.canSwipeLeft || camera.canSwipeRight);

			// Play, to the map: the glory screen comes in, and its animation event refreshes it.
			home.uiArcade.tutorial.buttonPlay.onClick.Invoke();
			Host.Frame(6);
			Assert.Equal(new[] { "Glory" }, World.Shown(home));

			// The coach speaks twice; then a hand points at the first level, the arrows locked.
			Assert.Equal(1, tutorial.step);
			Assert.Equal(LocaleManager.getLiteral("tutorial_1", "nombre", string.Empty), CoachSpeaks());
			Assert.Equal(1, tutorial.step);
			string name = God.usuari.userTeam.players[0].avatar.name;
			Assert.Equal(LocaleManager.getLiteral("1_1_inicio", "nombre", name), CoachSpeaks());
			Assert.Equal(2, tutorial.step);
			Assert.NotNull(home.uiGlory.transform.Find("Mano(Clone)"));
			Assert.False(home.uiGlory.tutorial.buttonArrowLeft.interactable || home.uiGlory.tutorial.buttonArrowRight.interactable);

			// The level: the player select, where the coach speaks, the gear is locked and a hand
			// points at Play.
			TapTheOpenLevel();
			Assert.Same(God.arcadeData[0].Matches[0], home.uiPlayerSelect.match);
			Assert.Equal(3, tutorial.step);
			Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
			Assert.Equal(LocaleManager.getLiteral("tutorial_2", "nombre", string.Empty), CoachSpeaks());
			Assert.Equal(4, tutorial.step);
			TutorialPlayerSelectBody selectTutorial = home.uiPlayerSelect.tutorialPlayerSelect;
			Assert.False(selectTutorial.itemA1.interactable || selectTutorial.itemB1.interactable || selectTutorial.itemC3.interactable);
			Assert.NotNull(selectTutorial.rectPlay.Find("Mano(Clone)"));

			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");
			Assert.Equal(5, tutorial.step);
			Assert.Equal(Tutorial.ETutorialState.T_START_MENU, tutorial.status);
			Assert.Same(God.arcadeData[0].Matches[0], God.matchToPlay);

			// Mission 1 won: back on the map in the next stage, saved, where the coach says its
			// line and mission 2 opens with the tutorial still on.
			home = WinTutorialMission("game_singleplayer");
			Assert.Equal(Tutorial.ETutorialState.T_FASE2_ARCADE, God.gameStates.loadUser().tutorialState);
			Assert.Equal(LocaleManager.getLiteral("tutorial_3", "nombre", string.Empty), CoachSpeaks());
			TapTheOpenLevel();
			Assert.Same(God.arcadeData[0].Matches[1], home.uiPlayerSelect.match);
			Assert.Equal(Tutorial.ETutorialState.T_FASE2_ARCADE, tutorial.status);

			// Missions 2 and 3 won lead on to the item stage.
			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");
			home = WinTutorialMission("game_singleplayer");
			Assert.Equal(Tutorial.ETutorialState.T_FASE3, tutorial.status);
			TapTheOpenLevel();
			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");
			home = WinTutorialMission("game_3p");
			Assert.Equal(Tutorial.ETutorialState.T_FASE4_ITEM, God.gameStates.loadUser().tutorialState);

			// The item: from the map back to the career screen, to the team, where only the user's
			// own player shows, with the hand; his edit opens on the ball given, put on.
			Assert.Equal(LocaleManager.getLiteral("tutorial_6", "nombre", string.Empty), CoachSpeaks());
			MatchPlay.Press(home.uiGlory.gameObject, "ButtonBack");
			Host.Frame(2);
			Assert.Equal(new[] { "Arcade" }, World.Shown(home));
			home.uiArcade.tutorial.buttonTeam.onClick.Invoke();
			GameObject[] slots = home.uiTeamManager.playerUIButton;
			Assert.Equal(new[] { true, false, false, false, false }, slots.Select(s => s.activeSelf));
			Assert.NotNull(slots[0].transform.Find("Mano(Clone)"));
			MatchPlay.Press(slots[0], "ButtonPlayerEdit");
			Assert.Equal(LocaleManager.getLiteral("tutorial_7", "nombre", string.Empty), CoachSpeaks());
			TutorialPlayerEdit editTutorial = home.uiPlayerEdit.tutorial;
			editTutorial.buttons[(int)UIPlayerEdit.PlayerEditableItem.Ball].onClick.Invoke();
			for (int i = 0; i < 10 && tutorial.step == 7; i++)
				editTutorial.buttonArrowRight.onClick.Invoke();
			MatchPlay.Press(home.uiPlayerEdit.gameObject, "ButtonEquip");
			Assert.Equal(184, God.usuari.userTeam.players[0].avatar.ball);
			MatchPlay.Press(home.uiPlayerEdit.gameObject, "ButtonBack");
			home.uiTeamManager.tutorial.buttonBack.onClick.Invoke();
			Assert.Equal(Tutorial.ETutorialState.T_FASE5, God.gameStates.loadUser().tutorialState);

			// Mission 4 won leads on to the boss, who speaks on the player select.
			home.uiArcade.tutorial.buttonPlay.onClick.Invoke();
			home = PlayTutorialMission(home, "tutorial_8");
			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");
			home = WinTutorialMission("game_singleplayer_vs");
			Assert.Equal(Tutorial.ETutorialState.T_FASE6_BOSS, tutorial.status);
			home = PlayTutorialMission(home, "tutorial_9");
			Assert.Equal(LocaleManager.getLiteral("1_5_inicio", "nombre", string.Empty), CoachSpeaks());
			MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");

			// The boss match waits, frozen, for the coach's line; then both players play, and the
			// win leads on to the new member, saved.
			MatchPlay.Until(() => Application.loadedLevelName == "game_oneonone", 30);
			MatchPlay.Until(() => tutorial.step == 6, 300);
			Assert.True(tutorial.freeze);
			Assert.Equal(LocaleManager.getLiteral("tutorial_boss_match", "nombre", string.Empty), CoachSpeaks());
			Assert.Equal(48, tutorial.step);
			Assert.False(tutorial.freeze);
			MatchPlay.Press(WinBossMatch(Game.Instance).gameObject, "ButtonContinue");
			MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 60);
			Assert.Equal(Tutorial.ETutorialState.T_FASE7_NEW_MEMBER, God.gameStates.loadUser().tutorialState);
			Assert.Equal(2, God.gameStates.loadUser().userTeam.teamLevel);

			// The new member: on the map the coach speaks, a second apart, then a hand points at
			// Back; on the team only the slot the boss opened shows, with the hand under its Block.
			home = World.MenuIntro();
			Host.Frame(6);
			Assert.Equal(new[] { "Glory" }, World.Shown(home));
			Host.Frame(35);
			Assert.Equal(LocaleManager.getLiteral("1_5_final_win", "nombre", string.Empty), CoachSpeaks());
			Host.Frame(35);
			Assert.Equal(LocaleManager.getLiteral("tutorial_11", "nombre", string.Empty), CoachSpeaks());
			MatchPlay.Press(home.uiGlory.gameObject, "ButtonBack");
			Host.Frame(2);
			MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
			Host.Frame(8);
			slots = home.uiTeamManager.playerUIButton;
			Assert.Equal(new[] { false, true, false, false, false }, slots.Select(s => s.activeSelf));
			Assert.NotNull(slots[1].transform.Find("Block/Mano(Clone)"));

			// The draft in the team's place; the bronze player bought (what the missions paid varies
			// from run to run, so his price is given) brings the team back: the coach's last line
			// ends the tutorial, and the new member's slot is his, with his edit and delete.
			God.store.awardCurrency(false, StoreValues.PURCHASE_PLAYER[0].val);
			MatchPlay.Press(slots[1], "Block");
			UIPlayerDraft draft = home.animBody.GetComponentInChildren<UIPlayerDraft>();
			Host.Frame(8);
			MatchPlay.Press(draft.gameObject, "ButtonBuyBronze");
			Assert.Equal(8, tutorial.step);
			Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
			Host.Frame(8);
			Assert.Equal(LocaleManager.getLiteral("tutorial_13", "nombre", string.Empty), CoachSpeaks());
			Assert.Equal(Tutorial.ETutorialState.T_FINISHED, God.gameStates.loadUser().tutorialState);
			Assert.Equal(new[] { false, true, true, false }, World.SlotShows(slots[1]));
			MatchPlay.Press(slots[1], "ButtonPlayerEdit");
			Assert.Equal(new[] { "PlayerEdit" }, World.Shown(home));
			Assert.Equal(God.usuari.userTeam.players[1].name, home.uiPlayerEdit.inputName.text);
			log.AssertNoErrors();
		}
	}

	// The career match the player select has loaded, won with every ball in, and back to the map.
	static UIHome WinTutorialMission(string scene)
	{
		MatchPlay.Until(() => Application.loadedLevelName == scene, 30);
		Host.Frame(1);
		MatchPlay.Press(PlayToTheEnd(Game.Instance, 99).gameObject, "ButtonContinue");
		MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 60);
		UIHome home = World.MenuIntro();
		Host.Frame(6);
		return home;
	}

	// The map coming in (from the career screen's Play, or back from a match), where the coach
	// speaks, and on the level the hand points at to its player select.
	static UIHome PlayTutorialMission(UIHome home, string coach)
	{
		Host.Frame(6);
		Assert.Equal(new[] { "Glory" }, World.Shown(home));
		Assert.Equal(LocaleManager.getLiteral(coach, "nombre", string.Empty), CoachSpeaks());
		TapTheOpenLevel();
		return home;
	}

	// The level the map's hand points at, tapped.
	static void TapTheOpenLevel()
	{
		MatchPlay.Press(Assert.Single(CareerMenuTests.Nodes("Enabled")).gameObject, "Enabled");
	}

	// The 1v1 played to its end panel: every shot of the user's goes in, every one of the
	// computer's misses. The replay of each basket stops the clock for a while.
	internal static UIMissionComplete WinBossMatch(Game game)
	{
		PlayerStateController user = game.Team1[0];
		PlayerStateController boss = game.Team2[0];
		GameObject panel = game.uiGame.missionComplete.gameObject;
		for (int frame = 0; frame < 300 * 30 && !panel.activeSelf; frame++)
		{
			if (user.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING && user.CurrentBall != null && game.timeLeft > 2f)
			{
				// The controls answer a moment after the dribble starts.
				Host.Frame(20);
				Ball b = MatchPlay.Shoot(user, waiting: EPlayerState.PS_TEAM_IDLE_BOUNCING);
				Host.Frame(15);
				MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
			}
			else if (boss.currentStateEnum == EPlayerState.PS_SHOOTING && boss.CurrentBall != null)
			{
				Ball b = boss.CurrentBall;
				boss.OnAnimationEventRelaseBall();
				Host.Frame(15);
				MatchPlay.Hit(b, "floor");
			}
			else
				Host.Frame(1);
		}
		Assert.True(panel.activeSelf);
		return game.uiGame.missionComplete;
	}

	[Fact]
	public void TheCoachsSkipEndsTheTutorialOnTheCareerScreen()
	{
		using (MatchLog log = new MatchLog())
		{
			UIHome home = MainMenu(false);
			home.uiArcade.tutorial.buttonPlay.onClick.Invoke();
			Host.Frame(6);
			UIBoss boss = UIGenericPopup.Instance.boss;
			Host.Frame(4);
			Assert.True(boss.skipButton.gameObject.activeSelf);

			boss.skipButton.onClick.Invoke();
			Assert.Equal(Tutorial.ETutorialState.T_FINISHED, God.instance.tutorial.status);
			Assert.Equal(1, PlayerPrefs.GetInt("first_player_created", 0));
			Assert.Equal(EHomeSrcreen.HS_ARCADE, home.currentStateEnum);
			Assert.False(boss.skipButton.gameObject.activeSelf);
			log.AssertNoErrors();
		}
	}

	// ---- device integration ----

	[Fact]
	public void TheDeviceIsToldOfRefilledLivesAndTheEventsEndAndTheRatingOpensTheMarket()
	{
		using (MatchLog matchLog = new MatchLog())
		{
			UIHome home = MainMenu();
			UIGenericPopup popup = UIGenericPopup.Instance;
			new GameObject("mobileIntegration").AddComponent<mobileIntegration>();

			// Six lives spent of ten: the device is told when all are back, a minute after.
			God.usuari.Lifes = God.maxLifes;
			List<string> log = Log(() => God.usuari.SpendLife(6));
			Assert.Contains("GG: Notifications schedule 1 in " + (6 * God.timePerLife + 60) + " s", log);
			God.usuari.Lifes = God.maxLifes;
			log = Log(() => God.usuari.SpendLife(2));
			Assert.DoesNotContain(log, l => l.StartsWith("GG: Notifications schedule"));

			// The career screen shows the time left of the event and tells the device when it ends,
			// once a second.
			World.RunUntil(() => God.eventsData != null && ServerData.isCloudConnected());
			log = Log(() => Host.Frame(31));
			TimeSpan left = GameStates.formatTime(God.eventsData.EndDate) - God.getNow();
			string notice = log.First(l => l.StartsWith("GG: Notifications schedule 2 in "));
			int seconds = int.Parse(notice.Split(' ')[5]);
			Assert.InRange(seconds, (int)left.TotalSeconds - 11 * 60, (int)left.TotalSeconds);
			Assert.Matches(@"^\d+d \d\dh \d\dm \d\ds$", home.uiArcade.textEventsTime.text);

			// Rating the game opens its market page.
			popup.ShowPopupRateApp();
			log = Log(() => MatchPlay.Press(popup.popupRateApp, "ButtonRate"));
			Assert.Contains("OpenURL: " + mobileIntegration.MARKET_URL, log);
			matchLog.AssertNoErrors();
		}
	}
}
