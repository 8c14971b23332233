using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The match (Game, its state machine, the HUD, the end of a match) and the prize wheel.
// The host's part is done here as the engine would: the swipe of the frame, the release-ball
// animation event, the hoop trigger and the floor's collision, the countdown's animation events.
public class MatchTests
{
	[Fact]
	public void ShootingRoundScoresWithStreakAndCleanBonusAndEndsByItsShots()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[1];
			m.MatchData.Objectiu.objective.intents.intentsRestriction = 3;
			Game game = MatchPlay.Start(m);
			PlayerStateController p = game.Team1[0];
			Assert.Equal(Game.GAME_TYPE.ONE_PLAYER, game.gameType);
			Assert.Equal(EGameState.GS_SINGLEPLAYER_INTRO, game.gameStateController.currentStateEnum);
			Assert.False(game.canastaCheck.activeSelf);

			// The cutscene walks the player to his spot; nothing is shot before the countdown ends.
			Host.Frame(200);
			Assert.Equal(EGameState.GS_SINGLEPLAYER_INGAME, game.gameStateController.currentStateEnum);
			Assert.True(Vector3.Distance(game.startingShoot1.transform.position, p.transform.position) < 0.01f);
			Assert.True(game.canastaCheck.activeSelf);
			Assert.Equal(0, p.shotsFired);
			game.uiGame.bubbleBox.EventStartGame();

			// Clean baskets earn a point more; the third in a row doubles, here through the rim.
			Ball b1 = MatchPlay.Shoot(p);
			MatchPlay.Score(game, b1);
			MatchPlay.Hit(b1, "floor");
			int expected = b1.points + 1;
			Assert.Equal(expected, p.score);
			Assert.Equal("+" + expected, game.uiGame.scoreText.text.text);

			Ball b2 = MatchPlay.Shoot(p);
			MatchPlay.Score(game, b2);
			MatchPlay.Hit(b2, "floor");
			expected += b2.points + 1;

			Ball b3 = MatchPlay.Shoot(p);
			MatchPlay.Hit(b3, "aro");
			MatchPlay.Score(game, b3);
			expected += b3.points * 2;
			Assert.Equal(expected, p.score);
			Assert.Equal("+" + (b3.points * 2), game.uiGame.scoreText.text.text);

			// Three shots end the round; the end waits for the last ball to land.
			Host.Frame(3);
			Assert.Equal("3", game.uiGame.header.textPerformance.text);
			Assert.True(p.end);
			Assert.Equal(EGameState.GS_SINGLEPLAYER_INGAME, game.gameStateController.currentStateEnum);
			MatchPlay.Hit(b3, "floor");
			Host.Frame(2);
			Assert.Equal(EGameState.GS_SINGLEPLAYER_END, game.gameStateController.currentStateEnum);
			Assert.False(game.uiGame.missionComplete.gameObject.activeSelf);
			Host.Frame(31);
			Assert.True(game.uiGame.missionComplete.gameObject.activeSelf);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void ThreePointContestShootsTheCartsEmptyAndEnds()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[2];
			// Five shots: one ball a cart, the striped money ball.
			m.MatchData.Objectiu.objective.intents.intentsRestriction = 5;
			Game game = MatchPlay.Start(m);
			PlayerStateController p = game.Team1[0];
			Assert.Equal(Game.GAME_TYPE.THREE_POINT, game.gameType);
			MatchPlay.SkipIntro();
			Assert.Equal(EGameState.GS_3P_INGAME, game.gameStateController.currentStateEnum);
			game.uiGame.bubbleBox.EventStartGame();
			foreach (BallCart cart in game.carts)
				Assert.Equal(new[] { "StrippedBall" }, ActiveBalls(cart));

			for (int i = 0; i < 5; i++)
			{
				Ball b = MatchPlay.Shoot(p);
				// The flight, while the camera of the cart follows the money ball.
				Host.Frame(20);
				Assert.NotNull(game.cameraController.cCurrentTreePoint);
				MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
				MatchPlay.Hit(b, "floor");
				Assert.False(b.gameObject.activeSelf);
			}
			Assert.Equal(15, p.score);
			MatchPlay.Until(() => game.gameStateController.currentStateEnum == EGameState.GS_3P_END, 10);
			Assert.Null(game.cameraController.cCurrentTreePoint);
			foreach (BallCart cart in game.carts)
				Assert.True(cart.isEmpty());
			Host.Frame(31);
			Assert.True(game.uiGame.missionComplete.gameObject.activeSelf);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void TeamMatchChangesPossessionOnAScoreAndOnTheClockAndEndsByTime()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[4];
			m.MatchData.Items = new[] { ItemConsumable.EItemConsumable.IC_SPEED };
			Game game = MatchPlay.Start(m);
			PlayerStateController p1 = game.Team1[0];
			PlayerStateController p2 = game.Team2[0];
			Assert.Equal(Game.GAME_TYPE.TEAM_ONE_VS_ONE, game.gameType);
			// The speed item quickens only the player who took it.
			Assert.Equal(Mathf.Lerp(2f, 5f, p1.skills.velocity / 100f) * 1.25f, p1.MoveSpeed);
			Assert.Equal(Mathf.Lerp(2f, 5f, p2.skills.velocity / 100f), p2.MoveSpeed);
			Assert.Equal(EGameState.GS_TEAM_GAME, game.gameStateController.currentStateEnum);
			Assert.Equal(1, game.teamAttacking);
			Assert.Same(p1, game.GetPlayerWithBall());
			Assert.Same(p2, game.GetDefenderFromAttacker(p1));

			// A basket by team 1 is replayed, then team 2 attacks.
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING, 300);
			Host.Frame(20);
			Ball b = MatchPlay.Shoot(p1, waiting: EPlayerState.PS_TEAM_IDLE_BOUNCING);
			MatchPlay.Score(game, b);
			Assert.True(p1.score >= 2);
			MatchPlay.Until(() => game.replay.isReplayOn, 90);
			MatchPlay.Until(() => game.teamAttacking == 2, 900);
			Assert.Same(p2, game.GetPlayerWithBall());
			Assert.Equal(24f, game.possessionTime);

			// The computer's shot never leaves his hand here: a clock runs out and the ball goes back.
			MatchPlay.Until(() => game.isCountingPosession, 300);
			MatchPlay.Until(() => game.teamAttacking == 1, 30 * 30);
			Assert.Equal(0, p2.score);

			// The objective's minute ends the match; the panel follows a second later.
			MatchPlay.Until(() => game.gameStateController.currentStateEnum == EGameState.GS_TEAM_END, 60 * 30);
			Assert.Equal(0f, game.timeLeft);
			Host.Frame(31);
			Assert.True(game.uiGame.missionComplete.gameObject.activeSelf);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void PauseFreezesTheMatchContinueResumesAndExitDeclinesThePendingFriendMatch()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Connection.swipe2Url = GameServer.Server.Start(0);
			Scenes.Register();
			UIMultiplayer.goToMultiplayer = false;

			// A friend has challenged the user; the server holds the challenge pending.
			string friend = "friend_" + Guid.NewGuid().ToString("N");
			MatchPlay.Server(cb => ServerData.newMatchFriend(friend, "1", "10", "", cb));
			string id = MatchPlay.Challenge(friend)["idMultiplayer"].ToString();

			MatchMulti m = MatchPlay.MultiplayerMatch();
			m.Entry = new MultiplayerEntry();
			m.Entry.tipo = MultiplayerEntry.friendly_pending;
			m.Entry.idMultiplayer = id;
			Game game = MatchPlay.StartPlaying(m);
			Host.Frame(10);

			game.uiGame.header.OnButtonPause();
			Assert.True(game.isPaused);
			Assert.False(game.uiGame.header.gameObject.activeSelf);
			Assert.False(game.uiGame.pause.buttonRetry.activeSelf);
			Assert.Equal(LocaleManager.getLiteral("_multiplayer_min"), game.uiGame.pause.textMissionName.text);
			float left = game.timeLeft;
			Host.Frame(30);
			Assert.Equal(left, game.timeLeft);

			// Continue: the panel closes, the countdown runs, and play resumes when it ends.
			game.uiGame.pause.OnButtonContinue();
			game.uiGame.pause.OnEventStartResumCountDown();
			Assert.True(game.uiGame.header.gameObject.activeSelf);
			Assert.True(game.isPaused);
			game.uiGame.bubbleBox.EventStartGame();
			Assert.False(game.isPaused);
			Host.Frame(30);
			Assert.True(game.timeLeft < left);

			// Exit, confirmed: the challenge is declined on the server and the menu opens on the
			// multiplayer screen.
			Host.SetKeyDown(KeyCode.Escape);
			Host.Frame(1);
			Assert.True(game.isPaused);
			game.uiGame.pause.OnButtonExit();
			UIGenericPopup.Instance.popupGeneric.OnOk();
			World.RunUntil(() => Application.loadedLevelName == "main_menu" && UIMultiplayer.goToMultiplayer);
			JObject challenge = MatchPlay.Challenge(friend);
			Assert.Equal("played", (string)challenge["state"]);
			Assert.Equal(0, (int)challenge["res2"]);
			UIHome home = World.MenuIntro();
			Host.Frame(1);
			Assert.Equal(new[] { "Multiplayer" }, World.Shown(home));
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void EndOfMatchGivesTheMedalSavesTheResultPaysTheRewardsAndContinuesToTheCareer()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			MatchPlay.RegisterMenuLoads();
			Player player = God.usuari.userTeam.players[0];
			int level = player.level;
			player.experience = Player.GetXPRequiredToLevelUp(level) - 10;
			int soft = God.usuari.SoftCurrency;

			// Score at least 10 points in 30 seconds: 10 bronze, 15 silver, 20 gold.
			Match m = God.arcadeData[0].Matches[0];
			Game game = MatchPlay.StartPlaying(m);
			for (int i = 0; i < 4; i++)
			{
				Ball b = MatchPlay.Shoot(game.Team1[0]);
				MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
			}
			int score = game.Team1[0].score;
			int medal = score >= 20 ? 3 : score >= 15 ? 2 : 1;
			MatchPlay.Until(() => game.uiGame.missionComplete.gameObject.activeSelf, 31 * 30);

			UIMissionComplete panel = game.uiGame.missionComplete;
			Assert.Equal(medal, Array.FindAll(panel.goStars, s => s.activeSelf).Length);
			Assert.Equal((MatchResult.TypeResult)medal, m.MatchData.Result.result);
			Assert.Equal((MatchResult.TypeResult)medal, God.usuari.CampaignResults[m.MatchData.MatchID].result);
			Assert.Equal((MatchResult.TypeResult)medal, God.gameStates.loadArcade()[0].Matches[0].MatchData.Result.result);

			// Every medal up to the one won is paid: coins, then experience with a level up.
			int coins = 0, xp = 0;
			for (int i = 0; i < medal; i++)
			{
				coins += m.SoftReward[i];
				xp += m.ExpReward[i];
			}
			UIMCRewardItem[] items = panel.reward.items;
			Assert.Equal('s', items[0].typ);
			items[0].PlaySoftTransfer();
			Assert.Equal(soft + coins, God.usuari.SoftCurrency);
			UIMCRewardItem xpItem = Array.Find(items, it => it.gameObject.activeSelf && it.typ == 'x');
			xpItem.PlayXPGain();
			MatchPlay.Until(() => xpItem.end, 300);
			int expectedLevel = level + 1, expectedXp = xp - 10;
			for (; expectedXp >= Player.GetXPRequiredToLevelUp(expectedLevel); expectedLevel++)
				expectedXp -= Player.GetXPRequiredToLevelUp(expectedLevel);
			Assert.Equal(expectedLevel, player.level);
			Assert.Equal(expectedXp, player.experience);

			panel.OnButtonContinue();
			Assert.True(MainArcadeController.goToArcade);
			Assert.True(MainArcadeController.completedMission);
			MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 60);
			UserData saved = God.gameStates.loadUser();
			Assert.Equal(soft + coins, saved.SoftCurrency);
			Assert.Equal(expectedLevel, saved.userTeam.players[0].level);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void PrizeWheelShotWithABoughtGoldBallAwardsThePrizeAndSavesIt()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			God.usuari.GoodRouletteBalls = 0;
			God.store.awardCurrency(true, StoreValues.PURCHASE_GOLD_ROULETTE.val - God.usuari.HardCurrency);
			// The daily missions' wheel button opens the wheel.
			Scenes.Register();
			UIHome home = MenuTests.OpenMainMenu();
			World.RunUntil(() => PlayerPrefs.HasKey("missionsID")); // the menu's daily data is in
			MatchPlay.Press(home.uiMissions.gameObject, "ButtonWheel");
			Host.Frame(1);
			Assert.Equal("scene_loteria", Application.loadedLevelName);
			Game game = Game.Instance;
			Host.Frame(1);
			Ruleta ruleta = UnityEngine.Object.FindObjectOfType<Ruleta>();
			PlayerStateController p = game.Team1[0];
			Assert.Equal(EGameState.GS_RULETA_GAME, game.gameStateController.currentStateEnum);
			// The wheel switched off and on again still takes the baskets.
			ruleta.gameObject.SetActive(false);
			ruleta.gameObject.SetActive(true);
			Assert.Equal(EPlayerState.PS_IDLE_NO_BALL, p.currentStateEnum);

			// No gold ball left: the button buys one with hard coins, and the player gets it.
			MatchPlay.Press(ruleta.goldBallButton, "ButtonWheel");
			Assert.Equal(0, God.usuari.HardCurrency);
			Assert.Equal(0, God.usuari.GoodRouletteBalls);
			Assert.False(ruleta.goldBallButton.transform.Find("ButtonWheel").GetComponent<UnityEngine.UI.Button>().interactable);
			Ball b = MatchPlay.Shoot(p);
			Assert.Same(ruleta.ballMaterials[2], b.mat1);

			Wealth before = new Wealth();
			MatchPlay.Score(game, b);
			Host.Frame(50);
			Wealth after = new Wealth();

			// The prize shown in the middle slot is the one given, and it is saved.
			Texture shown = ruleta.prizes[2].GetComponent<Renderer>().material.mainTexture;
			string kind = ((Ruleta.TextureNums)(Array.IndexOf(ruleta.prizeTextures, shown) + 1)).ToString();
			string text = ruleta.textPrizes[2].text;
			if (kind.StartsWith("Coins"))
				Assert.Equal(new Wealth(before, soft: int.Parse(text)), after);
			else if (kind.StartsWith("Chapa"))
				Assert.Equal(new Wealth(before, hard: int.Parse(text)), after);
			else if (kind.StartsWith("Consum"))
				Assert.Equal(new Wealth(before, consumables: int.Parse(text)), after);
			else
				Assert.Equal(new Wealth(before, items: 1), after);
			UserData saved = God.gameStates.loadUser();
			Assert.Equal(after.soft, saved.SoftCurrency);
			Assert.Equal(after.hard, saved.HardCurrency);

			// The wheel is ready for the next ball, and the player waits without one.
			Host.Frame(60);
			Assert.True(ruleta.goldBallButton.transform.Find("ButtonWheel").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.Equal(EPlayerState.PS_IDLE_NO_BALL, p.currentStateEnum);
			log.AssertNoErrors();
		}
	}

	// ---- single rules of the match ----

	[Fact]
	public void RetrySpendsTheLivesAndReloadsOnlyWhenThereAreEnough()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			MatchPlay.RegisterMenuLoads();
			// A match of the second world costs one life.
			Match m = God.arcadeData[1].Matches[0];
			Assert.Equal(1, God.GetConsumedLifesForMatch(m));
			Game game = MatchPlay.StartPlaying(m);

			God.usuari.Lifes = 0;
			game.Pause();
			Assert.Equal(string.Empty, game.uiGame.pause.textCostLifes.text);
			Assert.True(game.uiGame.pause.goCostLifes.activeSelf);
			game.uiGame.pause.OnbuttonRetry();
			Host.Frame(2);
			Assert.NotEqual("LoadingScreen", Application.loadedLevelName);
			Assert.True(UIGenericPopup.Instance.popupLifes.gameObject.activeSelf);

			God.usuari.Lifes = 1;
			game.uiGame.pause.OnbuttonRetry();
			Assert.Equal(0, God.usuari.Lifes);
			Assert.Equal("game_singleplayer", LoadingController.sceneToLoad);
			Assert.Same(m, God.matchToPlay);
			Host.Frame(1);
			Assert.Equal("LoadingScreen", Application.loadedLevelName);

			// The end panel's retry after a lost match: one shot, missed.
			MatchPlay.Until(() => Application.loadedLevelName == "game_singleplayer", 60);
			m.MatchData.Objectiu.objective.intents.intentsRestriction = 1;
			game = MatchPlay.StartPlaying(m);
			Ball b = MatchPlay.Shoot(game.Team1[0]);
			MatchPlay.Hit(b, "floor");
			MatchPlay.Until(() => game.uiGame.missionComplete.gameObject.activeSelf, 60);
			God.usuari.Lifes = 1;
			LoadingController.sceneToLoad = string.Empty;
			game.uiGame.missionComplete.OnButtonRetry();
			Assert.Equal(0, God.usuari.Lifes);
			Assert.Equal("game_singleplayer", LoadingController.sceneToLoad);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void ThreePointCartsHoldTheIntentsOfTheObjectiveAtMostFiveEach()
	{
		using (MatchLog log = new MatchLog())
		{
			// 23 shots: four a cart, the leftover three dropped; the money ball comes last.
			World.Boot();
			Match m = God.arcadeData[0].Matches[2];
			m.MatchData.Objectiu.objective.intents.intentsRestriction = 23;
			Game game = MatchPlay.Start(m);
			foreach (BallCart cart in game.carts)
			{
				Assert.Equal(new[] { "Ball1", "Ball2", "Ball3", "StrippedBall" }, ActiveBalls(cart));
				Assert.Equal("StrippedBall", cart.balls[3].name);
			}

			// Unlimited shots: five a cart.
			World.Boot();
			m = God.arcadeData[0].Matches[2];
			m.MatchData.Objectiu.objective.intents.type = GameObjective.IntentsRestriction.EIntentsRestriction.INFINITE;
			game = MatchPlay.Start(m);
			foreach (BallCart cart in game.carts)
				Assert.Equal(new[] { "Ball1", "Ball2", "Ball3", "Ball4", "StrippedBall" }, ActiveBalls(cart));
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void AMissedWheelBallGivesNoPrizeAndTheButtonsBack()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			God.usuari.BadRouletteBalls = 1;
			Game game = Scenes.SceneLoteria();
			Host.Frame(1);
			Ruleta ruleta = UnityEngine.Object.FindObjectOfType<Ruleta>();
			PlayerStateController p = game.Team1[0];

			MatchPlay.Press(ruleta.silverBallButton, "ButtonWheel");
			Assert.Equal(0, God.usuari.BadRouletteBalls);
			Ball b = MatchPlay.Shoot(p);
			Assert.Same(ruleta.ballMaterials[1], b.mat1);
			Wealth before = new Wealth();
			MatchPlay.Hit(b, "floor");
			Host.Frame(120);
			Assert.Equal(before, new Wealth());
			Assert.True(ruleta.goldBallButton.transform.Find("ButtonWheel").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.Equal(EPlayerState.PS_IDLE_NO_BALL, p.currentStateEnum);
			// The shot is one ball: the player does not get another.
			Assert.Null(p.CurrentBall);
			log.AssertNoErrors();
		}
	}

	static string[] ActiveBalls(BallCart cart)
	{
		List<string> names = new List<string>();
		foreach (Ball b in cart.balls)
			if (b.gameObject.activeSelf && !names.Contains(b.name))
				names.Add(b.name);
		return names.ToArray();
	}

	// What the wheel may give: coins of each kind, consumables and rewarded items.
	sealed class Wealth
	{
		public int soft, hard, consumables, items;

		public Wealth()
		{
			soft = God.usuari.SoftCurrency;
			hard = God.usuari.HardCurrency;
			foreach (ItemConsumable c in God.usuari.Items)
				consumables += c.Quantity;
			foreach (int n in God.usuari.RewardedItems.Values)
				items += n;
		}

		public Wealth(Wealth w, int soft = 0, int hard = 0, int consumables = 0, int items = 0)
		{
			this.soft = w.soft + soft;
			this.hard = w.hard + hard;
			this.consumables = w.consumables + consumables;
			this.items = w.items + items;
		}

		public override bool Equals(object o)
		{
			Wealth w = o as Wealth;
			return w != null && w.soft == soft && w.hard == hard && w.consumables == consumables && w.items == items;
		}

		public override int GetHashCode() { return soft ^ hard ^ consumables ^ items; }

		public override string ToString() { return "soft " + soft + " hard " + hard + " consumables " + consumables + " items " + items; }
	}
}
