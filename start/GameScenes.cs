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

	public static Game GameSinglePlayer()
	{
		Game game = MatchRoot();
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(9f, 0f, -1f)) };
		game.Team2 = new PlayerStateController[0];
		return FinishMatch(game);
	}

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
			float angle = (-80f + 40f * i) * Mathf.Deg2Rad;
			Vector3 pos = new Vector3(6.75f * (float)System.Math.Cos(angle), 0f, 6.75f * (float)System.Math.Sin(angle));
			BallCart cart = GsAdd<BallCart>(carts, "Cart" + (i + 1));
			game.carts[i] = cart;
			cart.transform.position = pos;
			cart.balls = new List<Ball>();
			for (int j = 0; j < 5; j++)
			{
				Ball b = GsBall(cart.gameObject, j == 4 ? "StrippedBall" : "Ball" + (j + 1));
				b.transform.position = pos + Vector3.up;
				b.gameObject.SetActive(false);
				cart.balls.Add(b);
			}
		}
		game.startingShoot1.transform.position = game.carts[0].transform.position + new Vector3(0.8f, 0f, 0f);
		return FinishMatch(game);
	}

	public static Game GameOneOnOne()
	{
		Game game = MatchRoot();
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(7f, 0f, -2f)) };
		game.Team2 = new PlayerStateController[] { GamePlayer("Player2", false, new Vector3(7f, 0f, 2f)) };
		game.ball = GsBallParts(GsObject("TeamBall"));

		// The spots of the attack: three on the three-point line (left wing, top, right wing) and
		// two near the basket; the attacker's left is -z. The attack starts at the top.
		GameObject spots = GsObject("Positions");
		PositionsData data = spots.AddComponent<PositionsData>();
		Vector3[] at = {
			new Vector3(4.5f, 0f, -5f), new Vector3(1.5f, 0f, -1.5f), new Vector3(6.7f, 0f, 0f),
			new Vector3(1.5f, 0f, 1.5f), new Vector3(4.5f, 0f, 5f) };
		int[] distance = { 7, 1, 7, 1, 7 };
		data.positions = new PositionData[5];
		for (int i = 0; i < 5; i++)
		{
			PositionData p = GsAdd<PositionData>(spots, i.ToString());
			p.transform.position = at[i];
			p.transform.rotation = Quaternion.LookRotation(new Vector3(-at[i].x, 0f, -at[i].z));
			p.distanceToBasket = distance[i];
			p.initialAttacker = i == 2;
			data.positions[i] = p;
		}
		data.positions[0].nextLeft = data.positions[1]; data.positions[0].nextRight = data.positions[1];
		data.positions[1].nextLeft = data.positions[0]; data.positions[1].nextRight = data.positions[3];
		data.positions[2].nextLeft = data.positions[1]; data.positions[2].nextRight = data.positions[3];
		data.positions[3].nextLeft = data.positions[1]; data.positions[3].nextRight = data.positions[4];
		data.positions[4].nextLeft = data.positions[3]; data.positions[4].nextRight = data.positions[3];
		data.introAttack = GsObject("IntroAttack").transform;
		data.introAttack.SetParent(spots.transform);
		data.introAttack.position = new Vector3(10f, 0f, 0f);
		game.positionsData = data;

		return FinishMatch(game);
	}

	// The prize wheel: the user's first player shoots the ball Ruleta gives at a hoop whose board
	// spins the prizes.
	public static Game SceneLoteria()
	{
		BuildPopup();
		MenuPlayerModels();
		BallPrefab();

		GameObject gameObject = GsObject("Game");
		Game game = gameObject.AddComponent<Game>();
		game.gameType = Game.GAME_TYPE.RULETA;
		game.gameStateController = gameObject.AddComponent<GameStateController>();
		Court(game);
		game.Team1 = new PlayerStateController[] { GamePlayer("Player1", true, new Vector3(5f, 0f, 0f)) };
		game.Team2 = new PlayerStateController[0];
		game.cameraController = GameCamera();

		GameObject wheel = GsObject("Ruleta");
		Ruleta ruleta = wheel.AddComponent<Ruleta>();
		ruleta.animator = wheel.AddComponent<Animator>();
		ruleta.spinningMaterial = new Material();
		ruleta.prizeMaterial = new Material();
		ruleta.theRenderer = wheel.AddComponent<Renderer>();
		ruleta.fxStarExplosion = GsAdd<ParticleSystem>(wheel, "FxStarExplosion");
		ruleta.values = new Vector2[0];
		ruleta.ballMaterials = new Material[] { new Material(), new Material(), new Material() };
		ruleta.prizeTextures = new Texture2D[29];
		for (int i = 0; i < ruleta.prizeTextures.Length; i++)
			ruleta.prizeTextures[i] = new Texture2D(64, 64);
		ruleta.prizes = new GameObject[4];
		ruleta.textPrizes = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			ruleta.prizes[i] = GsChild(wheel, "Prize" + (i + 1));
			ruleta.prizes[i].AddComponent<Renderer>();
			ruleta.textPrizes[i] = GsAdd<Text>(ruleta.prizes[i], "Text");
		}

		GameObject ui = GsObject("UIRuleta");
		ruleta.goldBallButton = GsChild(ui, "GoldBall");
		Button gold = GsAdd<Button>(ruleta.goldBallButton, "ButtonWheel");
		gold.onClick.AddListener(ruleta.prepareGoldBall);
		GsAdd<Button>(ruleta.goldBallButton, "ButtonWheelActive").onClick.AddListener(ruleta.prepareGoldBall);
		ruleta.silverBallButton = GsChild(ui, "SilverBall");
		Button silver = GsAdd<Button>(ruleta.silverBallButton, "ButtonWheel");
		silver.onClick.AddListener(ruleta.prepareSilverBall);
		Button silverActive = GsAdd<Button>(ruleta.silverBallButton, "ButtonWheelActive");
		silverActive.onClick.AddListener(ruleta.prepareSilverBall);
		GsAdd<Button>(ruleta.silverBallButton, "ButtonWheelVideo").onClick.AddListener(ruleta.viewVideo);

		UIFooRuleta foo = GsAdd<UIFooRuleta>(ui, "FooRuleta");
		foo.numSilverBalls = GsAdd<Text>(foo.gameObject, "NumSilverBalls");
		foo.numGoldBalls = GsAdd<Text>(foo.gameObject, "NumGoldBalls");
		foo.numActiveSilverBalls = GsAdd<Text>(foo.gameObject, "NumActiveSilverBalls");
		foo.numActiveGoldBalls = GsAdd<Text>(foo.gameObject, "NumActiveGoldBalls");
		foo.iconNormalSilverBall = GsChild(foo.gameObject, "IconNormalSilverBall");
		foo.iconBuySilverBall = GsChild(foo.gameObject, "IconBuySilverBall");
		foo.iconNormalGoldBall = GsChild(foo.gameObject, "IconNormalGoldBall");
		foo.iconBuyGoldBall = GsChild(foo.gameObject, "IconBuyGoldBall");
		Button back = GsAdd<Button>(foo.gameObject, "ButtonBack");
		back.onClick.AddListener(foo.onButtonBack);
		ruleta.uiRuleta = foo;
		ruleta.header = GameHeader(ui, "UIHeader");

		TutorialRuleta tutorial = GsAdd<TutorialRuleta>(ui, "TutorialRuleta");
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
		BuildPopup();
		MenuPlayerModels();
		BallPrefab();

		GameObject gameObject = GsObject("Game");
		Game game = gameObject.AddComponent<Game>();
		game.gameStateController = gameObject.AddComponent<GameStateController>();
		game.replay = gameObject.AddComponent<Replay>();
		Court(game);
		game.cameraController = GameCamera();
		game.vignetting = GsChild(game.cameraController.gameObject, "Vignetting");
		game.vignetting.SetActive(false);
		return game;
	}

	static Game FinishMatch(Game game)
	{
		game.startingShoot2.transform.position = new Vector3(5f, 0f, 1f);

		game.cutscene1 = GsAdd<CutSceneMaker>(game.gameObject, "Cutscene1");
		game.cutscene1.player = game.Team1[0];
		game.cutscene1.vsFinalPosition = game.startingShoot1.transform;
		game.cutscene2 = GsAdd<CutSceneMaker>(game.gameObject, "Cutscene2");
		game.cutscene2.player = game.Team2.Length > 0 ? game.Team2[0] : null;
		game.cutscene2.vsFinalPosition = game.startingShoot2.transform;

		game.uiGame = GameHud();
		GsActivate();
		return game;
	}

	static void GsActivate()
	{
		List<GameObject> roots = new List<GameObject>(gsRoots);
		gsRoots.Clear();
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	static void Court(Game game)
	{
		GameObject court = GsObject("Court");
		game.canasta = GsChild(court, "canasta").transform;
		game.canasta.position = HoopPosition;
		game.canastaCheck = GsChild(court, "canastaCheck");
		game.canastaCheck.transform.position = HoopPosition - new Vector3(0f, 0.15f, 0f);
		game.canastaCheck.AddComponent<Collider>();
		game.canastaCheck.AddComponent<CanastaCheckTrigger>();
		game.animatorAro = GsAdd<Animator>(court, "aro");
		game.animatorAro.gameObject.AddComponent<Collider>();
		game.fxCanasta = GsChild(court, "FxCanasta");
		game.fxCanasta.SetActive(false);
		game.fxCanastaFire = GsChild(court, "FxCanastaFire");
		game.fxCanastaFire.SetActive(false);
		game.matBall = new Material();
		game.startingShoot1 = GsChild(court, "StartingShoot1");
		game.startingShoot1.transform.position = new Vector3(5f, 0f, -1f);
		game.startingShoot2 = GsChild(court, "StartingShoot2");
		game.freeThrowPosition1 = GsChild(court, "FreeThrowPosition1").transform;
		game.freeThrowPosition1.position = new Vector3(4.6f, 0f, -1f);
		game.freeThrowPosition2 = GsChild(court, "FreeThrowPosition2").transform;
		game.freeThrowPosition2.position = new Vector3(4.6f, 0f, 1f);
		game.freeThrowPositionCenter = GsChild(court, "FreeThrowPositionCenter").transform;
		game.freeThrowPositionCenter.position = new Vector3(4.6f, 0f, 0f);
		GsChild(court, "floor").AddComponent<Collider>();
	}

	// A player of the match: its state controller, input, powers, the customizer that loads its
	// model, the end camera and the fire-ball aura.
	static PlayerStateController GamePlayer(string name, bool controlled, Vector3 position)
	{
		GameObject go = GsObject(name);
		go.transform.position = position;
		go.AddComponent<Collider>();
		PlayerStateController player = go.AddComponent<PlayerStateController>();
		player.isControlled = controlled;
		player.customizer = go.AddComponent<CustomizePlayer>();
		player.input = go.AddComponent<InputDetection>();
		player.inputManager = go.AddComponent<InputManager>();
		player.powerController = go.AddComponent<PowerStateController>();
		player.aura = GsAdd<ParticleSystem>(go, "Aura");
		GsAdd<Camera>(go, "CameraEnd");
		return player;
	}

	static CameraStateController GameCamera()
	{
		GameObject go = GsObject("Main Camera");
		go.transform.position = new Vector3(10f, 2.4f, 0f);
		go.AddComponent<Camera>();
		go.AddComponent<Animator>();
		CameraStateController camera = go.AddComponent<CameraStateController>();
		camera.cRampage = GsAdd<Camera>(go, "CameraRampage");
		camera.cFirst = GsAdd<Camera>(go, "CameraFirst");
		camera.cSecond = GsAdd<Camera>(go, "CameraSecond");
		camera.cMiddle = GsAdd<Camera>(go, "CameraMiddle");
		camera.cFourth = GsAdd<Camera>(go, "CameraFourth");
		camera.cLast = GsAdd<Camera>(go, "CameraLast");
		camera.dunkPosFromLeft = GsChild(go, "DunkPosFromLeft").transform;
		camera.dunkPosFromRight = GsChild(go, "DunkPosFromRight").transform;
		return camera;
	}

	// The ball the players' pools copy (Resources "Prefabs/Balls/OrangeBall").
	static void BallPrefab()
	{
		const string path = "Prefabs/Balls/OrangeBall";
		if (Host.Prefabs.ContainsKey(path) && Host.Prefabs[path] != null)
			return;
		GameObject prefab = new GameObject("OrangeBall");
		Host.Prefabs[path] = prefab;
		GsBallParts(prefab);
	}

	static Ball GsBall(GameObject parent, string name)
	{
		GameObject go = GsChild(parent, name);
		return GsBallParts(go);
	}

	static Ball GsBallParts(GameObject go)
	{
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		go.AddComponent<Renderer>();
		Ball ball = go.AddComponent<Ball>();
		ball.mat1 = new Material();
		ball.matBonus = new Material();
		ball.fxFire = GsChild(go, "FxFire");
		ball.fxBonus = GsChild(go, "FxBonus");
		ball.fxPrec = GsChild(go, "FxPrec");
		ball.fxRampage = GsChild(go, "FxRampage");
		ball.fxFire.SetActive(false);
		ball.fxBonus.SetActive(false);
		ball.fxPrec.SetActive(false);
		ball.fxRampage.SetActive(false);
		return ball;
	}

	// ---- the HUD ----

	static UIGameManager GameHud()
	{
		GameObject go = GsObject("UIGame");
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>();
		UIGameManager ui = go.AddComponent<UIGameManager>();
		go.AddComponent<TutorialGame>();

		ui.multiplier = GsAdd<UIMultiplier>(go, "Multiplier");
		ui.multiplier.textMultiplier = GsAdd<Text>(ui.multiplier.gameObject, "Text");
		ui.multiplier.animator = ui.multiplier.gameObject.AddComponent<Animator>();
		ui.multiplier.animatorText = ui.multiplier.textMultiplier.gameObject.AddComponent<Animator>();
		ui.multiplier.colorMin = Color.white;
		ui.multiplier.colorMax = new Color(1f, 0.3f, 0f, 1f);

		ui.scoreText = GsAdd<UIScoreText>(go, "ScoreText");
		ui.scoreText.text = GsAdd<Text>(ui.scoreText.gameObject, "Text");
		ui.scoreText.animator = ui.scoreText.gameObject.AddComponent<Animator>();

		ui.bar = GsAdd<UIGameBar>(go, "Bar");
		ui.bar.animator = ui.bar.gameObject.AddComponent<Animator>();
		ui.bar.rectBG = GsRect(ui.bar.gameObject, "BG");
		ui.bar.rectIndicator = GsRect(ui.bar.gameObject, "Indicator");
		ui.bar.rectArrowTop = GsRect(ui.bar.gameObject, "ArrowTop");
		ui.bar.rectArrowBottom = GsRect(ui.bar.gameObject, "ArrowBottom");
		ui.bar.rectUser = GsRect(ui.bar.gameObject, "User");
		ui.bar.imageUser = ui.bar.rectUser.gameObject.AddComponent<Image>();
		ui.bar.imageGreen = GsAdd<Image>(ui.bar.gameObject, "Green");

		ui.header = GameHudHeader(go);

		ui.powers = GsAdd<UIGamePowerVisualizer>(go, "Powers");
		ui.powers.thisRect = (RectTransform)ui.powers.transform;
		ui.powers.iconSprites = new Sprite[6];
		for (int i = 0; i < 6; i++)
			ui.powers.iconSprites[i] = Resources.Load<Sprite>("Icons/power" + (EPowerType)i);
		ui.powers.uiSlots = new UIPowerSlot[6];
		for (int i = 0; i < 6; i++)
		{
			UIPowerSlot slot = GsAdd<UIPowerSlot>(ui.powers.gameObject, "Slot" + (i + 1));
			slot.icon = GsAdd<Image>(slot.gameObject, "Icon");
			slot.fillTime = GsAdd<Image>(slot.gameObject, "FillTime");
			slot.animator = slot.gameObject.AddComponent<Animator>();
			ui.powers.uiSlots[i] = slot;
		}

		ui.possessionFive = GsAdd<UIPosessionFiveDisplay>(go, "PossessionFive");
		ui.possessionFive.textPossession = GsAdd<Text>(ui.possessionFive.gameObject, "Possession");
		ui.possessionFive.goFive = GsChild(ui.possessionFive.gameObject, "Five");
		ui.possessionFive.textFive = GsAdd<Text>(ui.possessionFive.goFive, "Text");

		ui.missionComplete = MissionComplete(go);

		ui.bubbleBox = GsAdd<UIGameBubbleBox>(go, "BubbleBox");
		ui.bubbleBox.animator = ui.bubbleBox.gameObject.AddComponent<Animator>();
		ui.bubbleBox.textCount = GsAdd<Text>(ui.bubbleBox.gameObject, "Count");
		ui.bubbleBox.textInfo = GsAdd<Text>(ui.bubbleBox.gameObject, "Info");

		ui.info = GsAdd<UIGameInfo>(go, "Info");
		ui.info.animator = ui.info.gameObject.AddComponent<Animator>();
		ui.info.info = GsAdd<Text>(ui.info.gameObject, "Text");

		ui.pause = GsAdd<UIPause>(go, "Pause");
		ui.pause.animator = ui.pause.gameObject.AddComponent<Animator>();
		ui.pause.textMissionName = GsAdd<Text>(ui.pause.gameObject, "MissionName");
		ui.pause.textMissionDes = GsAdd<Text>(ui.pause.gameObject, "MissionDes");
		GsAdd<Button>(ui.pause.gameObject, "ButtonContinue").onClick.AddListener(ui.pause.OnButtonContinue);
		Button retry = GsAdd<Button>(ui.pause.gameObject, "ButtonRetry");
		retry.onClick.AddListener(ui.pause.OnbuttonRetry);
		ui.pause.buttonRetry = retry.gameObject;
		GsAdd<Button>(ui.pause.gameObject, "ButtonExit").onClick.AddListener(ui.pause.OnButtonExit);
		ui.pause.header = GameHeader(ui.pause.gameObject, "UIHeader");
		ui.pause.goCostLifes = GsChild(retry.gameObject, "CostLifes");
		ui.pause.textCostLifes = GsAdd<Text>(ui.pause.goCostLifes, "Text");

		ui.tutorial = GsAdd<UIGameTutorial>(go, "Tutorial");
		ui.tutorial.animatorArrowUp = GsAdd<Animator>(ui.tutorial.gameObject, "ArrowUp");
		ui.tutorial.animatorArrowDown = GsAdd<Animator>(ui.tutorial.gameObject, "ArrowDown");
		ui.tutorial.animatorArrowLeft = GsAdd<Animator>(ui.tutorial.gameObject, "ArrowLeft");
		ui.tutorial.animatorArrowRight = GsAdd<Animator>(ui.tutorial.gameObject, "ArrowRight");

		return ui;
	}

	static UIGameHeader GameHudHeader(GameObject parent)
	{
		UIGameHeader header = GsAdd<UIGameHeader>(parent, "Header");
		GameObject go = header.gameObject;
		header.goBoxTime = GsChild(go, "BoxTime");
		header.textBoxTime = GsAdd<Text>(header.goBoxTime, "Text");
		header.goBoxInfo = GsChild(go, "BoxInfo");
		header.textBoxInfo = GsAdd<Text>(header.goBoxInfo, "Text");
		header.goBoxInfo2 = GsChild(go, "BoxInfo2");
		header.textBoxInfo2 = GsAdd<Text>(header.goBoxInfo2, "Text");
		header.goBoxPoints = GsChild(go, "BoxPoints");
		header.goBoxScore = GsChild(header.goBoxPoints, "BoxScore");
		header.goBoxObjetivo = GsChild(header.goBoxPoints, "BoxObjetivo");
		header.textScore = GsAdd<Text>(header.goBoxScore, "Score");
		header.imgScore = GsAdd<Image>(header.goBoxScore, "ImgScore");
		header.textPerformance = GsAdd<Text>(header.goBoxPoints, "Performance");
		header.imgPerformance = GsAdd<Image>(header.goBoxPoints, "ImgPerformance");
		header.imgPerformanceRank = GsAdd<Image>(header.goBoxPoints, "ImgPerformanceRank");
		header.textObjetivo = GsAdd<Text>(header.goBoxObjetivo, "Objetivo");
		header.imgObjetivoRank = GsAdd<Image>(header.goBoxObjetivo, "ImgObjetivoRank");
		header.goBox1v1_vs = GsChild(go, "Box1v1_vs");
		header.textPlayer1 = GsAdd<Text>(header.goBox1v1_vs, "Player1");
		header.imgPlayer1 = GsAdd<Image>(header.goBox1v1_vs, "ImgPlayer1");
		header.imgPlayer1Rank = GsAdd<Image>(header.goBox1v1_vs, "ImgPlayer1Rank");
		header.textPlayer2 = GsAdd<Text>(header.goBox1v1_vs, "Player2");
		header.imgPlayer2 = GsAdd<Image>(header.goBox1v1_vs, "ImgPlayer2");
		header.spriteIntents = Resources.Load<Sprite>("Icons/intents");
		header.spriteScore = Resources.Load<Sprite>("Icons/score");
		header.spriteShots = Resources.Load<Sprite>("Icons/shots");
		header.spriteRankGold = Resources.Load<Sprite>("Icons/rankGold");
		header.spriteRankSilver = Resources.Load<Sprite>("Icons/rankSilver");
		header.spriteRankBronze = Resources.Load<Sprite>("Icons/rankBronze");
		header.animTimer = GsAdd<Animator>(header.goBoxTime, "Timer");
		GsAdd<Button>(go, "ButtonPause").onClick.AddListener(header.OnButtonPause);
		return header;
	}

	// The end panel, hidden until the end state shows it.
	static UIMissionComplete MissionComplete(GameObject parent)
	{
		GameObject go = GsChild(parent, "MissionComplete");
		go.SetActive(false);
		UIMissionComplete panel = go.AddComponent<UIMissionComplete>();
		panel.header = GameHeader(go, "UIHeader");
		panel.textScore = GsAdd<Text>(go, "Score");
		panel.goStars = new GameObject[] { GsChild(go, "StarBronze"), GsChild(go, "StarSilver"), GsChild(go, "StarGold") };
		GsAdd<Button>(go, "ButtonContinue").onClick.AddListener(panel.OnButtonContinue);
		Button retry = GsAdd<Button>(go, "ButtonRetry");
		retry.onClick.AddListener(panel.OnButtonRetry);
		panel.buttonRetry = retry.gameObject;

		panel.reward = GsAdd<UIMCReward>(go, "Reward");
		panel.reward.items = new UIMCRewardItem[3];
		for (int i = 0; i < 3; i++)
			panel.reward.items[i] = RewardItem(panel.reward.gameObject, "RewardItem" + (i + 1), panel.header);
		return panel;
	}

	static UIMCRewardItem RewardItem(GameObject parent, string name, UIHeader header)
	{
		UIMCRewardItem item = GsAdd<UIMCRewardItem>(parent, name);
		GameObject go = item.gameObject;
		go.AddComponent<Animator>();
		item.sprtieGold = Resources.Load<Sprite>("Icons/rankGold");
		item.spriteSilver = Resources.Load<Sprite>("Icons/rankSilver");
		item.spriteBronze = Resources.Load<Sprite>("Icons/rankBronze");
		item.softImgs = new Image[] { GsAdd<Image>(go, "SoftCoin1"), GsAdd<Image>(go, "SoftCoin2") };
		item.hardImgs = new Image[] { GsAdd<Image>(go, "HardCoin1"), GsAdd<Image>(go, "HardCoin2") };
		item.goXP = GsChild(go, "XP");
		item.xpImgIcon = GsAdd<Image>(item.goXP, "Icon");
		item.xpImgBar = GsAdd<Image>(item.goXP, "Bar");
		item.particleBarXp = GsChild(item.goXP, "ParticleBar");
		item.xpPrevLvl = GsAdd<Text>(item.goXP, "PrevLevel");
		item.xpNextLvl = GsAdd<Text>(item.goXP, "NextLevel");
		item.xpGain = GsAdd<Text>(item.goXP, "Gain");
		item.xgGOSlide = GsChild(item.goXP, "Slide");
		item.xpGORankUp = GsChild(item.goXP, "RankUp");
		item.xpGOLevelUp = GsChild(item.goXP, "LevelUp");
		item.rectParticles = GsRect(item.goXP, "Particles");
		item.unlockedItemText = GsAdd<Text>(item.goXP, "UnlockedItem");
		item.goSoft = GsChild(go, "Soft");
		item.sText = GsAdd<Text>(item.goSoft, "Text");
		item.goHard = GsChild(go, "Hard");
		item.hText = GsAdd<Text>(item.goHard, "Text");
		item.iconSoft = header.textSoftCurrency.gameObject;
		item.iconHard = header.textHardCurrency.gameObject;
		item.pCurrecySoft = GsChild(go, "ParticlesSoft");
		item.pCurrecyHard = GsChild(go, "ParticlesHard");
		return item;
	}

	// The currencies and lives bar of the pause panel, the end panel and the wheel.
	static UIHeader GameHeader(GameObject parent, string name)
	{
		UIHeader header = GsAdd<UIHeader>(parent, name);
		header.textLifes = GsAdd<Text>(header.gameObject, "Lifes");
		header.textSoftCurrency = GsAdd<Text>(header.gameObject, "SoftCurrency");
		header.textHardCurrency = GsAdd<Text>(header.gameObject, "HardCurrency");
		header.textLevel = GsAdd<Text>(header.gameObject, "Level");
		return header;
	}

	// ---- small builders ----

	// A root object of the scene, built inactive and activated once the scene is complete, so the
	// scripts' Awake and OnEnable find their inspector fields set.
	static GameObject GsObject(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		gsRoots.Add(go);
		return go;
	}

	static GameObject GsChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static T GsAdd<T>(GameObject parent, string name) where T : Component
	{
		return GsChild(parent, name).AddComponent<T>();
	}

	static RectTransform GsRect(GameObject parent, string name)
	{
		return (RectTransform)GsChild(parent, name).transform;
	}
}
