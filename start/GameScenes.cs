/*
 * Builds the match and prize-wheel scenes in code, one GameObject tree per scene, and registers
 * the builders by scene name. A match builder starts with MatchRoot, adds its players and the
 * pieces of its kind, and ends with FinishMatch, which adds the cutscenes and the HUD; the wheel
 * builds its own root and finishes itself. Every root goes through GsObject, which keeps it
 * inactive in gsRoots until GsActivate switches all of them on in creation order, so every field
 * is wired before any script wakes. The shared prefabs (player models, the ball) are registered
 * once in Host.Prefabs and reused by later builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The host's part of the match scenes "game_singleplayer", "game_singleplayer_vs", "game_3p",
// "game_oneonone" and of the prize wheel's "scene_loteria" (what their scene files hold): the court,
// the players and their models, the cameras, the HUD and the Game object whose inspector fields
// point at them. The game's own scripts do the rest: Game.Start reads God.matchToPlay and starts
// the match.
public static partial class Scenes
{
	// The hoop stands over the origin; the players shoot from the +x side.
	static readonly Vector3 HoopPosition = new Vector3(0f, 3.05f, 0f);

	/// <summary>
	/// Each entry wraps its builder in a lambda, so nothing is built here; the scene is built anew
	/// each time its entry is invoked.
	/// </summary>
	public static void RegisterGameScenes()
	{
		Host.Scenes["game_singleplayer"] = () => GameSinglePlayer();
		Host.Scenes["game_singleplayer_vs"] = () => GameSinglePlayerVs();
		Host.Scenes["game_3p"] = () => GameThreePoint();
		Host.Scenes["game_oneonone"] = () => GameOneOnOne();
		Host.Scenes["scene_loteria"] = () => SceneLoteria();
	}

	// Builds, in the current scene, the match scene SceneJumper would load for m and sets m as the
	// match to play. Game.Start takes it on the next frame.
	public static Game BuildMatch(Match m)
	{
		God.matchToPlay = m;
		MatchData d = m.MatchData;
		// The ghost test comes first and wins over matchType, so a Multiplayer match with a Ghost
		// gets the two-player vs scene even when it is OneonOne. Without a Ghost it falls through
		// to the matchType tests, and any type not listed gets the one-player scene.
		if (d.GameType == MatchData.EGameType.Multiplayer && d.Ghost != null)
			return GameSinglePlayerVs();
		if (d.matchType == MatchData.MatchType.OneonOne)
			return GameOneOnOne();
		if (d.matchType == MatchData.MatchType.ThreePoints)
			return GameThreePoint();
		if (d.matchType == MatchData.MatchType.ShootContestVS)
			return GameSinglePlayerVs();
		return GameSinglePlayer();
	}

	/// <summary>
	/// One controlled player at (9, 0, -1) and an empty Team2 that is not null, so FinishMatch and
	/// the game's scripts see Team2.Length as 0.
	/// </summary>
	public static Game GameSinglePlayer()
	{
		Game game = MatchRoot();
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(9f, 0f, -1f)) };
		game.Team2 = new PlayerStateController[0];
		return FinishMatch(game);
	}

	/// <summary>
	/// Two players stand side by side at x = 9, on z = -1 and z = 1. Only Player1 is built with
	/// isControlled true.
	/// </summary>
	public static Game GameSinglePlayerVs()
	{
		Game game = MatchRoot();
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(9f, 0f, -1f)) };
		game.Team2 = new PlayerStateController[] { GamePlayer("Player2", false, new Vector3(9f, 0f, 1f)) };
		return FinishMatch(game);
	}

	public static Game GameThreePoint()
	{
		Game game = MatchRoot();
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(9f, 0f, -1f)) };
		game.Team2 = new PlayerStateController[0];

		// Five carts along the three-point line, five balls each; the fifth is the striped money
		// ball.
		GameObject carts = GsObject("Carts");
		game.carts = new BallCart[5];
		for (int i = 0; i < 5; i++)
		{
			// The angles are -80, -40, 0, 40 and 80 degrees around the hoop, at radius 6.75. For
			// example, i = 0 gives about (1.17, 0, -6.65) and i = 2 gives (6.75, 0, 0), on the
			// players' +x side.
			float angle = (-80f + 40f * i) * Mathf.Deg2Rad;
			Vector3 pos = new Vector3(6.75f * (float)System.Math.Cos(angle), 0f, 6.75f * (float)System.Math.Sin(angle));
			// The carts hang under the inactive Carts root, so they wake with it in GsActivate.
			BallCart cart = UiAdd<BallCart>(carts, "Cart" + (i + 1));
			game.carts[i] = cart;
			cart.transform.position = pos;
			cart.balls = new List<Ball>();
			for (int j = 0; j < 5; j++)
			{
				// j = 4 is the fifth ball, named StrippedBall; the others are Ball1 to Ball4. All
				// start hidden, one unit above their cart.
				Ball b = GsBall(cart.gameObject, j == 4 ? "StrippedBall" : "Ball" + (j + 1));
				b.transform.position = pos + Vector3.up;
				b.gameObject.SetActive(false);
				cart.balls.Add(b);
			}
		}
		// This replaces the (5, 0, -1) that Court set: the player starts 0.8 beside the first
		// cart, at about (1.97, 0, -6.65). It has to follow the cart loop, which is what places
		// carts[0].
		game.startingShoot1.transform.position = game.carts[0].transform.position + new Vector3(0.8f, 0f, 0f);
		return FinishMatch(game);
	}

	public static Game GameOneOnOne()
	{
		Game game = MatchRoot();
		// The players stand closer in than in the shoot-outs, at x = 7 on z = -2 and z = 2.
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(7f, 0f, -2f)) };
		game.Team2 = new PlayerStateController[] { GamePlayer("Player2", false, new Vector3(7f, 0f, 2f)) };
		// Team1 and Team2 must be set before this loop, because it gives each of their players a
		// UIPlayer child with its left and right bubbles.
		foreach (PlayerStateController p in new PlayerStateController[] { game.Team1[0], game.Team2[0] })
		{
			// The defence hints over the player.
			UIPlayer hints = UiAdd<UIPlayer>(p.gameObject, "UIPlayer");
			hints.bubbleLeft = Bubble(hints.gameObject, "BubbleLeft");
			hints.bubbleRight = Bubble(hints.gameObject, "BubbleRight");
		}
		// The one-on-one's single ball is a root of its own, built with the same parts as the
		// prefab ball and activated with the rest.
		game.ball = GsBallParts(GsObject("TeamBall"));

		// The spots of the attack: three on the three-point line (left wing, top, right wing) and
		// two near the basket; the attacker's left is -z. The attack starts at the top.
		GameObject spots = GsObject("Positions");
		PositionsData data = spots.AddComponent<PositionsData>();
		// Spots 0 and 4 are the left and right wings at z = -5 and z = 5, spots 1 and 3 are the
		// near spots at z = -1.5 and z = 1.5, and spot 2 is the top at x = 6.7. In distance, the
		// wings and the top are 7 and the near spots 1.
		Vector3[] at = {
			new Vector3(4.5f, 0f, -5f), new Vector3(1.5f, 0f, -1.5f), new Vector3(6.7f, 0f, 0f),
			new Vector3(1.5f, 0f, 1.5f), new Vector3(4.5f, 0f, 5f) };
		int[] distance = { 7, 1, 7, 1, 7 };
		data.positions = new PositionData[5];
		for (int i = 0; i < 5; i++)
		{
			PositionData p = UiAdd<PositionData>(spots, i.ToString());
			p.transform.position = at[i];
			// Each spot faces the hoop at the origin along the ground; for example, spot 2 at
			// (6.7, 0, 0) looks along -x.
			p.transform.rotation = Quaternion.LookRotation(new Vector3(-at[i].x, 0f, -at[i].z));
			p.distanceToBasket = distance[i];
			p.initialAttacker = i == 2;
			data.positions[i] = p;
		}
		// These are the moves between spots. A wing's left and right both lead to the near spot on
		// its side. Each near spot leads out to its own wing one way and across to the other near
		// spot the other way. The top leads to either near spot. For example, left from the top
		// goes to 1, and left again goes to wing 0.
		data.positions[0].nextLeft = data.positions[1]; data.positions[0].nextRight = data.positions[1];
		data.positions[1].nextLeft = data.positions[0]; data.positions[1].nextRight = data.positions[3];
		data.positions[2].nextLeft = data.positions[1]; data.positions[2].nextRight = data.positions[3];
		data.positions[3].nextLeft = data.positions[1]; data.positions[3].nextRight = data.positions[4];
		data.positions[4].nextLeft = data.positions[3]; data.positions[4].nextRight = data.positions[3];
		// GsObject also made IntroAttack a root, so GsActivate switches it on too. It is then
		// moved under Positions and placed at (10, 0, 0), further out on +x than the players.
		data.introAttack = GsObject("IntroAttack").transform;
		data.introAttack.SetParent(spots.transform);
		data.introAttack.position = new Vector3(10f, 0f, 0f);
		game.positionsData = data;

		return FinishMatch(game);
	}

	/// <summary>
	/// Builds one bubble with its own Animator and a Fill image child; the left and right bubbles
	/// differ only in name.
	/// </summary>
	static UIPlayerBubble Bubble(GameObject parent, string name)
	{
		UIPlayerBubble bubble = UiAdd<UIPlayerBubble>(parent, name);
		bubble.animator = bubble.gameObject.AddComponent<Animator>();
		bubble.imgFill = UiAdd<Image>(bubble.gameObject, "Fill");
		return bubble;
	}

	// The prize wheel: the user's first player shoots the ball Ruleta gives at a hoop whose board
	// spins the prizes.
	public static Game SceneLoteria()
	{
		// The wheel skips MatchRoot and FinishMatch, so it has no Replay, vignetting, cutscenes or
		// HUD. Its Game is set to RULETA, and it calls GsActivate itself at the end.
		BuildPopup();
		PlayerModels();
		BallPrefab();

		GameObject gameObject = GsObject("Game");
		Game game = gameObject.AddComponent<Game>();
		game.gameType = Game.GAME_TYPE.RULETA;
		game.gameStateController = gameObject.AddComponent<GameStateController>();
		Court(game);
		// Player1 stands at (5, 0, 0), straight out from the hoop on +x.
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(5f, 0f, 0f)) };
		game.Team2 = new PlayerStateController[0];
		game.cameraController = GameCamera();

		GameObject wheel = GsObject("Ruleta");
		Ruleta ruleta = wheel.AddComponent<Ruleta>();
		ruleta.animator = wheel.AddComponent<Animator>();
		ruleta.spinningMaterial = new Material();
		ruleta.prizeMaterial = new Material();
		ruleta.theRenderer = wheel.AddComponent<Renderer>();
		ruleta.fxStarExplosion = UiAdd<ParticleSystem>(wheel, "FxStarExplosion");
		ruleta.values = new Vector2[0];
		ruleta.ballMaterials = new Material[] { new Material(), new Material(), new Material() };
		// Every prize array is filled with blank textures or with Prize children, each holding a
		// Renderer and a Text, so no slot is left empty; values starts with no entries.
		ruleta.prizeTextures = new Texture2D[29];
		for (int i = 0; i < ruleta.prizeTextures.Length; i++)
			ruleta.prizeTextures[i] = new Texture2D(64, 64);
		ruleta.prizes = new GameObject[4];
		ruleta.textPrizes = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			ruleta.prizes[i] = UiChild(wheel, "Prize" + (i + 1));
			ruleta.prizes[i].AddComponent<Renderer>();
			ruleta.textPrizes[i] = UiAdd<Text>(ruleta.prizes[i], "Text");
		}

		GameObject ui = GsObject("UIRuleta");
		// Gold and silver each have a normal button and an active button, and both call the same
		// prepare method. Only silver adds a video button, which calls viewVideo.
		ruleta.goldBallButton = UiChild(ui, "GoldBall");
		Button gold = UiAdd<Button>(ruleta.goldBallButton, "ButtonWheel");
		gold.onClick.AddListener(ruleta.prepareGoldBall);
		UiAdd<Button>(ruleta.goldBallButton, "ButtonWheelActive").onClick.AddListener(ruleta.prepareGoldBall);
		ruleta.silverBallButton = UiChild(ui, "SilverBall");
		Button silver = UiAdd<Button>(ruleta.silverBallButton, "ButtonWheel");
		silver.onClick.AddListener(ruleta.prepareSilverBall);
		Button silverActive = UiAdd<Button>(ruleta.silverBallButton, "ButtonWheelActive");
		silverActive.onClick.AddListener(ruleta.prepareSilverBall);
		UiAdd<Button>(ruleta.silverBallButton, "ButtonWheelVideo").onClick.AddListener(ruleta.viewVideo);

		// The footer holds the count texts and the icon objects of both ball types, and its Back
		// button calls onButtonBack.
		UIFooRuleta foo = UiAdd<UIFooRuleta>(ui, "FooRuleta");
		foo.numSilverBalls = UiAdd<Text>(foo.gameObject, "NumSilverBalls");
		foo.numGoldBalls = UiAdd<Text>(foo.gameObject, "NumGoldBalls");
		foo.numActiveSilverBalls = UiAdd<Text>(foo.gameObject, "NumActiveSilverBalls");
		foo.numActiveGoldBalls = UiAdd<Text>(foo.gameObject, "NumActiveGoldBalls");
		foo.iconNormalSilverBall = UiChild(foo.gameObject, "IconNormalSilverBall");
		foo.iconBuySilverBall = UiChild(foo.gameObject, "IconBuySilverBall");
		foo.iconNormalGoldBall = UiChild(foo.gameObject, "IconNormalGoldBall");
		foo.iconBuyGoldBall = UiChild(foo.gameObject, "IconBuyGoldBall");
		Button back = UiAdd<Button>(foo.gameObject, "ButtonBack");
		back.onClick.AddListener(foo.onButtonBack);
		ruleta.uiRuleta = foo;
		ruleta.header = GameHeader(ui, "UIHeader");

		TutorialRuleta tutorial = UiAdd<TutorialRuleta>(ui, "TutorialRuleta");
		// The silver ball's normal button gets a second listener, after prepareSilverBall, that
		// tells the tutorial it was pressed. The tutorial also keeps the buttons it points at.
		silver.onClick.AddListener(tutorial.OnButtonSilver);
		tutorial.prefabMano = HandPrefab();
		tutorial.rectSilver = (RectTransform)ruleta.silverBallButton.transform;
		tutorial.buttonBack = back;
		tutorial.buttonSilver = silver;
		tutorial.buttonGold = gold;
		tutorial.buttonSilverActive = silverActive;

		GsActivate();
		return game;
	}

	// ---- the parts every match scene holds ----

	static List<GameObject> gsRoots = new List<GameObject>();

	// The Game object goes first, so its Start (which starts the match) runs before the HUD's.
	static Game MatchRoot()
	{
		// The popup hub and the shared prefabs are built before the first root. They do not go
		// through GsObject, so GsActivate never touches them, and PlayerModels and BallPrefab
		// leave any path already registered as it is.
		BuildPopup();
		PlayerModels();
		BallPrefab();

		GameObject gameObject = GsObject("Game");
		Game game = gameObject.AddComponent<Game>();
		game.gameStateController = gameObject.AddComponent<GameStateController>();
		// Only the match scenes get a Replay; SceneLoteria builds its Game without one.
		game.replay = gameObject.AddComponent<Replay>();
		Court(game);
		game.cameraController = GameCamera();
		game.vignetting = UiChild(game.cameraController.gameObject, "Vignetting");
		game.vignetting.SetActive(false);
		return game;
	}

	/// <summary>
	/// Team1, Team2 and Court must be set before this runs, because it reads Team1[0] and both
	/// starting spots. startingShoot2 mirrors Court's default startingShoot1 at (5, 0, -1) across
	/// z.
	/// </summary>
	static Game FinishMatch(Game game)
	{
		game.startingShoot2.transform.position = new Vector3(5f, 0f, 1f);

		game.cutscene1 = UiAdd<CutSceneMaker>(game.gameObject, "Cutscene1");
		game.cutscene1.player = game.Team1[0];
		game.cutscene1.vsFinalPosition = game.startingShoot1.transform;
		game.cutscene2 = UiAdd<CutSceneMaker>(game.gameObject, "Cutscene2");
		// A match with one team leaves cutscene2 without a player.
		game.cutscene2.player = game.Team2.Length > 0 ? game.Team2[0] : null;
		game.cutscene2.vsFinalPosition = game.startingShoot2.transform;

		// The HUD's UIGame root is made last, so it is last in gsRoots and wakes after the Game,
		// the court, the camera and the players.
		game.uiGame = GameHud();
		GsActivate();
		return game;
	}

	/// <summary>
	/// Copies gsRoots and then clears it before switching the roots on. A root made while these
	/// wake therefore goes into a fresh list for the next call instead of the one being walked, and
	/// no root is activated twice. Roots switch on in creation order, which puts Game first.
	/// </summary>
	static void GsActivate()
	{
		List<GameObject> roots = new List<GameObject>(gsRoots);
		gsRoots.Clear();
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	static void Court(Game game)
	{
		// Everything the Game reads off the court is a child of one Court root. The check trigger
		// sits 0.15 below the hoop, at (0, 2.9, 0), and carries a Collider and a
		// CanastaCheckTrigger.
		GameObject court = GsObject("Court");
		game.canasta = UiChild(court, "canasta").transform;
		game.canasta.position = HoopPosition;
		game.canastaCheck = UiChild(court, "canastaCheck");
		game.canastaCheck.transform.position = HoopPosition - new Vector3(0f, 0.15f, 0f);
		game.canastaCheck.AddComponent<Collider>();
		game.canastaCheck.AddComponent<CanastaCheckTrigger>();
		// aro, an Animator child, also gets a Collider, and the two score effects start hidden.
		game.animatorAro = UiAdd<Animator>(court, "aro");
		game.animatorAro.gameObject.AddComponent<Collider>();
		game.fxCanasta = UiChild(court, "FxCanasta");
		game.fxCanasta.SetActive(false);
		game.fxCanastaFire = UiChild(court, "FxCanastaFire");
		game.fxCanastaFire.SetActive(false);
		game.matBall = new Material();
		// The shooter starts at (5, 0, -1), and the free throws are at x = 4.6 on z = -1, 1 and 0.
		// StartingShoot2 is placed later, by FinishMatch.
		game.startingShoot1 = UiChild(court, "StartingShoot1");
		game.startingShoot1.transform.position = new Vector3(5f, 0f, -1f);
		game.startingShoot2 = UiChild(court, "StartingShoot2");
		game.freeThrowPosition1 = UiChild(court, "FreeThrowPosition1").transform;
		game.freeThrowPosition1.position = new Vector3(4.6f, 0f, -1f);
		game.freeThrowPosition2 = UiChild(court, "FreeThrowPosition2").transform;
		game.freeThrowPosition2.position = new Vector3(4.6f, 0f, 1f);
		game.freeThrowPositionCenter = UiChild(court, "FreeThrowPositionCenter").transform;
		game.freeThrowPositionCenter.position = new Vector3(4.6f, 0f, 0f);
		UiChild(court, "floor").AddComponent<Collider>();
	}

	// A player of the match: its state controller, input, powers, the customizer that loads its
	// model, the end camera and the fire-ball aura.
	static PlayerStateController GamePlayer(string name, bool controlled, Vector3 position)
	{
		// controlled only sets isControlled; the rest is the same for either side. The player's
		// Collider sits on its root, next to the controllers.
		GameObject go = GsObject(name);
		go.transform.position = position;
		go.AddComponent<Collider>();
		PlayerStateController player = go.AddComponent<PlayerStateController>();
		player.isControlled = controlled;
		player.customizer = go.AddComponent<CustomizePlayer>();
		player.input = go.AddComponent<InputDetection>();
		player.inputManager = go.AddComponent<InputManager>();
		player.powerController = go.AddComponent<PowerStateController>();
		player.aura = UiAdd<ParticleSystem>(go, "Aura");
		UiAdd<Camera>(go, "CameraEnd");
		return player;
	}

	/// <summary>
	/// The main camera root starts at (10, 2.4, 0), out on +x beyond the players. The six named
	/// cameras and the two dunk points are its children, so they move with it.
	/// </summary>
	static CameraStateController GameCamera()
	{
		GameObject go = GsObject("Main Camera");
		go.transform.position = new Vector3(10f, 2.4f, 0f);
		go.AddComponent<Camera>();
		go.AddComponent<Animator>();
		CameraStateController camera = go.AddComponent<CameraStateController>();
		camera.cRampage = UiAdd<Camera>(go, "CameraRampage");
		camera.cFirst = UiAdd<Camera>(go, "CameraFirst");
		camera.cSecond = UiAdd<Camera>(go, "CameraSecond");
		camera.cMiddle = UiAdd<Camera>(go, "CameraMiddle");
		camera.cFourth = UiAdd<Camera>(go, "CameraFourth");
		camera.cLast = UiAdd<Camera>(go, "CameraLast");
		camera.dunkPosFromLeft = UiChild(go, "DunkPosFromLeft").transform;
		camera.dunkPosFromRight = UiChild(go, "DunkPosFromRight").transform;
		return camera;
	}

	// The ball the players' pools copy (Resources "Prefabs/Balls/OrangeBall").
	static void BallPrefab()
	{
		const string path = "Prefabs/Balls/OrangeBall";
		// A path that already holds a non-null prefab is left alone, so every later match reuses
		// the first OrangeBall. The prefab is a plain object, not in gsRoots, and it takes no part
		// in the scene's activation.
		if (Host.Prefabs.ContainsKey(path) && Host.Prefabs[path] != null)
			return;
		GameObject prefab = new GameObject("OrangeBall");
		Host.Prefabs[path] = prefab;
		GsBallParts(prefab);
	}

	static Ball GsBall(GameObject parent, string name)
	{
		return GsBallParts(UiChild(parent, name));
	}

	/// <summary>
	/// The prefab, the cart balls and the one-on-one ball all get the same parts: physics, a
	/// collider, a renderer, and a Ball with two new materials and four effect children, with every
	/// effect hidden.
	/// </summary>
	static Ball GsBallParts(GameObject go)
	{
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		go.AddComponent<Renderer>();
		Ball ball = go.AddComponent<Ball>();
		ball.mat1 = new Material();
		ball.matBonus = new Material();
		ball.fxFire = UiChild(go, "FxFire");
		ball.fxBonus = UiChild(go, "FxBonus");
		ball.fxPrec = UiChild(go, "FxPrec");
		ball.fxRampage = UiChild(go, "FxRampage");
		ball.fxFire.SetActive(false);
		ball.fxBonus.SetActive(false);
		ball.fxPrec.SetActive(false);
		ball.fxRampage.SetActive(false);
		return ball;
	}

	// ---- the HUD ----

	static UIGameManager GameHud()
	{
		// The Canvas, scaler, UIGameManager and TutorialGame share the UIGame root, and every HUD
		// part below is a child that the manager's fields point at.
		GameObject go = GsObject("UIGame");
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>();
		UIGameManager ui = go.AddComponent<UIGameManager>();
		go.AddComponent<TutorialGame>();

		ui.multiplier = UiAdd<UIMultiplier>(go, "Multiplier");
		ui.multiplier.textMultiplier = UiAdd<Text>(ui.multiplier.gameObject, "Text");
		ui.multiplier.animator = ui.multiplier.gameObject.AddComponent<Animator>();
		ui.multiplier.animatorText = ui.multiplier.textMultiplier.gameObject.AddComponent<Animator>();
		ui.multiplier.colorMin = Color.white;
		ui.multiplier.colorMax = new Color(1f, 0.3f, 0f, 1f);

		ui.scoreText = UiAdd<UIScoreText>(go, "ScoreText");
		ui.scoreText.text = UiAdd<Text>(ui.scoreText.gameObject, "Text");
		ui.scoreText.animator = ui.scoreText.gameObject.AddComponent<Animator>();

		ui.bar = UiAdd<UIGameBar>(go, "Bar");
		ui.bar.animator = ui.bar.gameObject.AddComponent<Animator>();
		// The bar's five RectTransform children fill the fields typed that way, and User also gets
		// the Image kept as imageUser.
		ui.bar.rectBG = GsRect(ui.bar.gameObject, "BG");
		ui.bar.rectIndicator = GsRect(ui.bar.gameObject, "Indicator");
		ui.bar.rectArrowTop = GsRect(ui.bar.gameObject, "ArrowTop");
		ui.bar.rectArrowBottom = GsRect(ui.bar.gameObject, "ArrowBottom");
		ui.bar.rectUser = GsRect(ui.bar.gameObject, "User");
		ui.bar.imageUser = ui.bar.rectUser.gameObject.AddComponent<Image>();
		ui.bar.imageGreen = UiAdd<Image>(ui.bar.gameObject, "Green");

		ui.header = GameHudHeader(go);

		ui.powers = UiAdd<UIGamePowerVisualizer>(go, "Powers");
		ui.powers.thisRect = (RectTransform)ui.powers.transform;
		// Icon i loads "Icons/power" followed by the name of EPowerType value i; a value with no
		// named member puts its number in the path. The six icons and the six slots share the same
		// index.
		ui.powers.iconSprites = new Sprite[6];
		for (int i = 0; i < 6; i++)
			ui.powers.iconSprites[i] = Resources.Load<Sprite>("Icons/power" + (EPowerType)i);
		ui.powers.uiSlots = new UIPowerSlot[6];
		for (int i = 0; i < 6; i++)
		{
			UIPowerSlot slot = UiAdd<UIPowerSlot>(ui.powers.gameObject, "Slot" + (i + 1));
			slot.icon = UiAdd<Image>(slot.gameObject, "Icon");
			slot.fillTime = UiAdd<Image>(slot.gameObject, "FillTime");
			slot.animator = slot.gameObject.AddComponent<Animator>();
			ui.powers.uiSlots[i] = slot;
		}

		ui.possessionFive = UiAdd<UIPosessionFiveDisplay>(go, "PossessionFive");
		ui.possessionFive.textPossession = UiAdd<Text>(ui.possessionFive.gameObject, "Possession");
		ui.possessionFive.goFive = UiChild(ui.possessionFive.gameObject, "Five");
		ui.possessionFive.textFive = UiAdd<Text>(ui.possessionFive.goFive, "Text");

		ui.missionComplete = MissionComplete(go);

		ui.bubbleBox = UiAdd<UIGameBubbleBox>(go, "BubbleBox");
		ui.bubbleBox.animator = ui.bubbleBox.gameObject.AddComponent<Animator>();
		ui.bubbleBox.textCount = UiAdd<Text>(ui.bubbleBox.gameObject, "Count");
		ui.bubbleBox.textInfo = UiAdd<Text>(ui.bubbleBox.gameObject, "Info");

		ui.info = UiAdd<UIGameInfo>(go, "Info");
		ui.info.animator = ui.info.gameObject.AddComponent<Animator>();
		ui.info.info = UiAdd<Text>(ui.info.gameObject, "Text");

		ui.pause = UiAdd<UIPause>(go, "Pause");
		ui.pause.animator = ui.pause.gameObject.AddComponent<Animator>();
		ui.pause.textMissionName = UiAdd<Text>(ui.pause.gameObject, "MissionName");
		ui.pause.textMissionDes = UiAdd<Text>(ui.pause.gameObject, "MissionDes");
		UiAdd<Button>(ui.pause.gameObject, "ButtonContinue").onClick.AddListener(ui.pause.OnButtonContinue);
		Button retry = UiAdd<Button>(ui.pause.gameObject, "ButtonRetry");
		retry.onClick.AddListener(ui.pause.OnbuttonRetry);
		ui.pause.buttonRetry = retry.gameObject;
		UiAdd<Button>(ui.pause.gameObject, "ButtonExit").onClick.AddListener(ui.pause.OnButtonExit);
		ui.pause.header = GameHeader(ui.pause.gameObject, "UIHeader");
		// The lives cost hangs under the Retry button, so it shows and hides with that button.
		ui.pause.goCostLifes = UiChild(retry.gameObject, "CostLifes");
		ui.pause.textCostLifes = UiAdd<Text>(ui.pause.goCostLifes, "Text");

		// The toast of the achievements completed in the match.
		UIMCAchievment toast = UiAdd<UIMCAchievment>(go, "MCAchievment");
		toast.animator = toast.gameObject.AddComponent<Animator>();
		toast.title = UiAdd<Text>(toast.gameObject, "Title");
		toast.des = UiAdd<Text>(toast.gameObject, "Description");

		ui.tutorial = UiAdd<UIGameTutorial>(go, "Tutorial");
		ui.tutorial.animatorArrowUp = UiAdd<Animator>(ui.tutorial.gameObject, "ArrowUp");
		ui.tutorial.animatorArrowDown = UiAdd<Animator>(ui.tutorial.gameObject, "ArrowDown");
		ui.tutorial.animatorArrowLeft = UiAdd<Animator>(ui.tutorial.gameObject, "ArrowLeft");
		ui.tutorial.animatorArrowRight = UiAdd<Animator>(ui.tutorial.gameObject, "ArrowRight");

		return ui;
	}

	/// <summary>
	/// Each box child holds its texts and images. BoxScore and BoxObjetivo sit inside BoxPoints, so
	/// hiding BoxPoints hides both. The rank sprites load from Icons in gold, silver, bronze order.
	/// </summary>
	static UIGameHeader GameHudHeader(GameObject parent)
	{
		UIGameHeader header = UiAdd<UIGameHeader>(parent, "Header");
		GameObject go = header.gameObject;
		header.goBoxTime = UiChild(go, "BoxTime");
		header.textBoxTime = UiAdd<Text>(header.goBoxTime, "Text");
		header.goBoxInfo = UiChild(go, "BoxInfo");
		header.textBoxInfo = UiAdd<Text>(header.goBoxInfo, "Text");
		header.goBoxInfo2 = UiChild(go, "BoxInfo2");
		header.textBoxInfo2 = UiAdd<Text>(header.goBoxInfo2, "Text");
		header.goBoxPoints = UiChild(go, "BoxPoints");
		header.goBoxScore = UiChild(header.goBoxPoints, "BoxScore");
		header.goBoxObjetivo = UiChild(header.goBoxPoints, "BoxObjetivo");
		header.textScore = UiAdd<Text>(header.goBoxScore, "Score");
		header.imgScore = UiAdd<Image>(header.goBoxScore, "ImgScore");
		header.textPerformance = UiAdd<Text>(header.goBoxPoints, "Performance");
		header.imgPerformance = UiAdd<Image>(header.goBoxPoints, "ImgPerformance");
		header.imgPerformanceRank = UiAdd<Image>(header.goBoxPoints, "ImgPerformanceRank");
		header.textObjetivo = UiAdd<Text>(header.goBoxObjetivo, "Objetivo");
		header.imgObjetivoRank = UiAdd<Image>(header.goBoxObjetivo, "ImgObjetivoRank");
		header.goBox1v1_vs = UiChild(go, "Box1v1_vs");
		header.textPlayer1 = UiAdd<Text>(header.goBox1v1_vs, "Player1");
		header.imgPlayer1 = UiAdd<Image>(header.goBox1v1_vs, "ImgPlayer1");
		header.imgPlayer1Rank = UiAdd<Image>(header.goBox1v1_vs, "ImgPlayer1Rank");
		header.textPlayer2 = UiAdd<Text>(header.goBox1v1_vs, "Player2");
		header.imgPlayer2 = UiAdd<Image>(header.goBox1v1_vs, "ImgPlayer2");
		header.spriteIntents = Resources.Load<Sprite>("Icons/intents");
		header.spriteScore = Resources.Load<Sprite>("Icons/score");
		header.spriteShots = Resources.Load<Sprite>("Icons/shots");
		header.spriteRankGold = Resources.Load<Sprite>("Icons/rankGold");
		header.spriteRankSilver = Resources.Load<Sprite>("Icons/rankSilver");
		header.spriteRankBronze = Resources.Load<Sprite>("Icons/rankBronze");
		header.animTimer = UiAdd<Animator>(header.goBoxTime, "Timer");
		UiAdd<Button>(go, "ButtonPause").onClick.AddListener(header.OnButtonPause);
		return header;
	}

	// The end panel, hidden until the end state shows it.
	static UIMissionComplete MissionComplete(GameObject parent)
	{
		GameObject go = UiChild(parent, "MissionComplete");
		go.SetActive(false);
		UIMissionComplete panel = go.AddComponent<UIMissionComplete>();
		panel.header = GameHeader(go, "UIHeader");
		panel.textScore = UiAdd<Text>(go, "Score");
		// goStars runs StarBronze, StarSilver, StarGold, so index 0 is bronze and index 2 is gold.
		panel.goStars = new GameObject[] { UiChild(go, "StarBronze"), UiChild(go, "StarSilver"), UiChild(go, "StarGold") };
		UiAdd<Button>(go, "ButtonContinue").onClick.AddListener(panel.OnButtonContinue);
		Button retry = UiAdd<Button>(go, "ButtonRetry");
		retry.onClick.AddListener(panel.OnButtonRetry);
		panel.buttonRetry = retry.gameObject;

		// The header must be built first, because each of the three reward items takes the
		// header's currency texts as its icons.
		panel.reward = UiAdd<UIMCReward>(go, "Reward");
		panel.reward.items = new UIMCRewardItem[3];
		for (int i = 0; i < 3; i++)
			panel.reward.items[i] = RewardItem(panel.reward.gameObject, "RewardItem" + (i + 1), panel.header);
		return panel;
	}

	/// <summary>
	/// Needs a header whose textSoftCurrency and textHardCurrency are set, as GameHeader sets them.
	/// The item's soft and hard icons are the objects of those texts, not children of the item.
	/// </summary>
	static UIMCRewardItem RewardItem(GameObject parent, string name, UIHeader header)
	{
		UIMCRewardItem item = UiAdd<UIMCRewardItem>(parent, name);
		GameObject go = item.gameObject;
		go.AddComponent<Animator>();
		item.sprtieGold = Resources.Load<Sprite>("Icons/rankGold");
		item.spriteSilver = Resources.Load<Sprite>("Icons/rankSilver");
		item.spriteBronze = Resources.Load<Sprite>("Icons/rankBronze");
		item.softImgs = new Image[] { UiAdd<Image>(go, "SoftCoin1"), UiAdd<Image>(go, "SoftCoin2") };
		item.hardImgs = new Image[] { UiAdd<Image>(go, "HardCoin1"), UiAdd<Image>(go, "HardCoin2") };
		item.goXP = UiChild(go, "XP");
		item.xpImgIcon = UiAdd<Image>(item.goXP, "Icon");
		item.xpImgBar = UiAdd<Image>(item.goXP, "Bar");
		item.particleBarXp = UiChild(item.goXP, "ParticleBar");
		item.xpPrevLvl = UiAdd<Text>(item.goXP, "PrevLevel");
		item.xpNextLvl = UiAdd<Text>(item.goXP, "NextLevel");
		item.xpGain = UiAdd<Text>(item.goXP, "Gain");
		// Under XP sit the slide, rank-up and level-up objects. Only RankUp gets a Button, which
		// calls OnButtonRankUp.
		item.xgGOSlide = UiChild(item.goXP, "Slide");
		item.xpGORankUp = UiChild(item.goXP, "RankUp");
		item.xpGORankUp.AddComponent<Button>().onClick.AddListener(item.OnButtonRankUp);
		item.xpGOLevelUp = UiChild(item.goXP, "LevelUp");
		item.rectParticles = GsRect(item.goXP, "Particles");
		item.unlockedItemText = UiAdd<Text>(item.goXP, "UnlockedItem");
		item.goSoft = UiChild(go, "Soft");
		item.sText = UiAdd<Text>(item.goSoft, "Text");
		item.goHard = UiChild(go, "Hard");
		item.hText = UiAdd<Text>(item.goHard, "Text");
		item.iconSoft = header.textSoftCurrency.gameObject;
		item.iconHard = header.textHardCurrency.gameObject;
		item.pCurrecySoft = UiChild(go, "ParticlesSoft");
		item.pCurrecyHard = UiChild(go, "ParticlesHard");
		return item;
	}

	// The currencies and lives bar of the pause panel, the end panel and the wheel (and of the
	// home menu's header).
	static UIHeader GameHeader(GameObject parent, string name)
	{
		UIHeader header = UiAdd<UIHeader>(parent, name);
		// The four texts are Lifes, SoftCurrency, HardCurrency and Level. RewardItem reads the two
		// currency texts, so they must stay here.
		header.textLifes = UiText(header.gameObject, "Lifes");
		header.textSoftCurrency = UiText(header.gameObject, "SoftCurrency");
		header.textHardCurrency = UiText(header.gameObject, "HardCurrency");
		header.textLevel = UiText(header.gameObject, "Level");
		return header;
	}

	// ---- small builders (and those of start/MenuScenes.cs) ----

	// A root object of the scene, built inactive and activated once the scene is complete, so the
	// scripts' Awake and OnEnable find their inspector fields set.
	static GameObject GsObject(string name)
	{
		GameObject go = new GameObject(name);
		// The object is set inactive before it is listed, and children added later with UiChild
		// wake with it in GsActivate.
		go.SetActive(false);
		gsRoots.Add(go);
		return go;
	}

	/// <summary>
	/// Works like UiChild but returns the child's transform as a RectTransform, for the fields
	/// typed that way.
	/// </summary>
	static RectTransform GsRect(GameObject parent, string name)
	{
		return (RectTransform)UiChild(parent, name).transform;
	}
}
