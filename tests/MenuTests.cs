/*
 * Drives the menu scenes through their buttons and popups, then checks the user's balances, team,
 * missions, achievements, mail and options both in memory on God.usuari and as saved through
 * God.gameStates. xUnit builds a new instance per test, so every test starts from the
 * constructor's World.Boot, and most then open the main menu with OpenMainMenu, which waits for
 * the server's init reply before loading the scene. Frames only advance through Host.Frame or
 * World.RunUntil, so anything done in an update or after a server reply is visible only after such
 * a call. Daily fetches and parses the server's daily data on its own, so tests can compare it
 * with what the menu applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The popups, the header and the menu screens, in the menu scenes as start/MenuScenes.cs builds
// them, with the game server stand-in answering.
public class MenuTests
{
	/// <summary>
	/// Runs before every test. Clearing eventsData and mensajes means later RunUntil waits on them
	/// only end on values set by this run's server replies. Billing answers unpaid unless a test
	/// turns it on, and the character creation scene is registered so OpenCreateCharacter can load
	/// it.
	/// </summary>
	public MenuTests()
	{
		World.Boot();
		God.eventsData = null;
		God.mensajes = null;
		Billing.AnswerPaid(false);
		Host.Scenes["CreateCharScene"] = () => Scenes.CreateCharScene();
	}

	// The main menu as the game opens it once the init data of the server is in.
	internal static UIHome OpenMainMenu()
	{
		// Waiting for hasToUpdateUser first makes the main menu load only after the server's init
		// reply has arrived.
		World.RunUntil(() => God.hasToUpdateUser);
		Host.Scenes["main_menu"] = () => Scenes.MainMenu();
		Application.LoadLevel("main_menu");
		// Two frames are run so the level load has completed before MenuIntro is asked for the
		// home screen.
		Host.Frame(2);
		return World.MenuIntro();
	}

	// The character creation of a first start; its continue goes on to an empty main menu.
	static UICreateCharacter OpenCreateCharacter()
	{
		// The main menu is registered with an empty builder, so continue only switches the loaded
		// level; tests read Application.loadedLevelName rather than any menu object.
		Host.Scenes["main_menu"] = () => { };
		Application.LoadLevel("CreateCharScene");
		Host.Frame(2);
		return UnityEngine.Object.FindObjectOfType<UICreateCharacter>();
	}

	/// <summary>
	/// Requests the daily data, runs frames until the callback stores a non-null reply, then parses
	/// it with loadServerUpdate.
	/// </summary>
	static ServerDataUpdates Daily()
	{
		string reply = null;
		ServerData.getDailyData((data, success) => reply = data);
		World.RunUntil(() => reply != null);
		return God.gameStates.loadServerUpdate(reply);
	}

	/// <summary>
	/// Walks every choice on the creation screen, then checks the saved first player: female, black
	/// avatar, name and number as typed, Bronze rank, and the first_player_created flag set to 1.
	/// </summary>
	[Fact]
	public void CreateCharacterSavesABronzePlayerAndOpensTheMainMenu()
	{
		UICreateCharacter ui = OpenCreateCharacter();
		// On a first start the boss popup of the coach is showing.
		Assert.True(UIGenericPopup.Instance.boss.gameObject.activeSelf);

		MatchPlay.Press(ui.gameObject, "ButtonFemale");
		// The chosen button takes the screen's selectedColor as its highlight.
		Assert.Equal(ui.selectedColor, ui.buttonFemale.color);
		ui.buttonBlack.onClick.Invoke();
		Assert.Equal(ui.selectedColor, ui.buttonBlack.colors.normalColor);
		MatchPlay.Press(ui.playerName.gameObject, "ButtonName");
		ui.playerName.text = "Nadia";
		// onEndEdit is invoked by hand because assigning InputField.text does not raise it.
		ui.playerName.onEndEdit.Invoke(ui.playerName.text);
		MatchPlay.Press(ui.playerNumber.gameObject, "ButtonNumber");
		ui.playerNumber.text = "23";
		ui.playerNumber.onEndEdit.Invoke(ui.playerNumber.text);
		MatchPlay.Press(ui.gameObject, "FooterCreateCharacter/ButtonContinue");
		// Two frames let the level switch take effect before loadedLevelName is read.
		Host.Frame(2);

		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("first_player_created", 0));
		Player saved = God.gameStates.loadUser().userTeam.players[0];
		Assert.Equal("Nadia", saved.name);
		Assert.Equal("23", saved.numero);
		Assert.Equal(Player.playerRank.Bronze, saved.rank);
		Assert.False(saved.avatar.isMale);
		Assert.True(saved.avatar.isBlack);
	}

	/// <summary>
	/// An empty name is stored as the empty string, with no default put in its place; once
	/// first_player_created is set, reopening the screen prepares nothing.
	/// </summary>
	[Fact]
	public void CreateCharacterTakesAnEmptyNameAsTypedAndRunsOnlyOnce()
	{
		UICreateCharacter ui = OpenCreateCharacter();
		ui.playerName.text = string.Empty;
		ui.playerName.onEndEdit.Invoke(ui.playerName.text);
		MatchPlay.Press(ui.gameObject, "FooterCreateCharacter/ButtonContinue");
		Host.Frame(2);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.Equal(string.Empty, God.gameStates.loadUser().userTeam.players[0].name);

		// With a first player made, the screen sets nothing up: no coach, no player.
		ui = OpenCreateCharacter();
		// The boss popup stays hidden and the name field stays empty on the second opening.
		Assert.False(UIGenericPopup.Instance.boss.gameObject.activeSelf);
		Assert.Equal(string.Empty, ui.playerName.text);
	}

	/// <summary>
	/// Arcade on playground 3 with a single life is refused by CanPlay, which opens the lives
	/// popup; its answers are then tried one by one.
	/// </summary>
	[Fact]
	public void TooFewLivesOpenTheLivesPopupWhoseAnswersRefillAddOrAsk()
	{
		UIHome home = OpenMainMenu();
		UIGenericPopup popup = UIGenericPopup.Instance;
		Match match = new Match(null, null, new MatchData());
		match.MatchData.GameType = MatchData.EGameType.Arcade;
		match.MatchData.Playground = 3;
		God.usuari.Lifes = 1;

		Assert.False(God.CanPlay(match));
		Assert.True(popup.popupLifes.gameObject.activeSelf);
		Assert.Equal(LocaleManager.getLiteral("title_no_lifes"), popup.popupLifes.textTitle.text);

		// Buy: 10 hard coins refill the lives.
		God.store.awardCurrency(true, 25);
		// 25 hard coins are awarded and the refill costs 10, leaving 15; lives go to maxLifes and
		// every popup closes.
		popup.popupLifes.OnBuy();
		Assert.Equal(God.maxLifes, God.usuari.Lifes);
		Assert.Equal(15, God.usuari.HardCurrency);
		Assert.False(popup.IsVisible());

		// Video: the ad platforms have none here, so its button is off and nothing is paid; a
		// finished video gives one life more, once, never past the cap.
		Scenes.AdVideos();
		// One frame lets the ad video scene set up before the popup reads whether a video is
		// ready.
		Host.Frame(1);
		God.usuari.Lifes = 0;
		God.CanPlay(match);
		Assert.False(popup.popupLifes.buttonVideo.interactable);
		// With no video ready, OnVideo leaves lives at 0.
		popup.popupLifes.OnVideo();
		Assert.Equal(0, God.usuari.Lifes);
		popup.popupLifes.OnClose();
		// From here the ad platform reports a finished video; the finally puts it back so no later
		// step or test sees one.
		Advertisement.AnswerFinished(true);
		try
		{
			God.CanPlay(match);
			Assert.True(popup.popupLifes.buttonVideo.interactable);
			popup.popupLifes.OnVideo();
			Assert.Equal(1, God.usuari.Lifes);
			// The header's lives text follows the new count at once.
			Assert.Equal("1", home.uiHeader.textLifes.text);
			God.usuari.Lifes = God.maxLifes;
			// At the cap, reopening the popup and watching a video still leaves lives at maxLifes.
			God.showPopupVidas();
			popup.popupLifes.OnVideo();
			Assert.Equal(God.maxLifes, God.usuari.Lifes);
		}
		finally { Advertisement.AnswerFinished(false); }

		// Wait: asks the friends through Facebook, which is not logged in here; nothing is given.
		God.usuari.Lifes = 0;
		God.CanPlay(match);
		// OnWait swaps the lives popup for the generic ask-for-lives box; confirming it gives no
		// life and the hard balance stays at 15.
		popup.popupLifes.OnWait();
		Assert.Equal(LocaleManager.getLiteral("ask_for_lifes"), popup.popupGeneric.textTitle.text);
		popup.popupGeneric.OnOk();
		Assert.False(popup.IsVisible());
		Assert.Equal(0, God.usuari.Lifes);
		Assert.Equal(15, God.usuari.HardCurrency);

		// A life comes back each 300 s while the menu runs (counted after the daily sync, which
		// restarts the count from the server's time), saved; a restart right after does not grant
		// it again.
		World.RunUntil(() => God.eventsData != null);
		// 8 is below the cap, so one regeneration gives 9, both in the header and in the saved
		// user.
		God.usuari.Lifes = 8;
		Host.Frame(30 * God.timePerLife);
		Assert.Equal("9", home.uiHeader.textLifes.text);
		Assert.Equal(9, God.gameStates.loadUser().Lifes);
		// Restart, rebuilding God and one frame repeat the start-up; lives still at 9 shows the
		// elapsed time was not credited twice.
		World.Restart();
		Scenes.BuildGod();
		Host.Frame(1);
		Assert.Equal(9, God.usuari.Lifes);
	}

	/// <summary>
	/// Starts with 100 soft and 100 hard coins. Each spendCurrency answer is appended to answers,
	/// so the list records both the order and the outcome of the calls.
	/// </summary>
	[Fact]
	public void SpendingCurrencyPaysOpensTheShopOrConvertsSoftCoins()
	{
		OpenMainMenu();
		UIGenericPopup popup = UIGenericPopup.Instance;
		God.store.awardCurrency(false, 100);
		God.store.awardCurrency(true, 100);
		List<bool> answers = new List<bool>();

		// 60 soft paid from 100 leaves 40, in memory and in the save.
		God.store.spendCurrency(new StoreValues.Price(StoreValues.CoinType.SoftCoin, 60), ok => answers.Add(ok));
		Assert.Equal(new[] { true }, answers);
		Assert.Equal(40, God.usuari.SoftCurrency);
		Assert.Equal(40, God.gameStates.loadUser().SoftCurrency);

		// Not enough hard coins: the coin shop opens and nothing is spent.
		God.store.spendCurrency(new StoreValues.Price(StoreValues.CoinType.HardCoin, 500), ok => answers.Add(ok));
		Assert.Equal(new[] { true, false }, answers);
		Assert.True(popup.shop.gameObject.activeSelf);
		// Item 1 of the coin shop is the 115 coin pack, the same pack
		// CoinPackIsAwardedOnlyWhenPaid buys.
		Assert.Equal(LocaleManager.formatNumber(115), popup.shop.items[1].textNumCoins.text);
		Assert.Equal(100, God.usuari.HardCurrency);
		MatchPlay.Press(popup.shop.gameObject, "ButtonClose");
		Assert.False(popup.shop.gameObject.activeSelf);

		// Not enough soft coins: the shortfall of 560 is offered for 17 hard coins.
		God.store.spendCurrency(new StoreValues.Price(StoreValues.CoinType.SoftCoin, 600), ok => answers.Add(ok));
		// 600 soft against the 40 held is 560 short; the conversion box shows a cost of 17 hard
		// coins.
		Assert.True(popup.popupConversion.gameObject.activeSelf);
		Assert.Equal(LocaleManager.formatNumber(17), popup.popupConversion.textCost.text);
		// OK spends all 40 soft and 17 of the 100 hard, leaving 0 and 83, then answers true.
		popup.popupConversion.OnOk();
		Assert.Equal(new[] { true, false, true }, answers);
		Assert.Equal(0, God.usuari.SoftCurrency);
		Assert.Equal(83, God.usuari.HardCurrency);
		Assert.False(popup.IsVisible());
	}

	/// <summary>
	/// Coins added through the store count as the legal balance. forceCurrencyLegal restores a
	/// balance raised directly on God.usuari, and spendCurrency runs the same check before paying.
	/// </summary>
	[Fact]
	public void TheBalanceCheckRestoresATamperedBalanceButKeepsAConversion()
	{
		OpenMainMenu();
		God.store.awardCurrency(true, 100);
		God.store.awardCurrency(false, 50);

		// A conversion spends hard coins through the soft path; the new hard balance stands.
		God.store.spendCurrency(new StoreValues.Price(StoreValues.CoinType.SoftCoin, 150), null);
		// 150 soft with 50 held is 100 short; the conversion costs 3 of the 100 hard coins,
		// leaving 97.
		UIGenericPopup.Instance.popupConversion.OnOk();
		Assert.Equal(97, God.usuari.HardCurrency);
		// The check keeps 97, so a conversion counts as a legal spend.
		God.store.forceCurrencyLegal(true);
		Assert.Equal(97, God.usuari.HardCurrency);

		// Coins put in behind the store's back are taken away again, before a purchase too.
		God.usuari.HardCurrency = 5000;
		God.store.forceCurrencyLegal(true);
		Assert.Equal(97, God.usuari.HardCurrency);
		God.usuari.HardCurrency = 5000;
		bool paid = true;
		// A spend of 1000 hard with 5000 set directly: the check first restores 97, so the spend
		// fails and nothing is taken.
		God.store.spendCurrency(new StoreValues.Price(StoreValues.CoinType.HardCoin, 1000), ok => paid = ok);
		Assert.False(paid);
		Assert.Equal(97, God.usuari.HardCurrency);
	}

	/// <summary>
	/// slots holds the team manager's player slot objects; World.SlotShows returns four flags for
	/// each, compared as whole patterns.
	/// </summary>
	[Fact]
	public void TheDraftSellsAPlayerIntoTheTeamAndTheTeamManagerDeletesOne()
	{
		UIHome home = OpenMainMenu();
		UITeamManager team = home.uiTeamManager;
		GameObject[] slots = team.playerUIButton;
		// A new team: the user's own player, with his edit only, and four slots locked.
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		Host.Frame(8);
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
		// Slot 0 shows only its third flag, and slots 1 to 4 only their fourth.
		Assert.Equal(new[] { false, false, true, false }, World.SlotShows(slots[0]));
		for (int i = 1; i < 5; i++)
			Assert.Equal(new[] { false, false, false, true }, World.SlotShows(slots[i]));
		// A locked slot answers with the locked-slot popup, and Cancel closes it.
		MatchPlay.Press(slots[1], "ButtonPlayerEditEmpty");
		Assert.Equal(LocaleManager.getLiteral("_player_slot_locked"), UIGenericPopup.Instance.popupGeneric.textTitle.text);
		MatchPlay.Press(UIGenericPopup.Instance.popupGeneric.gameObject, "ButtonCancel");

		// A second slot bought (as a boss win opens it): its Block opens the draft in the team's place.
		God.usuari.userTeam.teamLevel = 2;
		// Leaving and reopening the team screen redraws the slots for teamLevel 2, which opens
		// slot 1.
		MatchPlay.Press(team.gameObject, "ButtonBack");
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		Host.Frame(8);
		UIPlayerDraft draft = home.animBody.GetComponentInChildren<UIPlayerDraft>(true);
		MatchPlay.Press(slots[1], "Block");
		Assert.Equal(new[] { "PlayerDraft" }, World.Shown(home));
		Assert.True(draft.possibleBuys.activeSelf);
		// The prices are read after five more frames, since the draft fills them in after it
		// opens.
		Host.Frame(5);
		Assert.Equal("600", draft.costBronzePlayer.text);
		Assert.Equal("5000", draft.costSilverPlayer.text);
		Assert.Equal("95", draft.costGoldPlayer.text);
		Assert.NotEqual(string.Empty, draft.goldLevel.text);

		God.store.awardCurrency(false, 1000);
		// 1000 soft minus the 600 bronze price leaves 400. The bought player goes into slot 1,
		// named as the bronzeLevel text shown, and is saved.
		MatchPlay.Press(draft.gameObject, "ButtonBuyBronze");
		Player bought = God.usuari.userTeam.players[1];
		Assert.NotNull(bought);
		Assert.Equal(Player.playerRank.Bronze, bought.rank);
		Assert.Equal(draft.bronzeLevel.text, bought.avatar.name);
		Assert.Equal(400, God.usuari.SoftCurrency);
		Assert.NotNull(God.gameStates.loadUser().userTeam.players[1]);

		// The team comes back, where the new member has his edit and delete; deleting asks first,
		// and the confirmed slot is freed and saved.
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
		// Eight frames let the team screen redraw after the draft has closed.
		Host.Frame(8);
		Assert.Equal(new[] { false, true, true, false }, World.SlotShows(slots[1]));
		MatchPlay.Press(slots[1], "Delete");
		UIGenericPopup popup = UIGenericPopup.Instance;
		Assert.True(popup.popupDeletePlayer.gameObject.activeSelf);
		// Confirming clears slot 1 both in memory and in the save.
		MatchPlay.Press(popup.popupDeletePlayer.gameObject, "ButtonOk");
		Assert.Null(God.usuari.userTeam.players[1]);
		Assert.Null(God.gameStates.loadUser().userTeam.players[1]);
		Assert.False(popup.IsVisible());
		// The first player, whose slot has no delete, stays even if the team is asked.
		God.usuari.userTeam.deletePlayerByArrayPos(0);
		Assert.NotNull(God.usuari.userTeam.players[0]);
	}

	/// <summary>
	/// Slot 1 holds a gold player so that the power-up level check also covers a second player;
	/// 1000 soft and 10 hard are added.
	/// </summary>
	[Fact]
	public void TheShopUpgradesPowerUpsSellsConsumablesAndOffersNoVideoWithoutOne()
	{
		UIHome home = OpenMainMenu();
		UIShop shop = home.uiShop;
		God.usuari.userTeam.players[1] = new Player().createGoldPlayer();
		God.store.awardCurrency(false, 1000);
		God.store.awardCurrency(true, 10);
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonShop");
		Assert.Equal(LocaleManager.formatNumber(500), shop.powerups_cost[0].text);

		// The first power-up costs 500 soft. Buying it raises precision to level 2, leaves 500
		// soft, sets every active power of both players to the user's level for its type, and
		// prices the next level at 2000.
		MatchPlay.Press(shop.gameObject, "Powerup1/ButtonBuy");
		Assert.Equal(2, God.usuari.powerupLevels[(int)EPowerType.P_PRECISION]);
		Assert.Equal(500, God.usuari.SoftCurrency);
		foreach (Player p in new[] { God.usuari.userTeam.players[0], God.usuari.userTeam.players[1] })
			foreach (PowerUp power in p.activePowers)
				if (power != null)
					Assert.Equal(God.usuari.powerupLevels[(int)power.powerType], power.level);
		Assert.Equal(LocaleManager.formatNumber(2000), shop.powerups_cost[0].text);

		int precision = God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_PRECISION].Quantity;
		// The precision consumable is paid in hard coins: 10 drops to 6, and the item count rises
		// by one.
		MatchPlay.Press(shop.gameObject, "Consumable2/ButtonBuy");
		Assert.Equal(precision + 1, God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_PRECISION].Quantity);
		Assert.Equal(6, God.usuari.HardCurrency);

		// No video is ready from the ad platforms here: the button is off, and nothing is paid.
		Scenes.AdVideos();
		Host.Frame(1);
		// The shop is closed and reopened so that it reads video readiness after the ad scene was
		// built.
		MatchPlay.Press(shop.gameObject, "ButtonBack");
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonShop");
		Assert.False(shop.buttonViewVideo.interactable);
		MatchPlay.Press(shop.gameObject, "ButtonViewVideo");
		Assert.Equal(6, God.usuari.HardCurrency);

		// An extra life slot is sold through billing, which answers unpaid here.
		int slots = God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity;
		// Billing answers unpaid, as set in the constructor, so the max-life count and the hard
		// coins stay as they were.
		MatchPlay.Press(shop.gameObject, "Consumable5/ButtonBuy");
		Host.Frame(2);
		Assert.Equal(slots, God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity);
		Assert.Equal(6, God.usuari.HardCurrency);
	}

	/// <summary>
	/// Picks the first mission with difficulty 0 or 1, marks it complete with a reward to show, and
	/// reloads the main menu as a finished match would.
	/// </summary>
	[Fact]
	public void ClaimingACompletedDailyMissionGivesItsBallOnce()
	{
		UIHome home = OpenMainMenu();
		World.RunUntil(() => God.missionsData != null && God.missionsData.Count == 3);
		int i = God.missionsData.FindIndex(m => m.difficulty == 0 || m.difficulty == 1);
		Mission mission = God.missionsData[i];
		mission.currentValue = mission.valueToComplete;
		mission.hasToShowReward = true;
		int balls = God.usuari.GoodRouletteBalls + God.usuari.BadRouletteBalls;

		// Back in the menu after the match that completed it, a popup tells of it, and its yes
		// opens the daily missions.
		Application.LoadLevel("main_menu");
		Host.Frame(1);
		// home is taken again because the reload builds a new menu.
		home = World.MenuIntro();
		UIGenericPopupBox told = UIGenericPopup.Instance.popupGeneric;
		Assert.Equal(LocaleManager.getLiteral("_mission_complete"), told.textTitle.text);
		MatchPlay.Press(told.gameObject, "ButtonOk");
		Assert.Equal(new[] { "DailyMissions" }, World.Shown(home));
		Assert.True(home.uiMissions.footer.gameObject.activeSelf);
		// Pressed twice on purpose: the ball total rising by exactly one shows that the second
		// claim gives nothing.
		MatchPlay.Press(home.uiMissions.gameObject, "BoxList/Mission" + (i + 1) + "/ButtonEnabled");
		MatchPlay.Press(home.uiMissions.gameObject, "BoxList/Mission" + (i + 1) + "/ButtonEnabled");

		Assert.Equal(balls + 1, God.usuari.GoodRouletteBalls + God.usuari.BadRouletteBalls);
		Assert.True(mission.claimedReward);
		Assert.True(God.gameStates.loadMissions()[i].claimedReward);
		Assert.True(home.uiMissions.footer.alertIcon.activeSelf);
		// The claim reaches the server in later frames; the wait ends once a fresh daily reply
		// marks mission i as paid.
		World.RunUntil(() => Daily().daily[i].paid);
	}

	/// <summary>
	/// ids[0] is completed, ids[1] is completed and paid, and ids[2] is left open; each entry is
	/// found by its title.
	/// </summary>
	[Fact]
	public void TheAchievementsScreenListsTheirStatesAndPaysAClaimOnce()
	{
		UIHome home = OpenMainMenu();
		List<string> ids = new List<string>(God.logros.logros.Keys);
		God.logros.CompletarLogro(ids[0]);
		God.logros.CompletarLogro(ids[1]);
		God.logros.CobrarLogro(ids[1]);
		int hard = God.usuari.HardCurrency;

		MatchPlay.Press(home.uiArcade.gameObject, "ButtonAchievements");
		Host.Frame(1);
		UIMCAchievementEntry[] entries = home.uiAchievements.content.GetComponentsInChildren<UIMCAchievementEntry>(true);
		Assert.Equal(God.logros.logros.Count, entries.Length);
		UIMCAchievementEntry done = Array.Find(entries, e => e.name.text == God.logros.logros[ids[0]].title);
		UIMCAchievementEntry paid = Array.Find(entries, e => e.name.text == God.logros.logros[ids[1]].title);
		UIMCAchievementEntry open = Array.Find(entries, e => e.name.text == God.logros.logros[ids[2]].title);
		// A done entry shows its claim button, a paid one its okay mark, and an open one only its
		// reward.
		Assert.True(done.button.activeSelf);
		Assert.True(paid.okay.activeSelf && !paid.button.activeSelf);
		Assert.True(open.reward.activeSelf && !open.button.activeSelf && !open.okay.activeSelf);

		MatchPlay.Press(done.gameObject, "Button");
		// The second press pays nothing: hard coins rise by a single reward, and the save records
		// LOGRO_PAID.
		MatchPlay.Press(done.gameObject, "Button");
		Assert.Equal(hard + God.logros.logros[ids[0]].reward, God.usuari.HardCurrency);
		Assert.True(done.okay.activeSelf && !done.button.activeSelf);
		Assert.True(God.gameStates.loadUser().LogrosDone[ids[0]] == Logros.LOGRO_PAID);
	}

	/// <summary>
	/// Waits for the cloud connection, then has the server send four gifts: 250 soft, one shirt,
	/// one life and a player. Daily returns them as mensajes, and they are set on God so the
	/// mailbox lists them.
	/// </summary>
	[Fact]
	public void MailGiftsAreGivenOnceAndDeletedOnTheServer()
	{
		UIHome home = OpenMainMenu();
		World.RunUntil(() => ServerData.isCloudConnected());
		ItemClothing item = God.itemCollection.Closet[ItemClothing.ItemType.Shirt][0];
		GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_REGALO, Mensaje.REGALO_SOFT + "0", "coins", 250);
		GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_REGALO, Mensaje.REGALO_ITEM + item.ItemID, "item", 1);
		GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_REGALO, Mensaje.REGALO_VIDA + "0", "life", 1);
		GameServer.Server.SendMessage(God.usuari.saveName, Mensaje.TIPO_REGALO, Mensaje.REGALO_PLAYER + "1", "player", 1);
		God.mensajes = Daily().mensajes;
		// Lives are set to 3 so the gifted life visibly brings them to 4.
		God.usuari.Lifes = 3;
		int soft = God.usuari.SoftCurrency;

		// Each gift row's accept claims it.
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonMailbox");
		Host.Frame(1);
		UIMCMailEntry[] entries = home.uiMail.content.GetComponentsInChildren<UIMCMailEntry>();
		Assert.Equal(4, entries.Length);
		Assert.Equal("4", home.uiMail.mailButtonCounters[0].transform.FindChild("Text").GetComponent<Text>().text);
		foreach (UIMCMailEntry entry in entries)
			MatchPlay.Press(entry.boxLife, "ButtonAccept");
		Host.Frame(1);
		// The player gift ends on the team manager screen.
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));

		Assert.Equal(soft + 250, God.usuari.SoftCurrency);
		Assert.Equal(1, God.usuari.RewardedItems[item.ItemID]);
		Assert.True(UIGenericPopup.Instance.itemRewarded.activeSelf);
		Assert.Equal(4, God.usuari.Lifes);
		// The player joins the second slot, which opens for him, and the team came in.
		Assert.Equal(Player.playerRank.Bronze, God.usuari.userTeam.players[1].rank);
		// The gifted Bronze player opens slot 1, so teamLevel becomes 2.
		Assert.Equal(2, God.usuari.userTeam.teamLevel);
		Assert.Empty(home.uiMail.content.GetComponentsInChildren<UIMCMailEntry>(true));
		// The deletions reach the server in later frames; the wait ends when mensajes is empty,
		// then a fresh daily fetch confirms that none are left.
		World.RunUntil(() => God.mensajes.Count == 0);
		Assert.Empty(Daily().mensajes);
		Assert.False(home.uiMail.mailButtonCounters[0].activeSelf);
	}

	/// <summary>
	/// The sound toggle sets AudioListener.pause directly: off pauses, on resumes.
	/// </summary>
	[Fact]
	public void OptionsSaveTheTogglesAndReportLoginsAndARefusedPromoCode()
	{
		UIHome home = OpenMainMenu();
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonOptions");
		UIOptions options = home.animBody.GetComponentInChildren<UIOptions>();
		options.sound_toggle.isOn = false;
		Assert.True(AudioListener.pause);
		options.sound_toggle.isOn = true;
		Assert.False(AudioListener.pause);

		// Quality starts low and the hand right; a tap on the toggle shown switches each, every
		// time, the screen reopened between taps.
		Toggle[] quality = { options.graphics_toggle, options.graphics_toggleOff };
		Toggle[] hand = { options.goToggleHandOn.GetComponent<Toggle>(), options.gotoggleHandOff.GetComponent<Toggle>() };
		// Four taps: odd taps give quality 1 and hand_isleft 0, even taps give 0 and 1 again;
		// reopening the screen each time checks that the labels follow the stored values.
		for (int tap = 1; tap <= 4; tap++)
		{
			foreach (Toggle[] pair in new[] { quality, hand })
			{
				// Only one toggle of each pair is active at a time, which Assert.Single also
				// checks.
				Toggle shown = Assert.Single(pair, t => t.gameObject.activeSelf);
				shown.isOn = !shown.isOn;
			}
			bool odd = tap % 2 == 1;
			Assert.Equal(odd ? 1 : 0, God.GetQualitySettings());
			Assert.Equal(odd ? 0 : 1, PlayerPrefs.GetInt("hand_isleft", 1));
			MatchPlay.Press(options.gameObject, "ButtonBack");
			MatchPlay.Press(home.uiArcade.gameObject, "ButtonOptions");
			Assert.Equal(LocaleManager.getLiteral(odd ? "_high_quality" : "_low_quality"), options.textQuality.text);
			Assert.Equal(LocaleManager.getLiteral(odd ? "left_handed" : "right_handed"), options.textHand.text);
		}

		// Neither login completes here, so the Facebook and Google Play buttons keep their login
		// labels.
		options.fb_button.onClick.Invoke();
		Assert.Equal(LocaleManager.getLiteral("_fb_login"), options.fb_button_text.text);
		Assert.True(options.fb_button.interactable);
		options.gplus_button.GetComponent<Button>().onClick.Invoke();
		Host.Frame(1);
		Assert.Equal(LocaleManager.getLiteral("_gplus_login"), options.gplus_button_text.text);

		options.promo_code.text = "NOT-A-CODE";
		// An unknown code is refused; the error popup only appears after the server's reply, hence
		// the wait.
		MatchPlay.Press(options.gameObject, "ButtonPromoCode");
		UIGenericPopup popup = UIGenericPopup.Instance;
		World.RunUntil(() => popup.popupGeneric.gameObject.activeSelf);
		Assert.Equal(LocaleManager.getLiteral("_promocode_error_title"), popup.popupGeneric.textTitle.text);
		popup.popupGeneric.OnOk();
		Assert.False(popup.IsVisible());
	}

	[Fact]
	public void TheEventsScreenShowsTheServersEventAndTheMultiplayerScreenItsMatches()
	{
		UIHome home = OpenMainMenu();
		World.RunUntil(() => God.eventsData != null);
		UIEvents events = home.uiEvents;
		// rankNumber is cleared so the wait below only ends on the value the screen writes.
		events.rankNumber.text = string.Empty;
		World.ShowScreen(home, events);
		Assert.True(events.eventActive.activeSelf);
		Assert.Equal(LocaleManager.getLiteral(God.eventsData.EventName), events.eventTitle.text);
		Assert.Equal(LocaleManager.formatNumber(God.eventsData.individualRanking[0]), events.progressBar.transform.FindChild("TextLvl1").GetComponent<Text>().text);
		Assert.Equal(LocaleManager.formatNumber(God.eventsData.individualRanking[1]), events.reward2.transform.FindChild("Tick").FindChild("Text").GetComponent<Text>().text);
		// With no score sent, the rank shows "-" and the score 0.
		World.RunUntil(() => events.rankNumber.text == "-");
		Assert.Equal("0", events.scoreTitle.text);

		string reply = null;
		// A friend match created on the server for friend-7 at level 3 should become the only
		// multiplayer entry, showing level 3.
		ServerData.newMatchFriend("friend-7", "3", "25", God.gameStates.GetAsString(new MatchData()), (data, success) => reply = data);
		World.RunUntil(() => reply != null);
		UIMultiplayer multi = home.uiMultiplayer;
		World.ShowScreen(home, multi);
		World.RunUntil(() => multi.content.GetComponentsInChildren<UIMCMultiplayerEntry>(true).Length == 1);
		Assert.True(multi.boxList.activeSelf);
		Assert.Equal("3", multi.content.GetComponentInChildren<UIMCMultiplayerEntry>().level.text);
	}

	/// <summary>
	/// Event "2" has four tiers and event "1" five. The server is switched between them, and
	/// setting hasToUpdateUser is followed by a wait for the new event id to arrive.
	/// </summary>
	[Fact]
	public void TheEventsScreenRedrawsItsRankTiersForTheNextEvent()
	{
		GameServer.Server.RunEvent("2");
		try
		{
			UIHome home = OpenMainMenu();
			World.RunUntil(() => God.eventsData != null);
			UIEvents events = home.uiEvents;
			World.ShowScreen(home, events);
			// Counts the active tier rows beside the ranksObj template, meaning those with a
			// Tick/TextRank child, and leaves out the template itself.
			Func<Transform[]> rows = () => events.ranksObj.transform.parent.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.Find("Tick/TextRank") != null && t != events.ranksObj.transform).ToArray();
			Assert.Equal(4, rows().Length);

			// The next event, of five tiers, comes with the server's daily data: its tier of a
			// consumable and a player shows both, its tier of a player alone one slot.
			GameServer.Server.RunEvent("1");
			God.hasToUpdateUser = true;
			World.RunUntil(() => God.eventsData.IDEvento == "1");
			Transform[] shown = rows();
			Assert.Equal(5, shown.Length);
			Assert.Equal(LocaleManager.getLiteral("bronzeRank"), shown[3].Find("RewardHard/Text").GetComponent<Text>().text);
			Assert.False(shown[4].Find("RewardHard").gameObject.activeSelf);

			// Back to four tiers: the fifth row goes.
			GameServer.Server.RunEvent("2");
			God.hasToUpdateUser = true;
			World.RunUntil(() => God.eventsData.IDEvento == "2");
			Assert.Equal(4, rows().Length);
		}
		finally
		{
			// RunEvent(null) restores the server's default event for later tests.
			GameServer.Server.RunEvent(null);
		}
	}

	/// <summary>
	/// The missions and event the menu applied and saved must match a fresh daily reply, position
	/// by position.
	/// </summary>
	[Fact]
	public void TheMainMenuAppliesTheServersDataAndAsksForARatingAfterPlaying()
	{
		OpenMainMenu();
		World.RunUntil(() => God.eventsData != null && God.missionsData != null && God.missionsData.Count == 3);
		ServerDataUpdates daily = Daily();
		for (int i = 0; i < 3; i++)
			Assert.Equal(daily.daily[i].id, God.missionsData[i].missionID.ToString());
		Assert.Equal(daily.dailyId, God.missionDayID);
		Assert.Equal(3, God.gameStates.loadMissions().Count);
		Assert.Equal(daily.daily[0].id, God.gameStates.loadMissions()[0].missionID.ToString());
		Assert.Equal(God.tempServerData.getEventFromID(daily.evento.evento.id).IDEvento, God.eventsData.IDEvento);
		Assert.Equal(daily.evento.evento.endDate, God.eventsData.EndDate);

		UIGenericPopup popup = UIGenericPopup.Instance;
		// At 600 s of play the rating popup stays hidden; at 721 s it appears and userReviewState
		// becomes 1.
		God.gameTotalSpentTime = 600;
		Host.Frame(31);
		Assert.False(popup.popupRateApp.activeSelf);
		God.gameTotalSpentTime = 721;
		Host.Frame(31);
		Assert.True(popup.popupRateApp.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("swipe2-userReviewState", 0));

		// Later: asked again after 2880 s, then not again within the two days that follow.
		popup.OnRateAppCancel();
		// After a cancel, passing 2880 s asks again and the state becomes 2; 31 more frames after
		// the second cancel leave the state at 2.
		God.gameTotalSpentTime = 2881;
		Host.Frame(31);
		Assert.True(popup.popupRateApp.activeSelf);
		popup.OnRateAppCancel();
		Host.Frame(31);
		Assert.Equal(2, PlayerPrefs.GetInt("swipe2-userReviewState", 0));
	}

	[Fact]
	public void ADailyReplyWithNoEventStillAppliesTheMissions()
	{
		// An empty event id makes the server send no event: the missions are still applied and
		// saved under missionsID, while eventsData stays null.
		GameServer.Server.RunEvent(string.Empty);
		try
		{
			OpenMainMenu();
			World.RunUntil(() => PlayerPrefs.HasKey("missionsID"));
			Assert.Null(God.eventsData);
			Assert.Equal(3, God.missionsData.Count);
		}
		finally
		{
			GameServer.Server.RunEvent(null);
		}
	}

	/// <summary>
	/// Listeners register in tutorial.lTutorials, and SetState saves the state and reaches every
	/// registered listener.
	/// </summary>
	[Fact]
	public void ATutorialStageIsSavedAndEveryListenerFollowsIt()
	{
		UIHome home = OpenMainMenu();
		Tutorial tutorial = God.instance.tutorial;
		TutorialArcadeBody career = home.uiArcade.tutorial;
		TutorialDraft draft = home.animBody.transform.Find("PlayerDraft").GetComponent<TutorialDraft>();
		Assert.Contains(career, tutorial.lTutorials);
		// A hidden screen's listener joins when it is first shown.
		Assert.DoesNotContain(draft, tutorial.lTutorials);

		tutorial.SetState(Tutorial.ETutorialState.T_FINISHED);
		Assert.Equal(Tutorial.ETutorialState.T_FINISHED, God.gameStates.loadUser().tutorialState);
		Assert.True(career.goAlert.activeSelf);
		God.usuari.userTeam.teamLevel = 2;
		MatchPlay.Press(home.uiArcade.gameObject, "ButtonTeam");
		MatchPlay.Press(home.uiTeamManager.playerUIButton[1], "Block");
		Assert.Equal(new[] { "PlayerDraft" }, World.Shown(home));
		Assert.Contains(draft, tutorial.lTutorials);
		Assert.True(draft.buttonBuy1.interactable && draft.buttonBuy3.interactable);

		// Entering a new state resets step to 0, whatever it was.
		tutorial.step = 4;
		tutorial.SetState(Tutorial.ETutorialState.T_FASE3);
		Assert.Equal(0, tutorial.step);
		Assert.Equal(Tutorial.ETutorialState.T_FASE3, God.usuari.tutorialState);
		Assert.Equal(Tutorial.ETutorialState.T_FASE3, God.gameStates.loadUser().tutorialState);
		Assert.False(career.goAlert.activeSelf);
		// In T_FASE3 the career alert goes off and both draft buy buttons are disabled.
		Assert.False(draft.buttonBuy1.interactable || draft.buttonBuy3.interactable);
	}

	/// <summary>
	/// Each callback appends to heard, so the final list checks both the outcome and the order of
	/// the answers.
	/// </summary>
	[Fact]
	public void PopupsAnswerThroughTheirButtonsAndTheRatingIsAskedUntilGiven()
	{
		OpenMainMenu();
		UIGenericPopup popup = UIGenericPopup.Instance;
		List<string> heard = new List<string>();

		popup.ShowGeneric("T", "D", false, ok => heard.Add("generic " + ok));
		Assert.False(popup.popupGeneric.buttonCancel.activeSelf);
		Assert.Equal("D", popup.popupGeneric.textDescription.text);
		// OK runs the callback with true, yet the box stays active; only a new popup or Hide
		// replaces it.
		popup.popupGeneric.OnOk();
		Assert.True(popup.popupGeneric.gameObject.activeSelf);

		// A new popup takes the place of the open one; Hide closes it, then runs its callback.
		popup.ShowPopupDeletePlayer("I", "D", ok => heard.Add("delete " + ok));
		Assert.False(popup.popupGeneric.gameObject.activeSelf);
		popup.popupDeletePlayer.OnCancel();
		popup.Hide(() => heard.Add("hidden " + popup.IsVisible()));

		// Cancel of a purchase box answers no and closes it.
		popup.ShowPopupRankShow("R", "D", StoreValues.RANK_UP_TO_GOLD, Player.playerRank.Silver, Player.playerRank.Gold, ok => heard.Add("rank " + ok));
		Assert.Equal(LocaleManager.getLiteral("goldRank"), popup.rankShowTo.text);
		// RANK_UP_TO_GOLD is shown as a cost of 60.
		Assert.Equal(LocaleManager.formatNumber(60), popup.popupRankShow.textCost.text);
		popup.popupRankShow.OnCancel();
		Assert.False(popup.IsVisible());

		popup.showPopupLifes("L", "D", "10", action => heard.Add("lifes " + action));
		popup.popupLifes.OnClose();
		Assert.Equal(new[] { "generic True", "delete False", "hidden False", "rank False", "lifes CLOSE" }, heard);

		popup.ShowPopupRateApp();
		// OK on the rating popup closes it and sets userhasreviewed to 1.
		popup.OnRateAppOk();
		Assert.False(popup.IsVisible());
		Assert.Equal(1, PlayerPrefs.GetInt("swipe2-userhasreviewed", 0));
	}
}
