using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu screens and the career map.
public class CareerMenuTests
{
	// The career map of the main menu that start/MenuScenes.cs builds.
	static MainArcadeController Arcade()
	{
		return Object.FindObjectOfType<MainArcadeController>();
	}

	// Back to the map, as the end of a match asks it: the menu camera crosses over to the arcade.
	static void GoToArcade(bool completedMission = false)
	{
		World.ClearMenuRoutes();
		MainArcadeController.completedMission = completedMission;
		MainArcadeController.goToArcade = true;
		Host.Frame(6);
	}

	// The level nodes of the worlds laid out that show the state given.
	internal static List<LevelArcadeController> Nodes(string state)
	{
		return Object.FindObjectsOfType<LevelArcadeController>()
			.Where(n => n.gameObject.activeInHierarchy && n.transform.FindChild(state).gameObject.activeSelf).ToList();
	}

	static void CloseBoss()
	{
		UIGenericPopup.Instance.boss.animBG.GetComponent<BossBGAnimEvents>().OnBGHid();
	}

	static string SceneFor(Match m)
	{
		switch (m.MatchData.matchType)
		{
		case MatchData.MatchType.OneonOne: return "game_oneonone";
		case MatchData.MatchType.ThreePoints: return "game_3p";
		case MatchData.MatchType.ShootContestVS: return "game_singleplayer_vs";
		default: return "game_singleplayer";
		}
	}

	// ---- career ----

	[Fact]
	public void CareerLevelOpensPlayerSelectAndPlayLoadsTheMatchScene()
	{
		World.Boot();
		God.instance.tutorial.SkipAll();
		MainArcadeController.iCurrentPlayer = -1;
		UIHome home = MenuTests.OpenMainMenu();
		MainArcadeController arcade = Arcade();
		// The first mission was won with gold, as the saved results say.
		Match first = God.arcadeData[0].Matches[0];
		Match second = God.arcadeData[0].Matches[1];
		MatchResult gold = new MatchResult();
		gold.result = MatchResult.TypeResult.Gold;
		God.usuari.CampaignResults[first.NumeroMissio] = gold;
		MainMenuController.actualitzaCampanya();
		GoToArcade(true);

		// The player's world is laid out: the won level shows its medal, the next one is open and
		// the marker has walked on to it.
		Assert.Equal("1", home.uiGlory.textWorld.text);
		Assert.Equal("1/5", home.uiGlory.textMedals.text);
		Assert.Single(Nodes("Gold"));
		LevelArcadeController open = Assert.Single(Nodes("Enabled"));
		Assert.True(arcade.player.gameObject.activeSelf);
		Assert.Equal(open.transform.position, arcade.player.transform.position);
		Assert.False(MainArcadeController.completedMission);

		// Clicking the open level opens the player select for its match.
		Assert.Equal(new[] { "Glory" }, World.Shown(home));
		MatchPlay.Press(open.gameObject, "Enabled");
		UIPlayerSelect select = home.uiPlayerSelect;
		Assert.Same(second, select.match);
		Assert.Equal(LocaleManager.getLiteral(second.Name), select.textMissionName.text);
		Assert.Equal(God.usuari.userTeam.players[0].name, select.textPlayerName.text);

		// Play spends the lives of the court and loads the match scene of its type through the
		// loading screen.
		second.MatchData.Playground = 3;
		select.UpdateData();
		Assert.Equal("2", select.textLifes.text);
		string gameScene = SceneFor(second);
		string loaded = null;
		System.Action previous;
		Host.Scenes.TryGetValue(gameScene, out previous);
		Host.Scenes["LoadingScreen"] = Scenes.LoadingScreen;
		Host.Scenes[gameScene] = () => { loaded = Application.loadedLevelName; };
		try
		{
			MatchPlay.Press(select.gameObject, "ButtonPlay");
			Assert.Equal(8, God.usuari.Lifes);
			Assert.Same(second, God.matchToPlay);
			Assert.Same(God.usuari.userTeam.players[0], second.MatchData.ControllerPlayer);
			Assert.Equal(0, PlayerPrefs.GetInt("LAST_PLAYER", -1));
			Host.Frame(1);
			Assert.Equal("LoadingScreen", Application.loadedLevelName);
			for (int i = 0; i < 10 && loaded == null; i++)
				Host.Frame(1);
			Assert.Equal(gameScene, loaded);
		}
		finally
		{
			if (previous != null)
				Host.Scenes[gameScene] = previous;
			else
				Host.Scenes.Remove(gameScene);
		}
	}

	[Fact]
	public void CareerSwipesStopAtTheLastWorld()
	{
		World.Boot();
		God.instance.tutorial.SkipAll();
		// A saved player index past the team: the last slot is empty, so the first player is used.
		MainArcadeController.iCurrentPlayer = -1;
		PlayerPrefs.SetInt("LAST_PLAYER", 5);
		UIHome home = MenuTests.OpenMainMenu();
		MainArcadeController arcade = Arcade();
		God.arcadeData = God.arcadeData.GetRange(0, 2);
		GoToArcade();
		Assert.Equal(0, MainArcadeController.iCurrentPlayer);
		Assert.Equal("1", home.uiGlory.textWorld.text);

		// A swipe to the left shows the next world.
		Host.SetMouse(new Vector3(400, 300, 0), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(100, 300, 0), false, false, true);
		Host.Frame(12);
		Assert.Equal("2", home.uiGlory.textWorld.text);
		Assert.False(arcade.player.gameObject.activeSelf);

		// The second world is the last: no further.
		arcade.LeftSwipe();
		Host.Frame(12);
		Assert.Equal("2", home.uiGlory.textWorld.text);

		arcade.RightSwipe();
		Host.Frame(12);
		Assert.Equal("1", home.uiGlory.textWorld.text);
		Assert.True(arcade.player.gameObject.activeSelf);
		arcade.RightSwipe();
		Host.Frame(12);
		Assert.Equal("1", home.uiGlory.textWorld.text);
	}

	[Fact]
	public void PlayerSelectChoosesPlayerItemsAndPrices()
	{
		World.Boot();
		God.instance.tutorial.SkipAll();
		God.usuari.userTeam.players[2] = new Player().createSilverPlayer();
		UIHome home = MenuTests.OpenMainMenu();
		UIPlayerSelect select = home.uiPlayerSelect;
		MainArcadeController.iCurrentPlayer = 0;
		UIPlayerSelect.gameType = MatchData.EGameType.Arcade;
		Match match = God.arcadeData[0].Matches[0];
		match.MatchData.Playground = 3;
		select.match = match;
		select.UpdateData();
		Assert.False(select.boxEntryPrice.activeSelf);

		// The next player passes over the empty slot; the choice is kept.
		MatchPlay.Press(select.gameObject, "ButtonNextPlayer");
		Assert.Equal(God.usuari.userTeam.players[2].name, select.textPlayerName.text);
		Assert.Equal(2, MainArcadeController.iCurrentPlayer);
		Assert.Equal(2, PlayerPrefs.GetInt("LAST_PLAYER", -1));

		// Too few lives: the lives popup opens and nothing is spent or loaded.
		God.usuari.Lifes = 1;
		MatchPlay.Press(select.gameObject, "ButtonPlay");
		Assert.True(UIGenericPopup.Instance.popupLifes.gameObject.activeSelf);
		Assert.Equal(1, God.usuari.Lifes);
		Assert.Null(God.matchToPlay);
		UIGenericPopup.Instance.Hide();

		// An item picked goes into the match and is used up; one not held cannot be picked.
		God.usuari.Lifes = 10;
		God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_2X].Quantity = 0;
		God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_PRECISION].Quantity = 2;
		select.UpdateData();
		Assert.False(select.toggleItems[(int)ItemConsumable.EItemConsumable.IC_2X].interactable);
		select.toggleItems[(int)ItemConsumable.EItemConsumable.IC_PRECISION].isOn = true;
		MatchPlay.Press(select.gameObject, "ButtonPlay");
		Assert.Equal(8, God.usuari.Lifes);
		Assert.Equal(1, God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_PRECISION].Quantity);
		Assert.Equal(new[] { ItemConsumable.EItemConsumable.IC_PRECISION }, God.matchToPlay.MatchData.Items);
		Assert.Same(God.usuari.userTeam.players[2], God.matchToPlay.MatchData.ControllerPlayer);

		// A match for glory costs the entry price of the player's rank (silver) and one life; the
		// career match it is played on stays as it was.
		God.store.awardCurrency(false, 300);
		UIPlayerSelect.gameType = MatchData.EGameType.Multiplayer;
		UIPlayerSelect.forFun = false;
		UIPlayerSelect.multiEntryFriend = null;
		UIPlayerSelect.multiplayerFunFriend = null;
		select.UpdateData();
		Assert.True(select.boxEntryPrice.activeSelf);
		Assert.Equal("250", select.textEntryPrice.text);
		MatchPlay.Press(select.gameObject, "ButtonPlay");
		Assert.Equal(50, God.usuari.SoftCurrency);
		Assert.Equal(7, God.usuari.Lifes);
		MatchMulti multi = Assert.IsType<MatchMulti>(God.matchToPlay);
		Assert.Equal(MatchData.EGameType.Multiplayer, multi.MatchData.GameType);
		Assert.Equal(MultiplayerEntry.rand_new, multi.Entry.tipo);
		Assert.Equal(MatchData.EGameType.Arcade, God.arcadeData[0].Matches[0].MatchData.GameType);

		// Short of the entry price: the conversion popup, and no match.
		God.matchToPlay = null;
		select.UpdateData();
		MatchPlay.Press(select.gameObject, "ButtonPlay");
		Assert.True(UIGenericPopup.Instance.popupConversion.gameObject.activeSelf);
		Assert.Null(God.matchToPlay);
		Assert.Equal(7, God.usuari.Lifes);
	}

	// ---- player edit ----

	// The career screen's Team, then the edit of the user's own player.
	static void OpenTheEditOfTheUsersPlayer(UIHome home)
	{
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		Host.Frame(8);
		MatchPlay.Press(home.uiTeamManager.myTeam, "Slot1/ButtonPlayerEdit");
		Assert.Equal(new[] { "PlayerEdit" }, World.Shown(home));
	}

	[Fact]
	public void PlayerEditBuysAndEquipsAnItem()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();
		UIPlayerEdit edit = home.uiPlayerEdit;
		Player player = God.usuari.userTeam.players[0];
		player.level = 5;
		God.store.awardCurrency(false, 500);

		OpenTheEditOfTheUsersPlayer(home);
		// The edit shows the player's experience bar, with its paid rank-up.
		Assert.Equal("5", edit.xp.levelCurrent.text);
		MatchPlay.Press(edit.xp.gameObject, "ButtonRankUp");
		Assert.True(UIGenericPopup.Instance.popupRankShow.gameObject.activeSelf);
		UIGenericPopup.Instance.Hide();
		MatchPlay.Press(edit.gameObject, "Tab" + (int)UIPlayerEdit.PlayerEditableItem.Shoes);
		Assert.True(edit.equipped.activeSelf);
		// The next shoes need level 3 and cost 300 soft coins.
		MatchPlay.Press(edit.gameObject, "ArrowRight");
		Assert.True(edit.buttonBuy.activeSelf);
		Assert.Equal("300", edit.textPrice.text);

		MatchPlay.Press(edit.gameObject, "ButtonBuy");
		Assert.Equal(200, God.usuari.SoftCurrency);
		Assert.Equal(161, player.avatar.shoes);
		Assert.True(edit.equipped.activeSelf);
		Assert.False(edit.buttonBuy.activeSelf);
		// Saved, and the avatar's textures baked again with the new shoes.
		Assert.Equal(161, God.gameStates.loadUser().userTeam.players[0].avatar.shoes);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, player.avatar.getCacheNameSkin())));
	}

	[Fact]
	public void PlayerEditPricesAndShortfalls()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();
		UIPlayerEdit edit = home.uiPlayerEdit;
		Player player = God.usuari.userTeam.players[0];
		player.level = 5;
		int shoes = player.avatar.shoes;
		God.store.awardCurrency(false, 100);

		OpenTheEditOfTheUsersPlayer(home);
		MatchPlay.Press(edit.gameObject, "Tab" + (int)UIPlayerEdit.PlayerEditableItem.Shoes);
		MatchPlay.Press(edit.gameObject, "ArrowRight");
		// Short of soft coins: the conversion popup.
		MatchPlay.Press(edit.gameObject, "ButtonBuy");
		Assert.True(UIGenericPopup.Instance.popupConversion.gameObject.activeSelf);
		Assert.Equal(shoes, player.avatar.shoes);
		UIGenericPopup.Instance.Hide();

		// Below the level it needs (6), an item is unlocked for its hard price; short of it, the shop.
		MatchPlay.Press(edit.gameObject, "ArrowRight");
		Assert.True(edit.buttonUnlock.activeSelf);
		Assert.False(edit.buttonBuy.activeSelf);
		Assert.Equal("2", edit.textPrice.text);
		MatchPlay.Press(edit.gameObject, "ButtonUnlock");
		Assert.True(UIGenericPopup.Instance.shop.gameObject.activeSelf);
		Assert.Equal(shoes, player.avatar.shoes);
		Assert.Equal(100, God.usuari.SoftCurrency);

		// A face change costs the price of the player's rank.
		MatchPlay.Press(edit.gameObject, "Tab" + (int)UIPlayerEdit.PlayerEditableItem.Hair);
		MatchPlay.Press(edit.gameObject, "ArrowRight");
		Assert.True(edit.buttonBuy.activeSelf);
		Assert.Equal("" + StoreValues.CUSTOMIZE_HAIR[0].val, edit.textPrice.text);
	}

	[Fact]
	public void PlayerEditTutorialStageFourAdvancesToTheBack()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();
		UIPlayerEdit edit = home.uiPlayerEdit;
		Tutorial tutorial = God.instance.tutorial;
		tutorial.status = Tutorial.ETutorialState.T_FASE4_ITEM;
		tutorial.step = 4;

		OpenTheEditOfTheUsersPlayer(home);
		// The ball to equip is given, and the coach speaks.
		Assert.Equal(5, tutorial.step);
		Assert.True(God.usuari.hasRewardedItem(184));
		CloseBoss();
		Assert.Equal(6, tutorial.step);
		// The footer's lock: no equipping until the ball is found.
		Button equip = edit.buttonEquip.GetComponent<Button>();
		Assert.False(equip.interactable);

		MatchPlay.Press(edit.gameObject, "Tab" + (int)UIPlayerEdit.PlayerEditableItem.Ball);
		Assert.Equal(7, tutorial.step);
		for (int i = 0; i < 10 && tutorial.step == 7; i++)
			MatchPlay.Press(edit.gameObject, "ArrowRight");
		Assert.Equal(8, tutorial.step);
		Assert.True(edit.buttonEquip.activeSelf && equip.interactable);

		MatchPlay.Press(edit.gameObject, "ButtonEquip");
		Assert.Equal(9, tutorial.step);
		Assert.Equal(184, God.usuari.userTeam.players[0].avatar.ball);
		Assert.False(God.usuari.hasRewardedItem(184));
		Assert.Equal(0, God.usuari.SoftCurrency + God.usuari.HardCurrency);
	}

	// ---- power change and legendary draft ----

	[Fact]
	public void PowerChangeAndLegendaryDraftSpendTheirPrices()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();
		Player player = God.usuari.userTeam.players[0];
		EPowerType before = player.activePowers[0].powerType;
		God.store.awardCurrency(true, StoreValues.SHUFFLE_POWERUP[0].val + StoreValues.PURCHASE_LEGENDARY.val);

		UIPlayerSelect select = home.uiPlayerSelect;
		MainArcadeController.iCurrentPlayer = 0;
		UIPlayerSelect.gameType = MatchData.EGameType.Arcade;
		select.match = God.arcadeData[0].Matches[0];
		select.UpdateData();
		MatchPlay.Press(select.gameObject, "ButtonPowerChange");
		Assert.Equal(StoreValues.PURCHASE_LEGENDARY.val, God.usuari.HardCurrency);
		PowerUp power = player.activePowers[0];
		Assert.NotEqual(before, power.powerType);
		Assert.Equal(God.usuari.powerupLevels[(int)power.powerType], power.level);
		Assert.Equal(power.powerType, God.gameStates.loadUser().userTeam.players[0].activePowers[0].powerType);

		home.uiLegendaryDraft.OnButtonBuy();
		Assert.Equal(0, God.usuari.HardCurrency);
		Player legend = God.usuari.userTeam.players[1];
		Assert.Equal(Player.playerRank.Legend, legend.rank);
		Assert.Contains(legend.avatar.model, LegendaryPlayerData.models);
		Assert.Equal(Player.playerRank.Legend, God.gameStates.loadUser().userTeam.players[1].rank);
	}

	[Fact]
	public void TheLegendaryDraftRefusesAFullTeam()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();

		// A full team: the user is told, and nothing is charged.
		for (int i = 1; i < 5; i++)
			God.usuari.userTeam.players[i] = new Player().createBronzePlayer();
		God.store.awardCurrency(true, StoreValues.PURCHASE_LEGENDARY.val);
		home.uiLegendaryDraft.OnButtonBuy();
		Assert.True(UIGenericPopup.Instance.popupGeneric.gameObject.activeSelf);
		Assert.Equal(StoreValues.PURCHASE_LEGENDARY.val, God.usuari.HardCurrency);
		Assert.DoesNotContain(God.usuari.userTeam.players, p => p.rank == Player.playerRank.Legend);
	}

	// ---- home navigation ----

	[Fact]
	public void HomeNavigationRefreshesTheScreenAndBackClosesThePopupFirst()
	{
		World.Boot();
		UIHome home = MenuTests.OpenMainMenu();
		Player player = God.usuari.userTeam.players[0];
		God.usuari.CampaignResults[0] = new MatchResult { result = MatchResult.TypeResult.Silver };
		MainArcadeController.iCurrentPlayer = 0;

		home.SetCurrentScreen(EHomeSrcreen.HS_PLAYER_POWER_UPS);
		Assert.Equal(EHomeSrcreen.HS_PLAYER_POWER_UPS, home.currentStateEnum);
		Assert.Equal(LocaleManager.getLiteral(player.activePowers[0].powerType.ToString()), home.uiPlayerPowerups.textPowers[0].text);
		Assert.Equal("" + player.activePowers[0].level, home.uiPlayerPowerups.textLevels[0].text);

		home.SetCurrentScreen(EHomeSrcreen.HS_LEADERBOARD);
		Assert.Equal(EHomeSrcreen.HS_PLAYER_POWER_UPS, home.previousStateEnum);
		Assert.Equal("1", home.uiLeaderboard.textSilver.text);
		Assert.Equal("0", home.uiLeaderboard.textGold.text);

		// The back key closes an open popup and does nothing else; a second later it presses the
		// Back of the screen on view: the team goes back to the career screen.
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		UIGenericPopup.Instance.ShowGeneric("title", "text", true, null);
		Host.SetKeyDown(KeyCode.Escape);
		Host.Frame(1);
		Assert.False(UIGenericPopup.Instance.IsVisible());
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
		PressBack();
		Assert.Equal(EHomeSrcreen.HS_ARCADE, home.currentStateEnum);
		Assert.Equal(new[] { "Arcade" }, World.Shown(home));

		// The player edit goes back to the team, shown again with its slots set.
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		Host.Frame(8);
		GameObject[] slots = home.uiTeamManager.playerUIButton;
		MatchPlay.Press(slots[0], "ButtonPlayerEdit");
		Assert.Equal(new[] { "PlayerEdit" }, World.Shown(home));
		PressBack();
		Assert.Equal(EHomeSrcreen.HS_TEAMMANAGER, home.currentStateEnum);
		Host.Frame(8);
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
		Assert.True(home.uiTeamManager.myTeam.activeSelf);
		Assert.Equal(new[] { false, false, false, true }, World.SlotShows(slots[1]));

		// Play shows the map, where a locked level has nothing to tap and the open one shows the
		// player select. Its Back goes back to the map, and the map's to the career screen, while
		// the menu's camera crosses back.
		PressBack();
		God.instance.tutorial.SkipAll();
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonPlay");
		Host.Frame(5);
		Assert.Equal(new[] { "Glory" }, World.Shown(home));
		Assert.Equal(EHomeSrcreen.HS_GLORY, home.currentStateEnum);
		List<LevelArcadeController> locked = Nodes("Disabled");
		Assert.NotEmpty(locked);
		Assert.All(locked, n => Assert.Null(n.GetComponentInChildren<Button>()));
		MatchPlay.Press(Assert.Single(Nodes("Enabled")).gameObject, "Enabled");
		Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
		PressBack();
		Assert.Equal(EHomeSrcreen.HS_GLORY, home.currentStateEnum);
		Assert.Equal(new[] { "Glory" }, World.Shown(home));
		PressBack();
		Assert.Equal(EHomeSrcreen.HS_ARCADE, home.currentStateEnum);
		Assert.Equal(new[] { "Arcade" }, World.Shown(home));
		Host.Frame(1);
		Assert.True(Object.FindObjectOfType<CameraMainController>().animator.GetCurrentAnimatorStateInfo(0).IsName("cam_main_arcade_transition_reverse"));
	}

	[Fact]
	public void EachScreenOfTheCareerScreenIsShownAloneAndGoesBackByItsBackOrTheBackKey()
	{
		World.Boot();
		God.instance.tutorial.SkipAll();
		UIHome home = MenuTests.OpenMainMenu();
		GameObject footer = home.uiMissions.footer.gameObject;
		// The key that goes back to the career screen does not also leave the game from there.
		List<string> said = new List<string>();
		Application.LogCallback listen = (text, stack, type) => said.Add(text);
		Application.logMessageReceived += listen;
		Assert.Equal(new[] { "Arcade" }, World.Shown(home));
		Assert.False(footer.activeSelf);
		// The career screen's buttons; the events, multiplayer and friends screens have none shown.
		var screens = new (string button, string screen, EHomeSrcreen name)[] {
			("ButtonMissions", "DailyMissions", EHomeSrcreen.HS_DAILYMISSIONS), ("ButtonAchievements", "Achievements", EHomeSrcreen.HS_ACHIEVEMENTS),
			("ButtonOptions", "Options", EHomeSrcreen.HS_OPTIONS), ("ButtonShop", "Shop", EHomeSrcreen.HS_SHOP),
			("ButtonMailbox", "Mailbox", EHomeSrcreen.HS_MAILBOX), (null, "Events", EHomeSrcreen.HS_GLOBAL_EVENTS),
			(null, "Multiplayer", EHomeSrcreen.HS_MULTIPLAYER), (null, "Social", EHomeSrcreen.HS_SOCIAL) };
		foreach (var s in screens)
			foreach (bool key in new[] { false, true })
			{
				BaseUI screen = home.animBody.transform.Find(s.screen).GetComponent<BaseUI>();
				if (s.button != null)
					MatchPlay.Press(home.uiArcade.gameObject, s.button);
				else
					World.ShowScreen(home, screen);
				Assert.Equal(s.name, home.currentStateEnum);
				Assert.Equal(new[] { s.screen }, World.Shown(home));
				Assert.Equal(s.name == EHomeSrcreen.HS_DAILYMISSIONS, footer.activeSelf);
				if (key)
					PressBack();
				else
					MatchPlay.Press(screen.gameObject, "ButtonBack");
				Assert.Equal(EHomeSrcreen.HS_ARCADE, home.currentStateEnum);
				Assert.Equal(new[] { "Arcade" }, World.Shown(home));
				Assert.False(footer.activeSelf);
			}
		Application.logMessageReceived -= listen;
		Assert.DoesNotContain("GG: exit", said);
	}

	// The back key, a second after the last press.
	static void PressBack()
	{
		Host.Frame(31);
		Host.SetKeyDown(KeyCode.Escape);
		Host.Frame(1);
	}

	// ---- friend picker ----

	[Fact]
	public void FriendPickerGivesTheChosenFriendToTheMultiplayerScreen()
	{
		World.Boot();
		God.instance.tutorial.SkipAll();
		God.usuari.generateUniqueSaveName();
		ProfileData ana = new ProfileData();
		ana.NamePlayer = "Ana";
		ana.FacebookID = "fb-ana";
		ProfileData bob = new ProfileData();
		bob.NamePlayer = "Bob";
		bob.FacebookID = "fb-bob";
		God.userFriends = new Dictionary<string, ProfileData> { { ana.FacebookID, ana }, { bob.FacebookID, bob } };

		UIHome home = MenuTests.OpenMainMenu();
		UIMultiplayer multi = home.uiMultiplayer;
		World.ShowScreen(home, multi);
		MatchPlay.Press(multi.gameObject, "ButtonForFun");
		UIFriendsPopup picker = UIGenericPopup.Instance.popupFriends;
		Assert.True(picker.gameObject.activeSelf);
		UIMCFriendsPopupEntry[] rows = picker.content.GetComponentsInChildren<UIMCFriendsPopupEntry>();
		Assert.Equal(new[] { "Ana", "Bob" }, rows.Select(r => r.name.text));

		// One friend only: picking Bob clears Ana.
		rows[0].GetComponent<Button>().onClick.Invoke();
		rows[1].GetComponent<Button>().onClick.Invoke();
		Assert.False(rows[0].isOn());
		MatchPlay.Press(picker.gameObject, "ButtonAccept");

		Assert.False(picker.gameObject.activeSelf);
		Assert.Same(bob, UIPlayerSelect.multiplayerFunFriend);
		Assert.True(UIPlayerSelect.forFun);
		MatchMulti match = Assert.IsType<MatchMulti>(home.uiPlayerSelect.match);
		Assert.Equal(MultiplayerEntry.friendly_new, match.Entry.tipo);
		Assert.Equal("fb-bob", match.Entry.idPlayer2);
		Assert.Equal(LocaleManager.getLiteral("multiplayer_fun_des"), home.uiPlayerSelect.textMissionDes.text);
	}
}
