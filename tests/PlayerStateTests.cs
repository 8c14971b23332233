using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 11: the player's state machine, its input and the computer opponent. The host's part is
// done here as the engine would: the swipe of the frame, the release-ball animation event, the
// animations that end a state, the hoop trigger and the collisions.
public class PlayerStateTests
{
	[Fact]
	public void AGoodSwipeScoresThroughTheHoopAndAMissOnTheFloorEndsTheStreak()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			Game game = Play.Start(God.arcadeData[0].Matches[1]);
			PlayerStateController p = game.Team1[0];

			// The swipe that fills the bar up to the middle of the window drops the ball through the
			// hoop; the shot from the starting spot, inside the line, is worth two.
			Ball b = Play.Shoot(p, Play.GoodSwipe(p));
			Assert.Equal(2, b.points);
			Assert.True(Play.MissBy(b, game) < 0.1f);
			Assert.Equal(EPlayerState.PS_SHOOTING_WAITING, p.currentStateEnum);
			Play.Score(game, b);
			Assert.Equal(2 + 1, p.score);
			Assert.Equal(1, p.numberConsecutiveShots);

			// The player then runs to another spot of the court and waits for his next shot.
			Vector3 spot = p.transform.position;
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 120);
			Assert.NotEqual(spot, p.transform.position);

			// A full swipe is too strong: the ball flies over, lands on the floor and the streak ends.
			b = Play.Shoot(p, 1.0f);
			Assert.True(Play.MissBy(b, game) > 0.5f);
			Play.Hit(b, "floor");
			Assert.Equal(3, p.score);
			Assert.Equal(0, p.numberConsecutiveShots);
			Assert.True(p.didError);
			Assert.Equal(2, p.shotsFired);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void TheComputerOpponentShootsOnItsOwnInAVersusRound()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			Game game = Play.Start(God.arcadeData[0].Matches[3]);
			PlayerStateController ai = game.Team2[0];
			Assert.False(ai.isControlled);
			Assert.Equal(16, ai.difficultyIA);

			// With no input at all the computer waits, shoots at the basket, moves and shoots again.
			for (int shot = 1; shot <= 2; shot++)
			{
				Play.Until(() => ai.currentStateEnum == EPlayerState.PS_SHOOTING, 300);
				Ball b = ai.CurrentBall;
				ai.OnAnimationEventRelaseBall();
				Assert.Equal(shot, ai.shotsFired);
				Assert.True(b.bUpInTheAir);
				Assert.True(Play.AimedAtTheHoop(b, game));
				Assert.True(b.points == 2 || b.points == 3);
				Play.Score(game, b);
				Play.Until(() => ai.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 200);
			}
			Assert.Equal(2, ai.shotsIn);
			Assert.True(ai.score > 0);
			Assert.Equal(0, game.Team1[0].score);
			Assert.Equal(0, game.Team1[0].shotsFired);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void TeamMatchAttackerDrivesFeintsAndDunksThenDefendsBlockingAndHolding()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			Game game = Play.Start(God.arcadeData[0].Matches[4]);
			PlayerStateController p1 = game.Team1[0];
			PlayerStateController p2 = game.Team2[0];
			Play.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING, 300);
			Assert.Equal(EPlayerState.PS_COVERING, p2.currentStateEnum);
			Host.Frame(20);

			// A swipe to the left feints that way, and once the feint has played the attacker
			// drives to the spot by the basket, dribbling.
			Play.SwipeSideways(-200f);
			Assert.Equal(EPlayerState.PS_TEAM_ANTICIPATE_LEFT, p1.currentStateEnum);
			p1.animator.Play("anticipateL");
			Play.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_MODE_GOTO_BASKET, 30);
			Play.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING, 300);
			Assert.True(p1.CurrentState.GetDistanceToBasket() < 3.0f);
			Host.Frame(10);

			// A tap fakes a shot; when the fake has played the attacker holds the ball.
			Play.Tap();
			Assert.Equal(EPlayerState.PS_TEAM_FAINT, p1.currentStateEnum);
			p1.animator.Play("faint");
			Host.Frame(1);
			Assert.Equal(EPlayerState.PS_TEAM_MODE_IDLE_BALL, p1.currentStateEnum);

			// The defender has bitten and fallen behind him: with nobody in front, a swipe up dunks.
			p2.ChangeState(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL);
			p2.transform.position = p1.transform.position + (p1.transform.position - game.canasta.position).normalized;
			Assert.False(p1.CurrentState.IsDefenderInFront());
			Play.Swipe(0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_DUNK, p1.currentStateEnum);
			p1.DropBallFromDunk();
			Play.Score(game, game.ball);
			Assert.Equal(2, p1.score);

			// After the replay the computer attacks and the user defends, covering him: a swipe up
			// jumps to block, a swipe down holds the position to take the charge.
			Play.Until(() => game.teamAttacking == 2, 900);
			Play.Until(() => p1.currentStateEnum == EPlayerState.PS_COVERING, 300);
			Assert.Same(p1, game.GetDefenderFromAttacker(p2));
			Assert.True(p1.CurrentState.GetDistanceToBasket() < p2.CurrentState.GetDistanceToBasket());
			Play.Swipe(0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK, p1.currentStateEnum);
			Play.Until(() => p1.currentStateEnum == EPlayerState.PS_COVERING, 40);
			Play.Swipe(-0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_HOLD, p1.currentStateEnum);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void AScoredFireBallGeneratesAPowerAndEachPowerStartsAndEndsWithItsEffect()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[1];
			m.MatchData.Objectiu.objective.intents.type = GameObjective.IntentsRestriction.EIntentsRestriction.INFINITE;
			Game game = Play.Start(m);
			PlayerStateController p = game.Team1[0];
			PowerStateController powers = p.powerController;
			God.instance.tutorial.CompleteFireBall();

			// A fire ball through the hoop sets a slot cycling, and a second later a power runs.
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 300);
			p.CurrentBall.bShouldGivePowerup = true;
			Ball fire = Play.Shoot(p, Play.GoodSwipe(p));
			Play.Score(game, fire);
			Host.Frame(2);
			Assert.Contains(powers.Slots, s => s.isGenerating);
			Play.Until(() => Array.Exists(powers.Powers, x => x.IsActive), 120);
			Assert.Equal(1, p.numPowersUsed);
			// (The free throw only runs out at its spot, which the player may take a while to reach.)
			Play.Playing(p, () => !Array.Exists(powers.Powers, x => x.IsActive), 30 * 25);

			// Bonus: the balls shot while it runs are worth its multiplier.
			powers.AddPowerNow(EPowerType.P_BONUS_SCORE);
			Assert.True(p.multiplicadorPower > 1f);
			Ball b = Play.Shoot(p, Play.GoodSwipe(p));
			Assert.Equal(p.multiplicadorPower, b.multPower);
			Play.EndOf(p, EPowerType.P_BONUS_SCORE);
			Assert.Equal(1f, p.multiplicadorPower);

			// Bullet time: the world slows to a tenth while the power lasts.
			powers.AddPowerNow(EPowerType.P_BULLETTIME);
			Assert.Equal(0.1f, Time.timeScale);
			Assert.True(game.vignetting.activeSelf);
			Play.EndOf(p, EPowerType.P_BULLETTIME);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(game.vignetting.activeSelf);

			// Precision: the scoring window of the bar widens.
			Play.Playing(p, () => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			Host.Frame(1);
			float window = p.input.DMult;
			powers.AddPowerNow(EPowerType.P_PRECISION);
			Host.Frame(1);
			Assert.True(p.skills.factor > 1f);
			Assert.Equal(window * p.skills.factor, p.input.DMult, 4);
			Play.EndOf(p, EPowerType.P_PRECISION);
			Play.Playing(p, () => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			Host.Frame(1);
			Assert.Equal(window, p.input.DMult, 4);

			// Free throw: the next spot is the free-throw line, worth one, and the power only runs
			// out while the player stands there.
			powers.AddPowerNow(EPowerType.P_FREE_THROW);
			b = Play.Shoot(p, Play.GoodSwipe(p));
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 200);
			Assert.Equal(game.freeThrowPositionCenter.position, p.transform.position);
			b = Play.Shoot(p, Play.GoodSwipe(p));
			Assert.Equal(1, b.points);
			Play.EndOf(p, EPowerType.P_FREE_THROW);

			// Rampage: the rampage camera, and the next ball is shot from the same spot at once.
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			powers.AddPowerNow(EPowerType.P_RAMPAGE);
			Assert.Equal(ECameraState.CS_GAME_RAMPAGE, game.cameraController.currentStateEnum);
			Vector3 spot = p.transform.position;
			Play.Shoot(p, Play.GoodSwipe(p));
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 15);
			Assert.Equal(spot, p.transform.position);
			Play.EndOf(p, EPowerType.P_RAMPAGE);
			Assert.Equal(ECameraState.CS_GAME_SINGLEPLAYER, game.cameraController.currentStateEnum);

			// Teleport: the player is at his next spot at once, leaving a trail copy behind.
			powers.AddPowerNow(EPowerType.P_TELETRANSPORT);
			Play.Shoot(p, Play.GoodSwipe(p));
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			Assert.Contains(p.modelCopy, c => c.renderer.enabled);
			Host.Frame(1);
			Assert.Equal(EPlayerState.PS_WAITING_TO_SHOOT, p.currentStateEnum);
			Play.EndOf(p, EPowerType.P_TELETRANSPORT);
			Play.Shoot(p, Play.GoodSwipe(p));
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			Assert.DoesNotContain(p.modelCopy, c => c.renderer.enabled);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void AMultiplayerMatchReplaysTheGhostsShotsAndPowersAtTheirTimes()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			// The recording: a made three, a precision power, a move, then a miss.
			GhostData ghost = new GhostData();
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, 1f, Vector3.zero, 0, EPowerType.P_BONUS_SCORE, 1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOT_RESULT, 2f, Vector3.zero, 3, EPowerType.P_BONUS_SCORE, 1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_POWERUP, 2.5f, Vector3.zero, 0, EPowerType.P_PRECISION, -1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_MOVE, 3f, new Vector3(4f, 0f, 2f), 0, EPowerType.P_BONUS_SCORE, -1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, 5f, Vector3.zero, 0, EPowerType.P_BONUS_SCORE, 2));

			MatchMulti m = new MatchMulti();
			m.MatchData = new MatchData();
			m.MatchData.GameType = MatchData.EGameType.Multiplayer;
			m.MatchData.matchType = MatchData.MatchType.ShootContest;
			m.MatchData.Objectiu = God.arcadeData[0].Matches[0].MatchData.Objectiu;
			m.MatchData.EnemyPlayer = God.arcadeData[0].Matches[0].MatchData.EnemyPlayer;
			m.MatchData.Ghost = ghost;
			Game game = Play.Start(m);
			PlayerStateController g = game.Team2[0];
			Assert.Equal(Game.GAME_TYPE.VS_COMPUTER_THROW, game.gameType);

			// Nothing happens before the first event's time.
			Play.Until(() => game.gameTime >= 0.9f, 120);
			Assert.Equal(EPlayerState.PS_WAITING_TO_SHOOT, g.currentStateEnum);

			// The made shot flies into the hoop; its points come from the recording, once.
			Play.Until(() => g.currentStateEnum == EPlayerState.PS_SHOOTING, 10);
			Ball b = g.CurrentBall;
			g.OnAnimationEventRelaseBall();
			Assert.True(Play.MissBy(b, game) < 0.1f);
			Play.Score(game, b);
			Assert.Equal(0, g.score);
			Play.Until(() => g.score == 3, 40);
			Assert.True(game.gameTime >= 2f && game.gameTime < 2.2f);

			Play.Until(() => g.powerController.Powers[(int)EPowerType.P_PRECISION].IsActive, 20);
			Assert.True(game.gameTime >= 2.5f);

			// The ghost stays where it shot until its recorded move.
			Vector3 spot = g.transform.position;
			Play.Until(() => game.gameTime >= 2.9f, 20);
			Assert.Equal(spot, g.transform.position);
			Play.Until(() => g.currentStateEnum == EPlayerState.PS_RUNNING, 10);
			Play.Until(() => g.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 60);
			Assert.Equal(new Vector3(4f, 0f, 2f), g.transform.position);

			// The missed shot misses.
			Play.Until(() => g.currentStateEnum == EPlayerState.PS_SHOOTING, 90);
			Assert.True(game.gameTime >= 5f);
			b = g.CurrentBall;
			g.OnAnimationEventRelaseBall();
			Assert.True(Play.MissBy(b, game) > 0.3f);
			Assert.Equal(3, g.score);
			log.AssertNoErrors();
		}
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void OnlyAnUpwardSwipeShootsAndTheSpotGivesThePoints()
	{
		using (PlayLog log = new PlayLog())
		{
			World.Boot();
			Game game = Play.Start(God.arcadeData[0].Matches[1]);
			PlayerStateController p = game.Team1[0];
			Play.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 300);

			// A tap, a sideways swipe and a swipe down are no shots and leave the bar empty.
			Play.Tap();
			Play.SwipeSideways(300f);
			Play.Swipe(-0.4f);
			Assert.Equal(EPlayerState.PS_WAITING_TO_SHOOT, p.currentStateEnum);
			Assert.Equal(0f, p.input.BarPercent);

			// The bar follows the finger while it is down; back where it began, it is no shot.
			Host.SetMouse(new Vector3(640f, 100f, 0f), true, true, false);
			Host.Frame(1);
			Host.SetMouse(new Vector3(640f, 100f + 0.25f * 720f, 0f), false, true, false);
			Host.Frame(1);
			Assert.Equal(0.5f, p.input.BarPercent, 3);
			Host.SetMouse(new Vector3(640f, 100f, 0f), false, false, true);
			Host.Frame(1);

			// Beyond the line a shot is worth three, inside it two; the farther, the higher the window.
			p.transform.position = new Vector3(7f, 0f, 0f);
			Host.Frame(1);
			Assert.Equal(3, p.input.Points);
			float far = p.input.IndicatorHeight;
			p.transform.position = new Vector3(3f, 0f, 0f);
			Host.Frame(1);
			Assert.Equal(2, p.input.Points);
			Assert.True(p.input.IndicatorHeight < far);

			// A swipe just outside the window falls short and misses.
			Ball b = Play.Shoot(p, p.input.IndicatorHeight - p.input.DMult * 1.3f);
			Assert.True(Play.MissBy(b, game) > 0.2f);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void SkillsComeFromRankLevelAndItemsAndTheModelFromTheAvatar()
	{
		World.Boot();
		foreach (string name in new[] { "GenericMale", "GenericFemale", "BOSS3" })
			Play.ModelPrefab(name);
		CustomizePlayer c = new GameObject("Closet").AddComponent<CustomizePlayer>();

		Player bronze = new Player().createBronzePlayer();
		bronze.level = 10;
		Player gold = new Player().createGoldPlayer();
		gold.level = 30;
		Skills s = c.GetSkills(bronze);
		Skills g = c.GetSkills(gold);
		Assert.True(s.velocity < g.velocity);
		Assert.Equal(100, g.defense);
		Assert.Equal(1f, s.factor);
		Assert.Equal(50, c.GetSkills(null).velocity);

		// A speed item adds its percent of the rank and level skill (30 here) to the velocity.
		ItemClothing shoes = God.itemCollection.findById(bronze.avatar.shoes);
		ItemClothing.Skill skill = shoes.skill;
		int increment = shoes.skillIncrement;
		try
		{
			shoes.skill = ItemClothing.Skill.None;
			s = c.GetSkills(bronze);
			shoes.skill = ItemClothing.Skill.Speed;
			shoes.skillIncrement = 20;
			Skills fast = c.GetSkills(bronze);
			Assert.Equal(s.velocity + 6, fast.velocity);
			Assert.Equal(s.defense, fast.defense);
		}
		finally
		{
			shoes.skill = skill;
			shoes.skillIncrement = increment;
		}

		// The model follows the avatar and is loaded again once a caller has destroyed it.
		bronze.avatar.isMale = false;
		c.Customize(bronze);
		Assert.Equal("GenericFemale", c.Model.name);
		UnityEngine.Object.Destroy(c.Model.gameObject);
		Host.Frame(1);
		bronze.avatar.model = AvatarEdit.MODEL.BOSS3;
		c.Customize(bronze);
		Assert.Equal("BOSS3", c.Model.name);
		Assert.Same(c.transform, c.Model.transform.parent);
		c.Customize(null);
		Assert.Equal("GenericMale", c.Model.name);
		Host.Frame(1);
		Assert.Single(c.GetComponentsInChildren<PlayerModel>());
	}
}

// The host's part of a match for these tests.
static class Play
{
	const float FullSwipe = 0.5f * 720f;

	// Builds the match scene, skips the intro and ends the countdown: play is on.
	public static Game Start(Match m)
	{
		if (m.MatchData.ControllerPlayer == null)
			m.MatchData.ControllerPlayer = God.usuari.userTeam.players[0];
		Game game = Scenes.BuildMatch(m);
		Host.Frame(1);
		if (game.gameType != Game.GAME_TYPE.TEAM_ONE_VS_ONE)
		{
			SkipIntro();
			game.uiGame.bubbleBox.EventStartGame();
		}
		return game;
	}

	// A player model as the scene's Resources hold it.
	public static void ModelPrefab(string name)
	{
		string path = "Prefabs/Players/" + name;
		if (Host.Prefabs.ContainsKey(path) && Host.Prefabs[path] != null)
			return;
		GameObject prefab = new GameObject(name);
		Host.Prefabs[path] = prefab;
		PlayerModel model = prefab.AddComponent<PlayerModel>();
		model.animator = prefab.AddComponent<Animator>();
		model.renderer = prefab.AddComponent<Renderer>();
		GameObject hand = new GameObject("HandBone");
		hand.transform.SetParent(prefab.transform, false);
		model.ballBone = hand.transform;
	}

	public static void SkipIntro()
	{
		Host.SetMouse(Vector3.zero, false, false, true);
		Host.Frame(1);
	}

	public static void Until(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++)
			Host.Frame(1);
		Assert.True(done(), "not reached in " + frames + " frames");
	}

	// The bar power in the middle of the player's scoring window.
	public static float GoodSwipe(PlayerStateController p)
	{
		Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 600);
		Host.Frame(1);
		return p.input.IndicatorHeight;
	}

	// An upward swipe (downward when negative) filling the bar to power.
	public static void Swipe(float power)
	{
		Host.SetMouse(new Vector3(640f, 200f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 200f + power * FullSwipe, 0f), false, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 200f + power * FullSwipe, 0f), false, false, true);
		Host.Frame(1);
	}

	public static void SwipeSideways(float dx)
	{
		Host.SetMouse(new Vector3(400f, 300f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(400f + dx, 300f, 0f), false, false, true);
		Host.Frame(1);
	}

	public static void Tap()
	{
		Host.SetMouse(new Vector3(640f, 300f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 300f, 0f), false, false, true);
		Host.Frame(1);
	}

	// The player waits for his shot, swipes with the power given, and the release animation lets
	// the ball go.
	public static Ball Shoot(PlayerStateController p, float power)
	{
		Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 600);
		Swipe(power);
		Assert.Equal(EPlayerState.PS_SHOOTING, p.currentStateEnum);
		Ball b = p.CurrentBall;
		p.OnAnimationEventRelaseBall();
		Assert.True(b.bUpInTheAir);
		return b;
	}

	public static void Score(Game game, Ball b)
	{
		game.canastaCheck.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
	}

	public static void Hit(Ball b, string collider)
	{
		b.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(collider).GetComponent<Collider>()));
	}

	// How far from the centre of the hoop the ball, as launched, comes down through its height.
	public static float MissBy(Ball b, Game game)
	{
		Vector3 p0 = b.transform.position;
		Vector3 v = b.GetComponent<Rigidbody>().velocity;
		Vector3 hoop = game.canasta.position;
		const float g = 9.81f;
		// p0.y + v.y t - g t^2 / 2 = hoop.y, the later root (the ball coming down).
		float disc = v.y * v.y - 2f * g * (hoop.y - p0.y);
		if (disc < 0f)
			return float.MaxValue;
		float t = (v.y + (float)Math.Sqrt(disc)) / g;
		Vector3 at = p0 + v * t;
		return new Vector2(at.x - hoop.x, at.z - hoop.z).magnitude;
	}

	// The ball flies straight at the hoop, seen from above.
	public static bool AimedAtTheHoop(Ball b, Game game)
	{
		Vector3 v = b.GetComponent<Rigidbody>().velocity;
		Vector3 to = game.canasta.position - b.transform.position;
		return v.y > 0f && Vector3.Angle(new Vector3(v.x, 0f, v.z), new Vector3(to.x, 0f, to.z)) < 1f;
	}

	// Runs the match until done; meanwhile each shot the player starts by himself (the waiting
	// state's timeout) is released as its animation would.
	public static void Playing(PlayerStateController p, Func<bool> done, int frames)
	{
		Until(() =>
		{
			if (p.currentStateEnum == EPlayerState.PS_SHOOTING)
				p.OnAnimationEventRelaseBall();
			return done();
		}, frames);
	}

	// Plays until the power has run out, within its longest duration.
	public static void EndOf(PlayerStateController p, EPowerType type)
	{
		Playing(p, () => !p.powerController.Powers[(int)type].IsActive, 30 * 15);
	}
}

// Fails a test on any exception or error the engine logged while running the scripts.
sealed class PlayLog : IDisposable
{
	readonly List<string> errors = new List<string>();
	readonly Application.LogCallback callback;

	public PlayLog()
	{
		callback = (text, stack, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error)
				errors.Add(text + "\n" + stack);
		};
		Application.logMessageReceived += callback;
	}

	public void AssertNoErrors()
	{
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	public void Dispose()
	{
		Application.logMessageReceived -= callback;
	}
}
