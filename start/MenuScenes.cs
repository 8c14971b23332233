/*
 * Builds the character-creation and home-menu scenes in code, together with the popup hub that
 * every scene holds and the small builders that both scene halves use. Each scene root is made
 * inactive, filled through UiChild, UiAdd, UiButton and UiScreen, and switched on once its fields
 * are set. The home body's screens are siblings, and only one is shown at a time. ShowScreen does
 * what a screen-change clip would, and BodyController's onSet calls it when the scripts set a
 * known clip, trigger or "Screen" number, looked up in the three tables. Prefabs that the scripts
 * instantiate or load are registered in Host.Prefabs; the player models and map pieces are
 * registered only where none is set yet.
 */
using UnityEngine;
using UnityEngine.UI;

// The host's part of the menu scenes "CreateCharScene" and "main_menu" (what their scene files
// hold): the popup hub, the home menu with its header and screens, and the objects the screens'
// inspector fields point at. The game's own scripts do the rest.
public static partial class Scenes
{
	// ---- CreateCharScene ----

	public static UICreateCharacter CreateCharScene()
	{
		// The player models are registered first, so the closet's CustomizePlayer finds them when
		// the root wakes at the end. All wiring happens while the root is inactive.
		PlayerModels();
		BuildPopup();

		GameObject root = new GameObject("CreateCharacter");
		root.SetActive(false);
		UICreateCharacter create = root.AddComponent<UICreateCharacter>();
		create.playerClosetCustom = UiAdd<CustomizePlayer>(root, "PlayerCloset");
		create.buttonMale = UiAdd<Image>(root, "ButtonMale");
		// Male and female share changeSex, and white and black share changeSkin. The bool tells
		// them apart: true means male or white, false means female or black.
		create.buttonMale.gameObject.AddComponent<Button>().onClick.AddListener(() => create.changeSex(true));
		create.buttonFemale = UiAdd<Image>(root, "ButtonFemale");
		create.buttonFemale.gameObject.AddComponent<Button>().onClick.AddListener(() => create.changeSex(false));
		create.buttonWhite = UiAdd<Button>(root, "ButtonWhite");
		create.buttonWhite.onClick.AddListener(() => create.changeSkin(true));
		create.buttonBlack = UiAdd<Button>(root, "ButtonBlack");
		create.buttonBlack.onClick.AddListener(() => create.changeSkin(false));
		create.playerName = UiAdd<InputField>(root, "PlayerName");
		// The listeners drop the text they receive, because the handlers take no argument.
		create.playerName.onValueChanged.AddListener(text => create.nameChange());
		create.playerName.onEndEdit.AddListener(text => create.nameEndEdit());
		UiButton(create.playerName.gameObject, "ButtonName", create.nameClick);
		create.playerMastery = UiAdd<Text>(root, "PlayerMastery");
		create.playerNumber = UiAdd<InputField>(root, "PlayerNumber");
		create.playerNumber.onValueChanged.AddListener(text => create.numberChange());
		create.playerNumber.onEndEdit.AddListener(text => create.numberEndEdit());
		UiButton(create.playerNumber.gameObject, "ButtonNumber", create.numberClick);
		// Unselected options use grey (0.5, 0.5, 0.5), and the selected one uses white.
		create.unselectedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		create.selectedColor = Color.white;

		GameObject footer = UiChild(root, "FooterCreateCharacter");
		UiAdd<Button>(footer, "ButtonContinue").onClick.AddListener(create.continueButton);
		UiAdd<Button>(footer, "ButtonFacebook").onClick.AddListener(create.loginFacebookClick);

		root.SetActive(true);
		return create;
	}

	// ---- main_menu ----

	public static UIHome MainMenu()
	{
		PlayerModels();
		BuildPopup();

		GameObject root = new GameObject("Home");
		root.SetActive(false);
		UIHome home = root.AddComponent<UIHome>();
		// Body, Footer and Header are Animator children of Home. Every screen is a child of Body,
		// and Body's children are what ShowScreen walks.
		home.animBody = UiAdd<Animator>(root, "Body");
		// The body's controller enters in "PreIntro" (BodyController goes on from there); the clips'
		// events call the EventsUI beside it.
		home.animBody.runtimeAnimatorController = BodyController(home);
		home.animBody.Play("PreIntro");
		// EventsUI goes on Body right after the controller. It has to be there before the
		// controller moves on to "Intro", whose onSet calls its UpdateHeader.
		home.animBody.gameObject.AddComponent<EventsUI>();
		home.animFooter = UiAdd<Animator>(root, "Footer");
		home.animHeader = UiAdd<Animator>(root, "Header");
		home.uiHeader = BuildHeader(home.animHeader.gameObject);

		// The team manager is built before the draft because the draft adds its listeners to the
		// team's Block buttons. draft is kept only for the tutorial footer.
		home.uiTeamManager = BuildTeamManager(home.animBody.gameObject, home.animBody);
		UIPlayerDraft draft = BuildPlayerDraft(home.animBody.gameObject, home.uiTeamManager);
		home.uiShop = BuildShop(home.animBody.gameObject);
		// Missions and the mailbox also put parts into Footer: the missions footer and the mail
		// counter.
		home.uiMissions = BuildMissions(home.animBody.gameObject, home.animFooter.gameObject);
		home.uiAchievements = BuildAchievements(home.animBody.gameObject);
		home.uiMail = BuildMailbox(home.animBody.gameObject, home.animFooter.gameObject);
		home.uiEvents = BuildEvents(home.animBody.gameObject);
		home.uiMultiplayer = BuildMultiplayer(home.animBody.gameObject);
		// Options is reached only by name, through screenNames and ShowScreen.
		BuildOptions(home.animBody.gameObject);
		home.uiArcade = BuildArcadeScreen(home.animBody.gameObject);
		home.uiSocial = BuildSocial(home.animBody.gameObject);
		// The alert goes under Home, not Body, so ShowScreen's loop over Body's children never
		// hides it.
		BuildAlertAchievement(root);

		// The career screens, each hidden until shown, as the screens above are: the career screen
		// is the one shown.
		GameObject body = home.animBody.gameObject;
		home.uiGlory = BuildGlory(body);
		home.uiPlayerSelect = BuildPlayerSelect(body);
		home.uiPlayerEdit = BuildPlayerEdit(body);
		home.uiPlayerPowerups = UiScreen<UIPlayerPowerUps>(body, "PlayerPowerUps");
		home.uiPlayerPowerups.textPowers = UiTexts(home.uiPlayerPowerups.gameObject, "Power", 3);
		home.uiPlayerPowerups.textLevels = UiTexts(home.uiPlayerPowerups.gameObject, "Level", 3);
		home.uiLeaderboard = BuildLeaderboard(body);
		home.uiLeaderboardEvents = BuildLeaderboardEvents(body);
		home.uiLegendaryDraft = UiScreen<UILegendaryDraft>(body, "LegendaryDraft");
		home.uiLegendaryDraft.textPrice = UiText(home.uiLegendaryDraft.gameObject, "Price");

		UiChild(root, "MainMenu").AddComponent<MainMenuController>();
		// The tutorial footer is built last under Home, because it looks up buttons by name in
		// screens built above it.
		BuildTutorialFooter(home, draft);

		root.SetActive(true);
		// The map and the menu camera are built after Home is active. They are separate roots that
		// read the glory and arcade tutorials' buttons and switch themselves on.
		BuildArcade(home);
		return home;
	}

	// The tutorial's lock of the screens' footer buttons.
	static void BuildTutorialFooter(UIHome home, UIPlayerDraft draft)
	{
		TutorialFooter footer = home.animFooter.gameObject.AddComponent<TutorialFooter>();
		// UiFind looks each name up under the screen. Every path here must match a name its
		// builder used; otherwise Find returns null and GetComponent throws.
		footer.butMailArcade = UiFind(home.uiArcade, "ButtonMailbox");
		footer.butShopArcade = UiFind(home.uiArcade, "ButtonShop");
		footer.butBackGlory = UiFind(home.uiGlory, "ButtonBack");
		footer.butBackSelect = UiFind(home.uiPlayerSelect, "ButtonBack");
		footer.butPWSSelect = UiFind(home.uiPlayerSelect, "ButtonPowerChange");
		footer.butItemsSelect = UiFind(home.uiPlayerSelect, "ButtonItems");
		footer.butPlaySelect = UiFind(home.uiPlayerSelect, "ButtonPlay");
		footer.buttonBackTeam = UiFind(home.uiTeamManager, "ButtonBack");
		// The legendary button and the player edit's buy, equip and unlock buttons come from
		// fields, not names. Buy, equip and unlock are GameObjects from UiButton, so their Button
		// is taken from them.
		footer.buttonLegendary = home.uiTeamManager.tutorial.buttonLegendary;
		footer.buttonBackEdit = UiFind(home.uiPlayerEdit, "ButtonBack");
		footer.buttonPWSEdit = UiFind(home.uiPlayerEdit, "ButtonPowers");
		footer.buttonObjsEdit = UiFind(home.uiPlayerEdit, "ButtonItems");
		footer.buttonBuyEdit = home.uiPlayerEdit.buttonBuy.GetComponent<Button>();
		footer.buttonEquipEdit = home.uiPlayerEdit.buttonEquip.GetComponent<Button>();
		footer.buttonUnlockEdit = home.uiPlayerEdit.buttonUnlock.GetComponent<Button>();
		footer.buttonBackMission = UiFind(home.uiMissions, "ButtonBack");
		footer.buttonRuletaMission = UiFind(home.uiMissions, "ButtonWheel");
		footer.buttonBackDraft = UiFind(draft, "ButtonBack");
	}

	// ---- the popup hub every scene holds ----

	public static UIGenericPopup BuildPopup()
	{
		// Each call builds a new GenericPopup tree. Every box starts hidden under the root, so
		// only the root is active when it returns.
		GameObject root = new GameObject("GenericPopup");
		root.SetActive(false);
		UIGenericPopup popup = root.AddComponent<UIGenericPopup>();

		popup.boss = BuildBoss(root);
		popup.popupGeneric = BuildPopupBox(root, "PopupGeneric");
		popup.popupDeletePlayer = BuildPopupBox(root, "PopupDeletePlayer");

		// In the lives box, wait, buy, video and close each call their On handler, and only the
		// video button is kept, as buttonVideo.
		UIGenericPopupLifes lifes = UiAdd<UIGenericPopupLifes>(root, "PopupLifes");
		lifes.textTitle = UiText(lifes.gameObject, "Title");
		lifes.textDescription = UiText(lifes.gameObject, "Description");
		lifes.textPrice = UiText(lifes.gameObject, "Price");
		UiAdd<Button>(lifes.gameObject, "ButtonWait").onClick.AddListener(lifes.OnWait);
		UiAdd<Button>(lifes.gameObject, "ButtonBuy").onClick.AddListener(lifes.OnBuy);
		lifes.buttonVideo = UiAdd<Button>(lifes.gameObject, "ButtonVideo");
		lifes.buttonVideo.onClick.AddListener(lifes.OnVideo);
		UiAdd<Button>(lifes.gameObject, "ButtonClose").onClick.AddListener(lifes.OnClose);
		lifes.gameObject.SetActive(false);
		popup.popupLifes = lifes;

		// The conversion and rank popups share the purchase box and add their own title and texts
		// to it.
		popup.popupConversion = BuildPurchaseBox(root, "PopupConversion");
		popup.conversionTitle = UiText(popup.popupConversion.gameObject, "Title");
		popup.conversionSoftOwned = UiText(popup.popupConversion.gameObject, "SoftOwned");
		popup.popupRankShow = BuildPurchaseBox(root, "PopupRankShow");
		popup.rankShowTitle = UiText(popup.popupRankShow.gameObject, "Title");
		popup.rankShowFrom = UiText(popup.popupRankShow.gameObject, "RankFrom");
		popup.rankShowTo = UiText(popup.popupRankShow.gameObject, "RankTo");

		popup.popupRateApp = UiChild(root, "PopupRateApp");
		UiAdd<Button>(popup.popupRateApp, "ButtonRate").onClick.AddListener(popup.OnRateAppOk);
		UiAdd<Button>(popup.popupRateApp, "ButtonLater").onClick.AddListener(popup.OnRateAppCancel);
		popup.popupRateApp.SetActive(false);

		popup.popupFriends = UiAdd<UIFriendsPopup>(root, "PopupFriends");
		popup.popupFriends.content = UiChild(popup.popupFriends.gameObject, "Content");
		UiAdd<Button>(popup.popupFriends.gameObject, "ButtonAccept").onClick.AddListener(popup.popupFriends.OnButtonAccept);
		UiAdd<Button>(popup.popupFriends.gameObject, "ButtonCancel").onClick.AddListener(popup.popupFriends.OnButtonCancel);
		// BoxFriend is the entry prefab kept as boxFriend and registered as
		// "MenuScenes/BoxFriend". The entry's whole object is its button, and Checkbox and
		// Checktick are plain children.
		GameObject friend = UiPrefab("BoxFriend");
		UIMCFriendsPopupEntry friendEntry = friend.AddComponent<UIMCFriendsPopupEntry>();
		friend.AddComponent<Button>().onClick.AddListener(friendEntry.OnClick);
		friendEntry.name = UiText(friend, "Name");
		friendEntry.icon = UiAdd<Image>(friend, "Icon").gameObject;
		friendEntry.checkbox = UiChild(friend, "Checkbox");
		friendEntry.checktick = UiChild(friend, "Checktick");
		popup.popupFriends.boxFriend = friend;
		popup.popupFriends.gameObject.SetActive(false);

		popup.loading = UiChild(root, "Loading");
		popup.loading.SetActive(false);

		UICurrencyShop shop = UiAdd<UICurrencyShop>(root, "Shop");
		shop.animator = shop.gameObject.AddComponent<Animator>();
		shop.items = new UICurrencyShopItem[6];
		for (int i = 0; i < shop.items.Length; i++)
		{
			UICurrencyShopItem item = UiAdd<UICurrencyShopItem>(shop.gameObject, "Item" + (i + 1));
			// tier is copied on each pass, so Item1 to Item6 call OnStoreClicked with 1 to 6. A
			// lambda over i itself would see its final value, 6, on every click and pass 7.
			int tier = i + 1;
			item.gameObject.AddComponent<Button>().onClick.AddListener(() => shop.OnStoreClicked(tier));
			item.textNumCoins = UiText(item.gameObject, "NumCoins");
			item.textPrice = UiText(item.gameObject, "Price");
			shop.items[i] = item;
		}
		UiButton(shop.gameObject, "ButtonClose", popup.HideShop);
		shop.gameObject.SetActive(false);
		popup.shop = shop;

		// The rewarded-item box and the tournament popup also start hidden, and the two currency
		// sprites are loaded from Icons.
		popup.itemRewarded = UiChild(root, "ItemRewarded");
		popup.itemRewardedText = UiText(popup.itemRewarded, "Text");
		UiButton(popup.itemRewarded, "ButtonClose", popup.closeItemRewarded);
		popup.itemRewarded.SetActive(false);

		popup.popupTorneo = UiChild(root, "PopupTorneo");
		popup.popupTorneo.SetActive(false);

		popup.spriteSoft = Resources.Load<Sprite>("Icons/softCur");
		popup.spriteHard = Resources.Load<Sprite>("Icons/hardCur");

		root.SetActive(true);
		return popup;
	}

	/// <summary>
	/// boss is set on the BossBGAnimEvents of the BG child. The Subject child, kept as g, carries
	/// an Animator and the subject image.
	/// </summary>
	static UIBoss BuildBoss(GameObject parent)
	{
		UIBoss boss = UiAdd<UIBoss>(parent, "Boss");
		boss.animBG = UiAdd<Animator>(boss.gameObject, "BG");
		boss.animBG.gameObject.AddComponent<BossBGAnimEvents>().boss = boss;
		boss.g = UiChild(boss.gameObject, "Subject");
		boss.g.AddComponent<Animator>();
		boss.imageSubject = boss.g.AddComponent<Image>();
		// The speech text has its own Animator. Continue is wired but not kept, while Skip is kept
		// as skipButton.
		boss.bocadillo_text = UiText(boss.gameObject, "Bocadillo");
		boss.animator_text = boss.bocadillo_text.gameObject.AddComponent<Animator>();
		UiButton(boss.gameObject, "ButtonContinue", boss.OnButtonContinue);
		boss.skipButton = UiAdd<Button>(boss.gameObject, "ButtonSkip");
		boss.skipButton.onClick.AddListener(boss.OnButtonSkip);
		boss.gameObject.SetActive(false);
		return boss;
	}

	/// <summary>
	/// The generic and delete-player popups share this box: a title, a description, OK, and a
	/// Cancel button kept as buttonCancel, which is a GameObject.
	/// </summary>
	static UIGenericPopupBox BuildPopupBox(GameObject parent, string name)
	{
		UIGenericPopupBox box = UiAdd<UIGenericPopupBox>(parent, name);
		box.textTitle = UiText(box.gameObject, "Title");
		box.textDescription = UiText(box.gameObject, "Description");
		UiAdd<Button>(box.gameObject, "ButtonOk").onClick.AddListener(box.OnOk);
		box.buttonCancel = UiButton(box.gameObject, "ButtonCancel", box.OnCancel);
		box.gameObject.SetActive(false);
		return box;
	}

	static UIGenericPurchasePopupBox BuildPurchaseBox(GameObject parent, string name)
	{
		// This box has no title of its own; the conversion and rank popups add theirs. The
		// available line has its own icon and text.
		UIGenericPurchasePopupBox box = UiAdd<UIGenericPurchasePopupBox>(parent, name);
		box.textDescription = UiText(box.gameObject, "Description");
		box.textCost = UiText(box.gameObject, "Cost");
		box.imgIcon = UiAdd<Image>(box.gameObject, "Icon");
		box.available_coins_icon = UiAdd<Image>(box.gameObject, "AvailableIcon");
		box.available_coins = UiText(box.gameObject, "Available");
		UiAdd<Button>(box.gameObject, "ButtonOk").onClick.AddListener(box.OnOk);
		UiAdd<Button>(box.gameObject, "ButtonCancel").onClick.AddListener(box.OnCancel);
		box.gameObject.SetActive(false);
		return box;
	}

	// ---- home screens ----

	static UIHeader BuildHeader(GameObject parent)
	{
		// This is the match scenes' header bar from GameHeader, with the menu's two tutorial
		// buttons added as its children.
		UIHeader header = GameHeader(parent, "UIHeader");
		TutorialHeader tutorial = header.gameObject.AddComponent<TutorialHeader>();
		tutorial.butRenmetra = UiAdd<Button>(header.gameObject, "ButtonRenmetra");
		tutorial.butMenu = UiAdd<Button>(header.gameObject, "ButtonMenu");
		return header;
	}

	// The career screen, the menu's root screen: BaseUI's back key exits the game from the screen
	// named "Arcade".
	static UIArcade BuildArcadeScreen(GameObject parent)
	{
		// Arcade is built with UiAdd, not UiScreen, so it is the one screen active when Home
		// wakes.
		UIArcade arcade = UiAdd<UIArcade>(parent, "Arcade");
		GameObject go = arcade.gameObject;
		arcade.imageEventsTime = UiAdd<Image>(go, "EventsTime");
		arcade.textEventsTime = UiText(arcade.imageEventsTime.gameObject, "Text");
		arcade.missionsIcon = UiChild(go, "MissionsIcon");
		arcade.imageMultiplayerTime = UiAdd<Image>(go, "MultiplayerTime");
		arcade.textMultiplayerTime = UiText(arcade.imageMultiplayerTime.gameObject, "Text");
		arcade.shopAlert = UiAdd<Image>(go, "ShopAlert");

		TutorialArcadeBody tutorial = go.AddComponent<TutorialArcadeBody>();
		tutorial.prefabMano = HandPrefab();
		tutorial.goAlert = UiChild(go, "Alert");
		tutorial.buttonPlay = UiAdd<Button>(go, "ButtonPlay");
		// Play only calls buttonPlay at this point; BuildArcade later adds the camera transition
		// to the same button.
		tutorial.buttonPlay.onClick.AddListener(arcade.buttonPlay);
		// Each of these buttons runs the arcade's own handler first and then ShowScreen to its
		// target.
		tutorial.buttonEvents = UiScreenButton(go, "ButtonEvents", arcade.buttonEvents, EHomeSrcreen.HS_GLOBAL_EVENTS);
		tutorial.buttonMulti = UiScreenButton(go, "ButtonMultiplayer", arcade.buttonMultiplayer, EHomeSrcreen.HS_MULTIPLAYER);
		tutorial.buttonTeam = UiScreenButton(go, "ButtonTeam", arcade.buttonTeam, EHomeSrcreen.HS_TEAMMANAGER);
		UiScreenButton(go, "ButtonMailbox", arcade.buttonMailbox, EHomeSrcreen.HS_MAILBOX);
		UiScreenButton(go, "ButtonShop", arcade.buttonShop, EHomeSrcreen.HS_SHOP);
		UiScreenButton(go, "ButtonMissions", arcade.buttonMissions, EHomeSrcreen.HS_DAILYMISSIONS);
		UiScreenButton(go, "ButtonAchievements", arcade.buttonAchievements, EHomeSrcreen.HS_ACHIEVEMENTS);
		UiScreenButton(go, "ButtonOptions", arcade.buttonOptions, EHomeSrcreen.HS_OPTIONS);
		arcade.tutorial = tutorial;
		return arcade;
	}

	static UISocial BuildSocial(GameObject parent)
	{
		// BoxSocial is the entry prefab kept as boxSocial, and its life button calls the entry's
		// SendLife.
		UISocial social = UiScreen<UISocial>(parent, "Social");
		social.content = UiChild(social.gameObject, "Content");
		GameObject box = UiPrefab("BoxSocial");
		UIMCSocial entry = box.AddComponent<UIMCSocial>();
		entry.name = UiText(box, "Name");
		entry.image = UiAdd<Image>(box, "Image");
		UiButton(box, "ButtonLife", entry.SendLife);
		social.boxSocial = box;
		UiScreenButton(social.gameObject, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return social;
	}

	// The achievement alert (Logros shows it where no toast is in the scene).
	static void BuildAlertAchievement(GameObject parent)
	{
		UIAlertAchievement alert = UiAdd<UIAlertAchievement>(parent, "AlertAchievement");
		alert.gameObject.AddComponent<Animator>();
		alert.titleObj = UiText(alert.gameObject, "Title");
		alert.descObj = UiText(alert.gameObject, "Description");
	}

	static UITeamManager BuildTeamManager(GameObject parent, Animator animBody)
	{
		// The five members and the closet are CustomizePlayer children, and the closet starts
		// hidden.
		UITeamManager team = UiScreen<UITeamManager>(parent, "TeamManager");
		GameObject go = team.gameObject;
		team.animBody = animBody;
		team.myTeam = UiChild(go, "MyTeam");
		team.player1 = UiAdd<CustomizePlayer>(team.myTeam, "Player1").gameObject;
		team.player2 = UiAdd<CustomizePlayer>(team.myTeam, "Player2").gameObject;
		team.player3 = UiAdd<CustomizePlayer>(team.myTeam, "Player3").gameObject;
		team.player4 = UiAdd<CustomizePlayer>(team.myTeam, "Player4").gameObject;
		team.player5 = UiAdd<CustomizePlayer>(team.myTeam, "Player5").gameObject;
		team.playerCloset = UiAdd<CustomizePlayer>(go, "PlayerCloset").gameObject;
		team.playerCloset.SetActive(false);

		team.playerUIButton = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = UiChild(team.myTeam, "Slot" + (i + 1));
			// n copies i so each slot's lambdas call deletePlayer and editPlayer with their own
			// index, from 0 to 4.
			int n = i;
			UiAdd<Button>(slot, "Block"); // opens the draft (BuildPlayerDraft)
			UiAdd<Button>(slot, "Delete").onClick.AddListener(() => team.deletePlayer(n));
			// Every slot has four edit buttons, and all of them call editPlayer(n). For example,
			// ButtonPlayerEditDos also opens the player edit, while ButtonPlayerEditEmptyDos does
			// not.
			foreach (string edit in new string[] { "ButtonPlayerEdit", "ButtonPlayerEditEmpty", "ButtonPlayerEditDos", "ButtonPlayerEditEmptyDos" })
			{
				Button button = UiAdd<Button>(slot, edit);
				button.onClick.AddListener(() => team.editPlayer(n));
				// A member's edit opens the player edit; an empty or locked slot's stays on the team.
				if (!edit.Contains("Empty"))
					button.onClick.AddListener(() => ShowScreen(UIHome.Instance, EHomeSrcreen.HS_PLAYER_EDIT));
			}
			// Load leaves slot 0, the user's own player, as built: only its member's edit.
			if (i == 0)
				foreach (string hidden in new string[] { "Block", "Delete", "ButtonPlayerEditEmpty", "ButtonPlayerEditEmptyDos" })
					slot.transform.Find(hidden).gameObject.SetActive(false);
			// The team and the tutorial both point at slot i, and BuildPlayerDraft later finds
			// each slot's Block child by name.
			team.playerUIButton[i] = slot;
		}

		TutorialTeam tutorial = go.AddComponent<TutorialTeam>();
		tutorial.prefabMano = HandPrefab();
		tutorial.buttonLegendary = UiAdd<Button>(go, "ButtonLegendary");
		tutorial.buttonBack = UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		// The tutorial's players map to slots 2, 3, 1, 4 and 0 in that order, so its player1 is
		// the third slot.
		tutorial.player1 = team.playerUIButton[2];
		tutorial.player2 = team.playerUIButton[3];
		tutorial.player3 = team.playerUIButton[1];
		tutorial.player4 = team.playerUIButton[4];
		tutorial.player5 = team.playerUIButton[0];
		team.tutorial = tutorial;
		return team;
	}

	static UIPlayerDraft BuildPlayerDraft(GameObject parent, UITeamManager team)
	{
		// Must run after BuildTeamManager, because it reads myTeam and playerUIButton and wires
		// each slot's Block.
		UIPlayerDraft draft = UiScreen<UIPlayerDraft>(parent, "PlayerDraft");
		GameObject go = draft.gameObject;
		draft.teamManager = team.gameObject;
		draft.myTeam = team.myTeam;
		draft.possibleBuys = UiChild(go, "PossibleBuys");
		// Three CustomizePlayer candidates sit under PossibleBuys, which starts hidden.
		UiAdd<CustomizePlayer>(draft.possibleBuys, "Player1");
		UiAdd<CustomizePlayer>(draft.possibleBuys, "Player2");
		UiAdd<CustomizePlayer>(draft.possibleBuys, "Player3");
		draft.possibleBuys.SetActive(false);
		draft.costBronzePlayer = UiText(go, "CostBronze");
		draft.costSilverPlayer = UiText(go, "CostSilver");
		draft.costGoldPlayer = UiText(go, "CostGold");
		draft.bronzeMastery = UiText(go, "MasteryBronze");
		draft.silverMastery = UiText(go, "MasterySilver");
		draft.goldMastery = UiText(go, "MasteryGold");
		draft.bronzeLevel = UiText(go, "LevelBronze");
		draft.silverLevel = UiText(go, "LevelSilver");
		draft.goldLevel = UiText(go, "LevelGold");

		TutorialDraft tutorial = go.AddComponent<TutorialDraft>();
		tutorial.prefabMano = HandPrefab();
		tutorial.rectBack = UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_TEAMMANAGER).GetComponent<RectTransform>();
		// Block opens the draft in the team's place.
		foreach (GameObject slot in team.playerUIButton)
		{
			Button block = slot.transform.Find("Block").GetComponent<Button>();
			// Block swaps the team screen for the draft directly, without ShowScreen, so "Screen"
			// and the missions footer stay as they were. showPossibleBuys runs second, when the
			// draft is already active.
			block.onClick.AddListener(() => { team.gameObject.SetActive(false); go.SetActive(true); });
			block.onClick.AddListener(draft.showPossibleBuys);
		}
		// The bronze, silver and gold buy buttons are kept by the tutorial as buttonBuy1 to
		// buttonBuy3.
		tutorial.buttonBuy1 = UiAdd<Button>(go, "ButtonBuyBronze");
		tutorial.buttonBuy1.onClick.AddListener(draft.buyBronzePlayer);
		tutorial.buttonBuy2 = UiAdd<Button>(go, "ButtonBuySilver");
		tutorial.buttonBuy2.onClick.AddListener(draft.buySilverPlayer);
		tutorial.buttonBuy3 = UiAdd<Button>(go, "ButtonBuyGold");
		tutorial.buttonBuy3.onClick.AddListener(draft.buyGoldPlayer);
		draft.tutorial = tutorial;
		return draft;
	}

	static UIShop BuildShop(GameObject parent)
	{
		// Six power-up rows and five consumable rows each have a buy button whose lambda passes
		// the row's copied index, from 0 upward.
		UIShop shop = UiScreen<UIShop>(parent, "Shop");
		GameObject go = shop.gameObject;
		shop.powerups_you_have = new Text[6];
		shop.powerups_cost = new Text[6];
		shop.powerups_bar_old = new Image[6];
		shop.powerups_bar_new = new Image[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject row = UiChild(go, "Powerup" + (i + 1));
			shop.powerups_you_have[i] = UiText(row, "YouHave");
			int n = i;
			Button buy = UiAdd<Button>(row, "ButtonBuy");
			buy.onClick.AddListener(() => shop.PurchasePowerupButton(n));
			shop.powerups_cost[i] = UiText(buy.gameObject, "Cost");
			shop.powerups_bar_old[i] = UiAdd<Image>(row, "BarOld");
			shop.powerups_bar_new[i] = UiAdd<Image>(row, "BarNew");
			// Each BarNew gets the children Bar2 to Bar5, four per row.
			for (int j = 2; j <= 5; j++)
				UiChild(shop.powerups_bar_new[i].gameObject, "Bar" + j);
		}
		shop.consumible_you_have = new Text[5];
		shop.consumible_cost = new Text[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject row = UiChild(go, "Consumable" + (i + 1));
			shop.consumible_you_have[i] = UiText(row, "YouHave");
			int n = i;
			Button buy = UiAdd<Button>(row, "ButtonBuy");
			buy.onClick.AddListener(() => shop.PurchaseItemButton(n));
			shop.consumible_cost[i] = UiText(buy.gameObject, "Cost");
			// The fifth consumable's buy button, at index 4, is also kept as buy_maxLifes.
			if (i == 4)
				shop.buy_maxLifes = buy;
		}
		shop.buttonViewVideo = UiAdd<Button>(go, "ButtonViewVideo");
		shop.buttonViewVideo.onClick.AddListener(shop.ViewVideo);
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return shop;
	}

	static UiMissions BuildMissions(GameObject parent, GameObject footerParent)
	{
		// Mission1 to Mission3 each have a hidden Complete twin, and with n = i - 1 their
		// ButtonEnabled claims reward 0 to 2.
		UiMissions missions = UiScreen<UiMissions>(parent, "DailyMissions");
		GameObject go = missions.gameObject;
		missions.pantallaActiva = UiChild(go, "PantallaActiva");
		missions.connectToFace = UiChild(go, "ConnectToFace");
		GameObject list = UiChild(go, "BoxList");
		for (int i = 1; i <= 3; i++)
		{
			GameObject mission = UiChild(list, "Mission" + i);
			UiText(UiChild(mission, "Title"), "Text");
			UiText(mission, "Time");
			UiAdd<Image>(UiChild(mission, "Detail"), "Icon");
			UiAdd<Button>(mission, "ButtonDisabled");
			int n = i - 1;
			UiAdd<Button>(mission, "ButtonEnabled").onClick.AddListener(() => missions.claimReward(n));
			UiText(mission, "Conditions");
			UiText(mission, "Progress");

			GameObject complete = UiChild(list, "Mission" + i + "Complete");
			UiText(UiChild(complete, "Title"), "Text");
			UiText(complete, "Time");
			UiAdd<Image>(UiChild(complete, "Detail"), "Icon");
			complete.SetActive(false);
		}

		UiButton(missions.connectToFace, "ButtonFacebook", missions.OnButtonFB);
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);

		// The missions footer is a hidden child of Footer, not Body, and ShowScreen shows it only
		// with the daily missions.
		UIFooMissions footer = UiScreen<UIFooMissions>(footerParent, "FooterMissions");
		footer.alertIcon = UiChild(footer.gameObject, "Alert");
		missions.footer = footer;

		TutorialDailyMisisons tutorial = go.AddComponent<TutorialDailyMisisons>();
		tutorial.prefabMano = HandPrefab();
		// ButtonWheel calls the footer's goToWheel, and its RectTransform is what the tutorial
		// points at.
		tutorial.rectWheel = UiButton(go, "ButtonWheel", footer.goToWheel).GetComponent<RectTransform>();
		missions.tutorial = tutorial;
		return missions;
	}

	static UIAchievements BuildAchievements(GameObject parent)
	{
		// BoxAchievement is the entry prefab. Its Button calls OnAccept, and Okay and Reward are
		// plain children.
		UIAchievements achievements = UiScreen<UIAchievements>(parent, "Achievements");
		GameObject go = achievements.gameObject;
		achievements.content = UiChild(go, "Content");
		achievements.buttonGoogle = UiButton(go, "ButtonGoogle", achievements.OnGoogleAchievements);
		achievements.buttonIOs = UiButton(go, "ButtonIOs", achievements.OnGamecenterAchievements);

		GameObject box = UiPrefab("BoxAchievement");
		UIMCAchievementEntry entry = box.AddComponent<UIMCAchievementEntry>();
		entry.name = UiText(box, "Name");
		entry.text = UiText(box, "Text");
		entry.price = UiText(box, "Price");
		entry.button = UiButton(box, "Button", entry.OnAccept);
		entry.okay = UiChild(box, "Okay");
		entry.reward = UiChild(box, "Reward");
		achievements.boxAchievement = box;
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return achievements;
	}

	static UIMailbox BuildMailbox(GameObject parent, GameObject footerParent)
	{
		// The mail counter lives in Footer and is the only entry in mailButtonCounters. In the
		// BoxMail prefab, the accept button in BoxLife and the play button both call OnAccept.
		UIMailbox mail = UiScreen<UIMailbox>(parent, "Mailbox");
		GameObject go = mail.gameObject;
		mail.content = UiChild(go, "Content");
		GameObject counter = UiChild(footerParent, "MailCounter");
		UiText(counter, "Text");
		mail.mailButtonCounters = new GameObject[] { counter };

		GameObject box = UiPrefab("BoxMail");
		UIMCMailEntry entry = box.AddComponent<UIMCMailEntry>();
		entry.friend = UiAdd<Image>(box, "Friend");
		entry.name = UiText(box, "Name");
		entry.text = UiText(box, "Text");
		entry.read = UiChild(box, "Read");
		entry.unread = UiChild(box, "Unread");
		entry.reward = UiText(box, "Reward");
		entry.rewardImg = UiAdd<Image>(box, "RewardImg");
		entry.buttonPlay = UiButton(box, "ButtonPlay", entry.OnAccept);
		entry.boxLife = UiChild(box, "BoxLife");
		UiButton(entry.boxLife, "ButtonAccept", entry.OnAccept);
		entry.boxAccept = UiChild(box, "BoxAccept");
		entry.buttonResend = UiButton(box, "ButtonResend", entry.OnResend);
		UiButton(box, "ButtonCancel", entry.OnCancell);
		entry.confeti = UiChild(box, "Confeti");
		// The entry's six reward icons load from Icons.
		entry.iconSoft = Resources.Load<Sprite>("Icons/softCur");
		entry.iconHard = Resources.Load<Sprite>("Icons/hardCur");
		entry.iconConsumible = Resources.Load<Sprite>("Icons/giftCons");
		entry.iconItem = Resources.Load<Sprite>("Icons/giftShirt");
		entry.iconPlayer = Resources.Load<Sprite>("Icons/playerBronze");
		entry.iconLife = Resources.Load<Sprite>("Icons/life");
		mail.boxMail = box;
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return mail;
	}

	static UIEvents BuildEvents(GameObject parent)
	{
		// The progress bar, the four rewards and the ranking all sit under EventActive, while the
		// Facebook button and FriendsActive sit beside it.
		UIEvents events = UiScreen<UIEvents>(parent, "Events");
		GameObject go = events.gameObject;
		events.eventTitle = UiText(go, "EventTitle");
		events.remainingTime = UiText(go, "RemainingTime");
		events.eventDescription = UiText(go, "EventDescription");
		events.eventActive = UiChild(go, "EventActive");
		events.boxInfo = UiChild(go, "BoxInfo");
		events.friendsActive = UiChild(go, "FriendsActive");
		UiButton(go, "ButtonFacebook", events.OnButtonFB);

		events.progressBar = UiChild(events.eventActive, "ProgressBar");
		// TextLvl1 to TextLvl4 sit on the bar, and only the Slider child's RectTransform is kept.
		for (int i = 1; i <= 4; i++)
			UiText(events.progressBar, "TextLvl" + i);
		events.sliderBar = UiChild(events.progressBar, "Slider").GetComponent<RectTransform>();
		events.reward1 = BuildEventReward(events.eventActive, "Reward1", "Text");
		events.reward2 = BuildEventReward(events.eventActive, "Reward2", "Text");
		events.reward3 = BuildEventReward(events.eventActive, "Reward3", "Text");
		events.reward4 = BuildEventReward(events.eventActive, "Reward4", "Text");

		GameObject ranking = UiChild(events.eventActive, "Ranking");
		events.ranksObj = BuildEventReward(ranking, "Rank", "TextRank");
		events.rankNumber = UiText(ranking, "RankNumber");
		events.rankingTitle = UiText(ranking, "RankingTitle");
		events.scoreTitle = UiText(ranking, "ScoreTitle");
		events.play = UiAdd<Button>(events.eventActive, "ButtonPlay");
		events.play.onClick.AddListener(events.goToMatch);
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return events;
	}

	static GameObject BuildEventReward(GameObject parent, string name, string tickText)
	{
		// A reward is a Tick with an icon and a tickText text, followed by RewardSoft and
		// RewardHard, each with an icon and a Text. The ranking passes "TextRank" where the
		// rewards pass "Text".
		GameObject reward = UiChild(parent, name);
		GameObject tick = UiChild(reward, "Tick");
		UiAdd<Image>(tick, "Icon");
		UiText(tick, tickText);
		foreach (string slot in new string[] { "RewardSoft", "RewardHard" })
		{
			GameObject r = UiChild(reward, slot);
			UiAdd<Image>(r, "Icon");
			UiText(r, "Text");
		}
		return reward;
	}

	static UIMultiplayer BuildMultiplayer(GameObject parent)
	{
		UIMultiplayer multi = UiScreen<UIMultiplayer>(parent, "Multiplayer");
		GameObject go = multi.gameObject;
		multi.tutorial = go.AddComponent<TutorialMultiplayer>();
		multi.boxList = UiChild(go, "BoxList");
		multi.content = UiChild(multi.boxList, "Content");
		multi.buttonFriends = UiButton(go, "ButtonFriends", multi.OnButtonFB);
		multi.buttonForGlory = UiButton(go, "ButtonForGlory", multi.OnButtonForGlory);
		multi.buttonForFun = UiButton(go, "ButtonForFun", multi.OnButtonForFun);

		UIPopupMatchInfo info = UiAdd<UIPopupMatchInfo>(go, "PopupMatchInfo");
		info.youScore = UiText(info.gameObject, "YouScore");
		info.rivalScore = UiText(info.gameObject, "RivalScore");
		info.textRival = UiText(info.gameObject, "TextRival");
		info.textRivalName = UiText(info.gameObject, "TextRivalName");
		info.textGained = UiText(info.gameObject, "TextGained");
		info.reward = UiChild(info.gameObject, "Reward");
		info.rivalImage = UiAdd<Image>(info.gameObject, "RivalImage");
		// Its controller shows it on "PopupShow"; a tap hides it.
		info.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
		{
			onSet = (popup, name) => { if (name == "PopupShow") popup.gameObject.SetActive(true); }
		};
		// A name other than "PopupShow" leaves the popup as it is, and the whole popup is its own
		// button.
		info.gameObject.AddComponent<Button>().onClick.AddListener(() => info.gameObject.SetActive(false));
		info.gameObject.SetActive(false);
		multi.popup = info.gameObject;

		// BoxMultiplayer is the log entry prefab. Its poke, play, delete and view buttons are
		// kept, and its Friend image is a button too.
		GameObject box = UiPrefab("BoxMultiplayer");
		UIMCMultiplayerEntry entry = box.AddComponent<UIMCMultiplayerEntry>();
		entry.name = UiText(box, "Name");
		entry.level = UiText(box, "Level");
		entry.reward = UiText(box, "Reward");
		entry.icon = UiChild(box, "Icon");
		entry.inArrow = UiChild(box, "InArrow");
		entry.outarrow = UiChild(box, "OutArrow");
		entry.resultWin = UiChild(box, "ResultWin");
		entry.resultLose = UiChild(box, "ResultLose");
		entry.modeGlory = UiChild(box, "ModeGlory");
		entry.modeFun = UiChild(box, "ModeFun");
		entry.buttonPoke = UiButton(box, "ButtonPoke", entry.OnButtonPoke);
		entry.buttonPlay = UiButton(box, "ButtonPlay", entry.OnButtonPlay);
		entry.buttonDelete = UiButton(box, "ButtonDelete", entry.OnButtonDelete);
		entry.buttonVer = UiButton(box, "ButtonVer", entry.OnButtonVer);
		entry.friend = UiAdd<Image>(box, "Friend");
		entry.friend.gameObject.AddComponent<Button>().onClick.AddListener(entry.OnButtonFriend);
		multi.boxLog = box;
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return multi;
	}

	static UIOptions BuildOptions(GameObject parent)
	{
		UIOptions options = UiScreen<UIOptions>(parent, "Options");
		GameObject go = options.gameObject;
		// Start blanks the 4th, 7th and 8th Text under the screen: the labels of the buttons it
		// hides.
		options.fb_button = UiAdd<Button>(go, "ButtonFacebook");
		options.fb_button.onClick.AddListener(options.fbButtonClick);
		options.fb_button_text = UiText(options.fb_button.gameObject, "Text");
		options.gplus_button = UiButton(go, "ButtonGoogle", options.gplusButtonClick);
		options.gplus_button_text = UiText(options.gplus_button, "Text");
		options.textQuality = UiText(go, "TextQuality");
		// In build order this is the 4th Text, and the Texts of ButtonFacebookOn and ButtonCredits
		// below are the 7th and 8th. Adding a Text above them shifts which ones Start blanks.
		UiText(UiAdd<Button>(go, "ButtonHelp").gameObject, "Text");
		options.textHand = UiText(go, "TextHand");
		UiText(UiAdd<Button>(go, "ButtonGoogleOn").gameObject, "Text");
		UiText(UiAdd<Button>(go, "ButtonFacebookOn").gameObject, "Text");
		UiText(UiButton(go, "ButtonCredits", options.creditsButtonClick), "Text");

		options.promo_code = UiAdd<InputField>(go, "PromoCode");
		UiButton(go, "ButtonPromoCode", options.promoCodeButtonClick);
		options.sound_toggle = UiAdd<Toggle>(go, "ToggleSound");
		options.sound_toggle.onValueChanged.AddListener(options.toggleSoundChange);
		// Quality shows as on when God.GetQualitySettings() returns 1. Hand shows as on when
		// "hand_isleft" is 1, which is also the default when the key is missing.
		Toggle[] quality = UiTogglePair(go, "ToggleQuality", "ToggleQualityOff", God.GetQualitySettings() == 1, options.toggleQualityChange);
		options.graphics_toggle = quality[0];
		options.graphics_toggleOff = quality[1];
		Toggle[] hand = UiTogglePair(go, "ToggleHandOn", "ToggleHandOff", PlayerPrefs.GetInt("hand_isleft", 1) == 1, options.ToggleHandChange);
		options.goToggleHandOn = hand[0].gameObject;
		options.gotoggleHandOff = hand[1].gameObject;
		options.sound_checkmark = UiAdd<Image>(go, "SoundCheckmark");
		options.toggle_background = new Sprite[0];
		options.checkmark_positions = new float[0];
		options.buttonRestore_iOS = UiButton(go, "ButtonRestore", options.OnRestore_iOS);
		UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE);
		return options;
	}

	// ---- the career screens ----

	static UIGlory BuildGlory(GameObject parent)
	{
		// Glory's arrows and Back serve the tutorial as well; the map's swipes and the camera's
		// cross-fade are added to them later, in BuildArcade.
		UIGlory glory = UiScreen<UIGlory>(parent, "Glory");
		GameObject go = glory.gameObject;
		glory.textWorld = UiText(go, "World");
		glory.textMedals = UiText(go, "Medals");
		// The arrows' own listener goes first, so the level select's lock has the last word.
		TutorialArrowSwipe arrows = go.AddComponent<TutorialArrowSwipe>();
		TutorialGloryBody tutorial = go.AddComponent<TutorialGloryBody>();
		tutorial.prefabMano = HandPrefab();
		tutorial.buttonArrowLeft = arrows.butArrowLeft = UiAdd<Button>(go, "ArrowLeft");
		tutorial.buttonArrowRight = arrows.butArrowRight = UiAdd<Button>(go, "ArrowRight");
		tutorial.rectBack = UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_ARCADE).GetComponent<RectTransform>(); // and the camera's way back (BuildArcade)
		glory.tutorial = tutorial;
		return glory;
	}

	static UIPlayerSelect BuildPlayerSelect(GameObject parent)
	{
		UIPlayerSelect select = UiScreen<UIPlayerSelect>(parent, "PlayerSelect");
		GameObject go = select.gameObject;
		select.textMissionName = UiText(go, "MissionName");
		select.textMissionDes = UiText(go, "MissionDes");
		select.textLifes = UiText(go, "Lifes");
		select.boxEntryPrice = UiChild(go, "EntryPrice");
		select.textEntryPrice = UiText(select.boxEntryPrice, "Text");
		select.textPlayerName = UiText(go, "PlayerName");
		select.textPlayerLevel = UiText(go, "PlayerLevel");
		select.textMastery = UiText(go, "Mastery");
		select.textPowerChangePrice = UiText(go, "PowerChangePrice");
		select.textItems = new Text[3];
		select.toggleItems = new Toggle[3];
		for (int i = 0; i < 3; i++)
		{
			// The toggles are named Item0 to Item2, counting from zero, and each has a Quantity
			// text. The tutorial's precision rect is Item1.
			select.toggleItems[i] = UiAdd<Toggle>(go, "Item" + i);
			select.textItems[i] = UiText(select.toggleItems[i].gameObject, "Quantity");
		}

		UiButton(go, "ButtonNextPlayer", select.OnButtonNextPlayer);
		UiButton(go, "ButtonPreviousPlayer", select.OnButtonPreviousPlayer);
		// Back goes where the player select was opened from, as the body's "Screen" tells: the
		// multiplayer or events screen, else the map.
		UiButton(go, "ButtonBack", () =>
		{
			// For example, Screen 1 returns to the multiplayer screen and 2 to the events screen,
			// while 0, 3, 5 or any other value goes to Glory.
			int from = UIHome.Instance.animBody.GetInteger("Screen");
			ShowScreen(UIHome.Instance, from == 1 || from == 2 ? screenNumbers[from] : EHomeSrcreen.HS_GLORY);
		});
		UiAdd<Button>(go, "ButtonItems");
		GameObject boxItem = UiChild(go, "BoxItem");
		TutorialBoxItem tutorialItem = boxItem.AddComponent<TutorialBoxItem>();
		tutorialItem.buttonEquip = UiAdd<Button>(boxItem, "ButtonEquip");
		tutorialItem.rectContinue = UiChild(boxItem, "Continue").GetComponent<RectTransform>();
		tutorialItem.prefabMano = HandPrefab();

		TutorialPlayerSelectBody tutorial = go.AddComponent<TutorialPlayerSelectBody>();
		tutorial.prefabMano = HandPrefab();
		// Play and power change are wired to the select's handlers, and the tutorial keeps only
		// their RectTransforms.
		tutorial.rectPlay = UiButton(go, "ButtonPlay", select.OnButtonPlay).GetComponent<RectTransform>();
		tutorial.rectPrecision = select.toggleItems[1].GetComponent<RectTransform>();
		tutorial.rectPowerChange = UiButton(go, "ButtonPowerChange", select.OnButtonPowerChange).GetComponent<RectTransform>();
		tutorial.rectEnergy = UiChild(go, "Energy").GetComponent<RectTransform>();
		tutorial.itemA1 = UiAdd<Button>(go, "ItemA1");
		tutorial.itemA2 = UiAdd<Button>(go, "ItemA2");
		tutorial.itemA3 = UiAdd<Button>(go, "ItemA3");
		tutorial.itemB1 = UiAdd<Button>(go, "ItemB1");
		tutorial.itemB2 = UiAdd<Button>(go, "ItemB2");
		tutorial.itemB3 = UiAdd<Button>(go, "ItemB3");
		tutorial.itemC1 = UiAdd<Button>(go, "ItemC1");
		tutorial.itemC2 = UiAdd<Button>(go, "ItemC2");
		tutorial.itemC3 = UiAdd<Button>(go, "ItemC3");
		select.tutorialPlayerSelect = tutorial;
		return select;
	}

	static UIPlayerEdit BuildPlayerEdit(GameObject parent)
	{
		UIPlayerEdit edit = UiScreen<UIPlayerEdit>(parent, "PlayerEdit");
		GameObject go = edit.gameObject;
		edit.playerCustom = UiAdd<CustomizePlayer>(go, "PlayerCloset");
		edit.inputName = UiAdd<InputField>(go, "InputName");
		edit.inputNumber = UiAdd<InputField>(go, "InputNumber");
		edit.inputName.onEndEdit.AddListener(text => edit.OnEndEditName());
		edit.inputNumber.onEndEdit.AddListener(text => edit.OnEndEditNumber());
		edit.panelItems = UiChild(go, "Items");
		edit.panelPowers = UiChild(go, "Powers");
		UiButton(go, "ButtonItems", edit.OnButtonItems);
		UiButton(go, "ButtonPowers", edit.OnButtonPowers);
		edit.xp = UiAdd<UIXP>(go, "XP");
		edit.xp.animator = edit.xp.gameObject.AddComponent<Animator>();
		edit.xp.mastery = UiText(edit.xp.gameObject, "Mastery");
		edit.xp.levelCurrent = UiText(edit.xp.gameObject, "LevelCurrent");
		edit.xp.levelNext = UiText(edit.xp.gameObject, "LevelNext");
		edit.xp.levelBar = UiAdd<Image>(edit.xp.gameObject, "Bar");
		edit.xp.iconLevel = UiAdd<Image>(edit.xp.gameObject, "Icon");
		// The rank icons are in bronze, silver, gold order.
		edit.xp.iconLevelSprites = new Sprite[] { Resources.Load<Sprite>("Icons/rankBronze"), Resources.Load<Sprite>("Icons/rankSilver"), Resources.Load<Sprite>("Icons/rankGold") };
		UiButton(edit.xp.gameObject, "ButtonRankUp", edit.xp.OnButtonRankUp);
		edit.textItemType = UiText(go, "ItemType");
		edit.textItemBenefit = UiText(go, "ItemBenefit");
		edit.textPrice = UiText(go, "Price");
		edit.imagePrice = UiAdd<Image>(go, "PriceIcon");
		edit.textLockedLevel = UiText(go, "LockedLevel");
		edit.buttonBuy = UiButton(go, "ButtonBuy", edit.OnButtonBuy);
		// Unlock and Buy both call OnButtonBuy. The tutorial footer reaches the buy, equip and
		// unlock buttons through these fields.
		edit.buttonUnlock = UiButton(go, "ButtonUnlock", edit.OnButtonBuy);
		edit.buttonEquip = UiButton(go, "ButtonEquip", edit.OnButtonEquip);
		edit.equipped = UiChild(go, "Equipped");

		TutorialPlayerEdit tutorial = go.AddComponent<TutorialPlayerEdit>();
		tutorial.buttons = new Button[8];
		// Tab0 to Tab7 each pass their copied index to OnButtonItemType, and Tab7 is also the
		// tutorial's ball rect.
		for (int i = 0; i < 8; i++)
		{
			int n = i;
			tutorial.buttons[i] = UiAdd<Button>(go, "Tab" + i);
			tutorial.buttons[i].onClick.AddListener(() => edit.OnButtonItemType(n));
		}
		tutorial.rectBall = tutorial.buttons[7].GetComponent<RectTransform>();
		tutorial.prefabMano = HandPrefab();
		tutorial.inputName = edit.inputName;
		tutorial.inputNumber = edit.inputNumber;
		tutorial.buttonName = UiAdd<Button>(go, "ButtonName");
		tutorial.buttonNumber = UiAdd<Button>(go, "ButtonNumber");
		tutorial.nameEventTrigger = go.AddComponent<UnityEngine.EventSystems.EventTrigger>();
		tutorial.buttonArrowLeft = UiAdd<Button>(go, "ArrowLeft");
		tutorial.buttonArrowLeft.onClick.AddListener(edit.OnButtonPreviousItem);
		tutorial.buttonArrowRight = UiAdd<Button>(go, "ArrowRight");
		tutorial.buttonArrowRight.onClick.AddListener(edit.OnButtonNextItem);
		tutorial.rectEquip = edit.buttonEquip.GetComponent<RectTransform>();
		tutorial.rectBack = UiScreenButton(go, "ButtonBack", null, EHomeSrcreen.HS_TEAMMANAGER).GetComponent<RectTransform>();
		tutorial.rectChangeInfo = UiChild(go, "ChangeInfo").GetComponent<RectTransform>();
		edit.tutorial = tutorial;
		return edit;
	}

	static UILeaderboard BuildLeaderboard(GameObject parent)
	{
		UILeaderboard leaderboard = UiScreen<UILeaderboard>(parent, "Leaderboard");
		GameObject go = leaderboard.gameObject;
		leaderboard.textGold = UiText(go, "Gold");
		leaderboard.textSilver = UiText(go, "Silver");
		leaderboard.textBronze = UiText(go, "Bronze");
		leaderboard.textScore = UiText(go, "Score");
		leaderboard.textPosition = UiText(go, "Position");
		return leaderboard;
	}

	static UILeaderboardEvents BuildLeaderboardEvents(GameObject parent)
	{
		UILeaderboardEvents leaderboard = UiScreen<UILeaderboardEvents>(parent, "LeaderboardEvents");
		GameObject go = leaderboard.gameObject;
		leaderboard.textTitle = UiText(go, "Title");
		leaderboard.textMyScore = UiText(go, "MyScore");
		leaderboard.textScore = UiText(go, "Score");
		leaderboard.textPosition = UiText(go, "Position");
		return leaderboard;
	}

	// ---- the career map ----

	// The world pieces MainArcadeController loads from Resources ("Prefabs/" + name), each with a
	// road of five level nodes for every road kind (Campaign.GuiType) the worlds use.
	static readonly string[] arcadePieces = { "Street_legend_formenus", "streetNew_formenus", "slums_formenus", "gym_formenus", "pavilion_formenus" };

	static void ArcadePieces()
	{
		// roads is one more than the highest GuiType in God.arcadeData, and at least 1. For
		// example, GuiTypes 0, 2 and 1 give 3 roads, and empty data gives 1.
		int roads = 1;
		foreach (Campaign c in God.arcadeData)
			roads = System.Math.Max(roads, c.GuiType + 1);

		foreach (string name in arcadePieces)
		{
			string path = "Prefabs/" + name;
			// A piece already registered is kept as it is, with the roads it was built with.
			if (Host.Prefabs.ContainsKey(path) && Host.Prefabs[path] != null)
				continue;
			GameObject piece = new GameObject(name);
			Host.Prefabs[path] = piece;
			UiAdd<Canvas>(piece, "RoadToGlory");
			ArcadeController arcade = piece.AddComponent<ArcadeController>();
			arcade.roads = new RoadArcadeController[roads];
			for (int r = 0; r < roads; r++)
			{
				RoadArcadeController road = UiAdd<RoadArcadeController>(piece, "Road" + r);
				road.levels = new LevelArcadeController[5];
				for (int i = 0; i < 5; i++)
				{
					GameObject node = UiChild(road.gameObject, "Level" + (i + 1));
					// The nodes step 4 units along local x: 0, 4, 8, 12, 16.
					node.transform.localPosition = new Vector3(i * 4, 0, 0);
					road.levels[i] = node.AddComponent<LevelArcadeController>();
					// A node is tapped on its open states only.
					foreach (string state in new string[] { "Disabled", "Enabled", "Bronze", "Silver", "Gold" })
					{
						GameObject s = UiChild(node, state);
						UiText(s, "Text");
						// Only Disabled starts shown, so a node has no active button until one of
						// its other states is shown.
						s.SetActive(state == "Disabled");
						if (state != "Disabled")
							s.AddComponent<Button>().onClick.AddListener(road.levels[i].OnButtonClick);
					}
				}
				arcade.roads[r] = road;
			}
		}
	}

	// The career map and the menu camera that crosses over to it.
	static MainArcadeController BuildArcade(UIHome home)
	{
		// The map and the camera are separate roots, each kept inactive until its fields and
		// listeners are set. This needs the glory and arcade tutorials to be built, and it runs
		// ArcadePieces first so the five piece prefabs exist.
		ArcadePieces();
		GameObject go = new GameObject("ArcadeMap");
		go.SetActive(false);
		MainArcadeController arcade = go.AddComponent<MainArcadeController>();
		arcade.prefabStreet = arcadePieces[0];
		arcade.prefabStreetNew = arcadePieces[1];
		arcade.prefabSwag = arcadePieces[2];
		arcade.prefabGym = arcadePieces[3];
		arcade.prefabStadium = arcadePieces[4];
		arcade.input = go.AddComponent<InputManager>();
		arcade.tutorialArcadeC = go.AddComponent<TutorialArcadeController>();
		arcade.cameraArcade = UiAdd<Camera>(go, "CameraArcade");
		arcade.player = UiAdd<PlayerArcadeMenuController>(go, "PlayerMarker");
		arcade.player.customizer = arcade.player.gameObject.AddComponent<CustomizePlayer>();
		// The level select's arrows show the world before or after, as the swipes do.
		home.uiGlory.tutorial.buttonArrowLeft.onClick.AddListener(arcade.RightSwipe);
		home.uiGlory.tutorial.buttonArrowRight.onClick.AddListener(arcade.LeftSwipe);
		go.SetActive(true);

		GameObject camera = new GameObject("CameraMain");
		camera.SetActive(false);
		camera.AddComponent<Camera>();
		CameraMainController main = camera.AddComponent<CameraMainController>();
		main.uiBodyAnimator = home.animBody;
		main.uiFooterAnimator = home.animFooter;
		main.uiHeaderAnimator = home.animHeader;
		main.mainArcade = arcade;
		main.cameraArcade = arcade.cameraArcade;
		main.tutorialMainC = camera.AddComponent<TutorialMainCamera>();
		main.animator = camera.AddComponent<Animator>();
		// Play gets the camera transition after the arcade's own buttonPlay, and Glory's Back gets
		// CrossFadeMain after its ShowScreen to the arcade.
		home.uiArcade.tutorial.buttonPlay.onClick.AddListener(main.BeginCameraArcadeTransition);
		UiFind(home.uiGlory, "ButtonBack").onClick.AddListener(main.CrossFadeMain);
		camera.SetActive(true);
		return arcade;
	}

	// The player models CustomizePlayer loads from Resources ("Prefabs/Players/" + the avatar's
	// model, or the generic one by gender), where no other scene has put them yet.
	public static void PlayerModels()
	{
		// The names are GenericMale, GenericFemale and every AvatarEdit.MODEL name except GENERIC,
		// so a path looks like "Prefabs/Players/GenericMale". A path that already holds a non-null
		// prefab is skipped.
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
		names.Add("GenericMale");
		names.Add("GenericFemale");
		foreach (AvatarEdit.MODEL m in System.Enum.GetValues(typeof(AvatarEdit.MODEL)))
			if (m != AvatarEdit.MODEL.GENERIC)
				names.Add(m.ToString());

		foreach (string name in names)
		{
			string path = "Prefabs/Players/" + name;
			if (Host.Prefabs.ContainsKey(path) && Host.Prefabs[path] != null)
				continue;
			GameObject prefab = new GameObject(name);
			Host.Prefabs[path] = prefab;
			PlayerModel model = prefab.AddComponent<PlayerModel>();
			model.animator = prefab.AddComponent<Animator>();
			model.renderer = UiChild(prefab, "Body").AddComponent<Renderer>();
			model.renderer.material = new Material();
			// Only the two generic models get a Shirt renderer. Every model gets a Body renderer,
			// an Animator and a HandBone.
			if (name.StartsWith("Generic"))
			{
				model.shirtRenderer = UiChild(prefab, "Shirt").AddComponent<Renderer>();
				model.shirtRenderer.material = new Material();
			}
			model.ballBone = UiChild(prefab, "HandBone").transform;
		}
	}

	// The tutorial's pointing hand: a prefab whose first child plays the tap animation.
	static GameObject HandPrefab()
	{
		// Each call makes a new Mano, so every tutorial gets its own, and the entry
		// "MenuScenes/Mano" holds only the latest.
		GameObject mano = UiPrefab("Mano");
		UiChild(mano, "Hand").AddComponent<Animator>();
		return mano;
	}

	// ---- small builders (the match scenes use them too) ----

	// An asset the screens instantiate (a prefab set in the inspector).
	static GameObject UiPrefab(string name)
	{
		// The prefab is registered under "MenuScenes/" + name, and a later prefab with the same
		// name replaces the entry. The object is neither hidden nor parented.
		GameObject prefab = new GameObject(name);
		Host.Prefabs["MenuScenes/" + name] = prefab;
		return prefab;
	}

	public static GameObject UiChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting with worldPositionStays false keeps the child's local position at zero under
		// its parent. Under an inactive parent, the new child stays inactive in the hierarchy.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	public static T UiAdd<T>(GameObject parent, string name) where T : Component
	{
		// Every call makes a new child, so two calls with the same name give two siblings.
		return UiChild(parent, name).AddComponent<T>();
	}

	// A button wired to the handler its script offers, as the scene file wires it.
	static GameObject UiButton(GameObject parent, string name, UnityEngine.Events.UnityAction handler)
	{
		Button button = UiAdd<Button>(parent, name);
		button.onClick.AddListener(handler);
		return button.gameObject;
	}

	// A button that opens another screen of the menu: its script's tracker, if any, then what its
	// clip would do (ShowScreen).
	static Button UiScreenButton(GameObject screen, string name, UnityEngine.Events.UnityAction tracker, EHomeSrcreen target)
	{
		Button button = UiAdd<Button>(screen, name);
		if (tracker != null)
			button.onClick.AddListener(tracker);
		// target is captured on each call, while UIHome.Instance is read when the button is
		// clicked, not when it is built.
		button.onClick.AddListener(() => ShowScreen(UIHome.Instance, target));
		return button;
	}

	// The body's screen each screen change shows.
	static readonly System.Collections.Generic.Dictionary<EHomeSrcreen, string> screenNames = new System.Collections.Generic.Dictionary<EHomeSrcreen, string>
	{
		{ EHomeSrcreen.HS_ARCADE, "Arcade" }, { EHomeSrcreen.HS_GLORY, "Glory" }, { EHomeSrcreen.HS_TEAMMANAGER, "TeamManager" },
		{ EHomeSrcreen.HS_PLAYER_EDIT, "PlayerEdit" }, { EHomeSrcreen.HS_SHOP, "Shop" }, { EHomeSrcreen.HS_DAILYMISSIONS, "DailyMissions" },
		{ EHomeSrcreen.HS_ACHIEVEMENTS, "Achievements" }, { EHomeSrcreen.HS_MAILBOX, "Mailbox" }, { EHomeSrcreen.HS_GLOBAL_EVENTS, "Events" },
		{ EHomeSrcreen.HS_MULTIPLAYER, "Multiplayer" }, { EHomeSrcreen.HS_OPTIONS, "Options" }, { EHomeSrcreen.HS_PLAYER_SELECT, "PlayerSelect" },
		{ EHomeSrcreen.HS_SOCIAL, "Social" },
	};

	// The body's "Screen" of the screens that CameraMainController's routes set it for.
	static readonly System.Collections.Generic.Dictionary<int, EHomeSrcreen> screenNumbers = new System.Collections.Generic.Dictionary<int, EHomeSrcreen>
	{
		{ 0, EHomeSrcreen.HS_ARCADE }, { 1, EHomeSrcreen.HS_MULTIPLAYER }, { 2, EHomeSrcreen.HS_GLOBAL_EVENTS }, { 3, EHomeSrcreen.HS_TEAMMANAGER }, { 5, EHomeSrcreen.HS_GLORY },
	};

	// The screen each clip or trigger the scripts set on the body brings in.
	static readonly System.Collections.Generic.Dictionary<string, EHomeSrcreen> bodyClips = new System.Collections.Generic.Dictionary<string, EHomeSrcreen>
	{
		{ "GloryIn", EHomeSrcreen.HS_GLORY }, { "PlayerSelectIn", EHomeSrcreen.HS_PLAYER_SELECT }, { "PlayerEditIn", EHomeSrcreen.HS_PLAYER_EDIT },
		{ "TeamLeftIn", EHomeSrcreen.HS_TEAMMANAGER }, { "ArcadeToTeam", EHomeSrcreen.HS_TEAMMANAGER }, { "FromPlayerDraft", EHomeSrcreen.HS_TEAMMANAGER },
		{ "ArcadeToMultiplayer", EHomeSrcreen.HS_MULTIPLAYER }, { "MultiplayerLeftIn", EHomeSrcreen.HS_MULTIPLAYER },
		{ "EventsRightIn", EHomeSrcreen.HS_GLOBAL_EVENTS }, { "DailyMissionsIn", EHomeSrcreen.HS_DAILYMISSIONS },
	};

	// The body's controller: from its entry state "PreIntro" it goes on to "Intro" once a frame has
	// run; each clip, trigger or "Screen" the scripts set brings in its screen, unless it is shown.
	static RuntimeAnimatorController BodyController(UIHome home)
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.exits["PreIntro"] = "Intro";
		controller.onSet = (body, name) =>
		{
			// The intro clip's event fills the header each time the menu comes in.
			if (name == "Intro")
				body.GetComponent<EventsUI>().UpdateHeader();
			// Screen is looked up by its integer in screenNumbers, and any other name in
			// bodyClips. For example, Screen 5 and "GloryIn" both bring in Glory, while Screen 4
			// or an unknown clip does nothing.
			EHomeSrcreen target;
			// The activeSelf test skips a screen that is already shown. ShowScreen activates the
			// screen before it sets "Screen", so a set that comes from it finds the screen shown
			// and stops there.
			if (name == "Screen" ? screenNumbers.TryGetValue(body.GetInteger(name), out target) : bodyClips.TryGetValue(name, out target))
				if (!body.transform.Find(screenNames[target]).gameObject.activeSelf)
					ShowScreen(home, target);
		};
		return controller;
	}

	// What a screen change's clip does: the body shows only the screen it opens, the daily missions
	// with their footer; a screen with a number sets it as "Screen" (then the team comes in as
	// CameraMainController's route brings it, by showMyTeam); the clip's last event tells the body's
	// EventsUI, but for the player select's: who opens it fills it.
	public static void ShowScreen(UIHome home, EHomeSrcreen target)
	{
		// Every Body child except the target's named screen is hidden; for example, HS_GLORY
		// leaves only Glory active.
		foreach (Transform screen in home.animBody.transform)
			screen.gameObject.SetActive(screen.name == screenNames[target]);
		home.uiMissions.footer.gameObject.SetActive(target == EHomeSrcreen.HS_DAILYMISSIONS);
		// Only targets in screenNumbers set "Screen", on both body and footer. For example,
		// HS_GLORY sets 5, while HS_SHOP sets nothing and the old value stays.
		foreach (System.Collections.Generic.KeyValuePair<int, EHomeSrcreen> number in screenNumbers)
			if (number.Value == target)
			{
				home.animBody.SetInteger("Screen", number.Key);
				home.animFooter.SetInteger("Screen", number.Key);
			}
		if (target == EHomeSrcreen.HS_TEAMMANAGER)
			home.uiTeamManager.showMyTeam();
		// UpdateDataBody runs last, after the screen, the footer and "Screen" are set and after
		// showMyTeam has run.
		if (target != EHomeSrcreen.HS_PLAYER_SELECT)
			home.animBody.GetComponent<EventsUI>().UpdateDataBody(target);
	}

	// A pair of toggles UpdateData shows one of, by the saved value: both carry that value, so a tap
	// on the one shown always sends the other, and the hidden one follows.
	static Toggle[] UiTogglePair(GameObject parent, string on, string off, bool value, UnityEngine.Events.UnityAction<bool> handler)
	{
		Toggle[] pair = { UiAdd<Toggle>(parent, on), UiAdd<Toggle>(parent, off) };
		for (int i = 0; i < 2; i++)
		{
			Toggle toggle = pair[i], other = pair[1 - i];
			toggle.isOn = value;
			toggle.onValueChanged.AddListener(isOn =>
			{
				// The hidden toggle's listener stops here, so setting other.isOn below never loops
				// back. For example, tapping the shown toggle off sets the hidden one off, its
				// listener returns, and the handler runs once with false.
				if (!toggle.gameObject.activeSelf)
					return;
				other.isOn = isOn;
				handler(isOn);
			});
		}
		return pair;
	}

	static Button UiFind(Component screen, string path)
	{
		return screen.transform.Find(path).GetComponent<Button>();
	}

	static Text UiText(GameObject parent, string name)
	{
		return UiAdd<Text>(parent, name);
	}

	static Text[] UiTexts(GameObject parent, string name, int n)
	{
		// The names start from name + 0, so UiTexts(go, "Power", 3) gives Power0, Power1 and
		// Power2.
		Text[] texts = new Text[n];
		for (int i = 0; i < n; i++)
			texts[i] = UiText(parent, name + i);
		return texts;
	}

	// A screen of the home menu, hidden until shown.
	static T UiScreen<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = UiChild(parent, name);
		// The screen is hidden before its component is added, so, as with GsObject's roots, the
		// script wakes only when the screen is first shown, by which time its fields are set.
		go.SetActive(false);
		return go.AddComponent<T>();
	}
}
