using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's state machine, its input and the computer opponent. The host's part is
// done here as the engine would: the swipe of the frame, the release-ball animation event, the
// animations that end a state, the hoop trigger and the collisions.
public class PlayerStateTests
{
	[Fact]
	public void AGoodSwipeScoresThroughTheHoopAndAMissOnTheFloorEndsTheStreak()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Game game = MatchPlay.StartPlaying(God.arcadeData[0].Matches[1]);
			PlayerStateController p = game.Team1[0];

			// The swipe that fills the bar up to the middle of the window drops the ball through the
			// hoop; the shot from the starting spot, inside the line, is worth two.
			Ball b = MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			Assert.Equal(2, b.points);
			Assert.True(MatchPlay.MissBy(b, game) < 0.1f);
			Assert.Equal(EPlayerState.PS_SHOOTING_WAITING, p.currentStateEnum);
			MatchPlay.Score(game, b);
			Assert.Equal(2 + 1, p.score);
			Assert.Equal(1, p.numberConsecutiveShots);

			// The player then runs to another spot of the court and waits for his next shot.
			Vector3 spot = p.transform.position;
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 120);
			Assert.NotEqual(spot, p.transform.position);

			// A full swipe is too strong: the ball flies over, lands on the floor and the streak ends.
			b = MatchPlay.Shoot(p, 1.0f);
			Assert.True(MatchPlay.MissBy(b, game) > 0.5f);
			MatchPlay.Hit(b, "floor");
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
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Game game = MatchPlay.StartPlaying(God.arcadeData[0].Matches[3]);
			PlayerStateController ai = game.Team2[0];
			Assert.False(ai.isControlled);
			Assert.Equal(16, ai.difficultyIA);

			// With no input at all the computer waits, shoots at the basket, moves and shoots again.
			for (int shot = 1; shot <= 2; shot++)
			{
				MatchPlay.Until(() => ai.currentStateEnum == EPlayerState.PS_SHOOTING, 300);
				Ball b = ai.CurrentBall;
				ai.OnAnimationEventRelaseBall();
				Assert.Equal(shot, ai.shotsFired);
				Assert.True(b.bUpInTheAir);
				Assert.True(MatchPlay.AimedAtTheHoop(b, game));
				Assert.True(b.points == 2 || b.points == 3);
				MatchPlay.Score(game, b);
				MatchPlay.Until(() => ai.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 200);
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
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Game game = MatchPlay.StartPlaying(God.arcadeData[0].Matches[4]);
			PlayerStateController p1 = game.Team1[0];
			PlayerStateController p2 = game.Team2[0];
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING, 300);
			Assert.Equal(EPlayerState.PS_COVERING, p2.currentStateEnum);
			Host.Frame(20);

			// A swipe to the left feints that way, and once the feint has played the attacker
			// drives to the spot by the basket, dribbling.
			MatchPlay.SwipeSideways(-200f);
			Assert.Equal(EPlayerState.PS_TEAM_ANTICIPATE_LEFT, p1.currentStateEnum);
			p1.animator.Play("anticipateL");
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_MODE_GOTO_BASKET, 30);
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING, 300);
			Assert.True(p1.CurrentState.GetDistanceToBasket() < 3.0f);
			Host.Frame(10);

			// A tap fakes a shot; when the fake has played the attacker holds the ball.
			MatchPlay.Tap();
			Assert.Equal(EPlayerState.PS_TEAM_FAINT, p1.currentStateEnum);
			p1.animator.Play("faint");
			Host.Frame(1);
			Assert.Equal(EPlayerState.PS_TEAM_MODE_IDLE_BALL, p1.currentStateEnum);

			// The defender has bitten and fallen behind him: with nobody in front, a swipe up dunks.
			p2.ChangeState(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL);
			p2.transform.position = p1.transform.position + (p1.transform.position - game.canasta.position).normalized;
			Assert.False(p1.CurrentState.IsDefenderInFront());
			MatchPlay.Swipe(0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_DUNK, p1.currentStateEnum);
			p1.DropBallFromDunk();
			MatchPlay.Score(game, game.ball);
			Assert.Equal(2, p1.score);

			// After the replay the computer attacks and the user defends, covering him: a swipe up
			// jumps to block, a swipe down holds the position to take the charge.
			MatchPlay.Until(() => game.teamAttacking == 2, 900);
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_COVERING, 300);
			Assert.Same(p1, game.GetDefenderFromAttacker(p2));
			Assert.True(p1.CurrentState.GetDistanceToBasket() < p2.CurrentState.GetDistanceToBasket());
			MatchPlay.Swipe(0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK, p1.currentStateEnum);
			MatchPlay.Until(() => p1.currentStateEnum == EPlayerState.PS_COVERING, 40);
			MatchPlay.Swipe(-0.3f);
			Assert.Equal(EPlayerState.PS_TEAM_HOLD, p1.currentStateEnum);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void AScoredFireBallGeneratesAPowerAndEachPowerStartsAndEndsWithItsEffect()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[1];
			m.MatchData.Objectiu.objective.intents.type = GameObjective.IntentsRestriction.EIntentsRestriction.INFINITE;
			Game game = MatchPlay.StartPlaying(m);
			PlayerStateController p = game.Team1[0];
			PowerStateController powers = p.powerController;
			God.instance.tutorial.CompleteFireBall();

			// A fire ball through the hoop sets a slot cycling, and a second later a power runs.
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 300);
			p.CurrentBall.bShouldGivePowerup = true;
			Ball fire = MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			MatchPlay.Score(game, fire);
			Host.Frame(2);
			Assert.Contains(powers.Slots, s => s.isGenerating);
			MatchPlay.Until(() => Array.Exists(powers.Powers, x => x.IsActive), 120);
			Assert.Equal(1, p.numPowersUsed);
			// (The free throw only runs out at its spot, which the player may take a while to reach.)
			MatchPlay.Playing(p, () => !Array.Exists(powers.Powers, x => x.IsActive), 30 * 25);

			// Bonus: the balls shot while it runs are worth its multiplier.
			powers.AddPowerNow(EPowerType.P_BONUS_SCORE);
			Assert.True(p.multiplicadorPower > 1f);
			Ball b = MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			Assert.Equal(p.multiplicadorPower, b.multPower);
			MatchPlay.EndOf(p, EPowerType.P_BONUS_SCORE);
			Assert.Equal(1f, p.multiplicadorPower);

			// Bullet time: the world slows to a tenth while the power lasts.
			powers.AddPowerNow(EPowerType.P_BULLETTIME);
			Assert.Equal(0.1f, Time.timeScale);
			Assert.True(game.vignetting.activeSelf);
			MatchPlay.EndOf(p, EPowerType.P_BULLETTIME);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(game.vignetting.activeSelf);

			// Precision: the scoring window of the bar widens.
			MatchPlay.Playing(p, () => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			Host.Frame(1);
			float window = p.input.DMult;
			powers.AddPowerNow(EPowerType.P_PRECISION);
			Host.Frame(1);
			Assert.True(p.skills.factor > 1f);
			Assert.Equal(window * p.skills.factor, p.input.DMult, 4);
			MatchPlay.EndOf(p, EPowerType.P_PRECISION);
			MatchPlay.Playing(p, () => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			Host.Frame(1);
			Assert.Equal(window, p.input.DMult, 4);

			// Free throw: the next spot is the free-throw line, worth one, and the power only runs
			// out while the player stands there.
			powers.AddPowerNow(EPowerType.P_FREE_THROW);
			b = MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 200);
			Assert.Equal(game.freeThrowPositionCenter.position, p.transform.position);
			b = MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			Assert.Equal(1, b.points);
			MatchPlay.EndOf(p, EPowerType.P_FREE_THROW);

			// Rampage: the rampage camera, and the next ball is shot from the same spot at once.
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 300);
			powers.AddPowerNow(EPowerType.P_RAMPAGE);
			Assert.Equal(ECameraState.CS_GAME_RAMPAGE, game.cameraController.currentStateEnum);
			Vector3 spot = p.transform.position;
			MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 15);
			Assert.Equal(spot, p.transform.position);
			MatchPlay.EndOf(p, EPowerType.P_RAMPAGE);
			Assert.Equal(ECameraState.CS_GAME_SINGLEPLAYER, game.cameraController.currentStateEnum);

			// Teleport: the player is at his next spot at once, leaving a trail copy behind.
			powers.AddPowerNow(EPowerType.P_TELETRANSPORT);
			MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			Assert.Contains(p.modelCopy, c => c.renderer.enabled);
			Host.Frame(1);
			Assert.Equal(EPlayerState.PS_WAITING_TO_SHOOT, p.currentStateEnum);
			MatchPlay.EndOf(p, EPowerType.P_TELETRANSPORT);
			MatchPlay.Shoot(p, MatchPlay.GoodSwipe(p));
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_RUNNING, 60);
			Assert.DoesNotContain(p.modelCopy, c => c.renderer.enabled);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void AMultiplayerMatchReplaysTheGhostsShotsAndPowersAtTheirTimes()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			// The recording: a made three, a precision power, a move, then a miss.
			GhostData ghost = new GhostData();
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, 1f, Vector3.zero, 0, EPowerType.P_BONUS_SCORE, 1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOT_RESULT, 2f, Vector3.zero, 3, EPowerType.P_BONUS_SCORE, 1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_POWERUP, 2.5f, Vector3.zero, 0, EPowerType.P_PRECISION, -1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_MOVE, 3f, new Vector3(4f, 0f, 2f), 0, EPowerType.P_BONUS_SCORE, -1));
			ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, 5f, Vector3.zero, 0, EPowerType.P_BONUS_SCORE, 2));

			MatchMulti m = MatchPlay.MultiplayerMatch();
			m.MatchData.Ghost = ghost;
			Game game = MatchPlay.StartPlaying(m);
			PlayerStateController g = game.Team2[0];
			Assert.Equal(Game.GAME_TYPE.VS_COMPUTER_THROW, game.gameType);

			// Nothing happens before the first event's time.
			MatchPlay.Until(() => game.gameTime >= 0.9f, 120);
			Assert.Equal(EPlayerState.PS_WAITING_TO_SHOOT, g.currentStateEnum);

			// The made shot flies into the hoop; its points come from the recording, once.
			MatchPlay.Until(() => g.currentStateEnum == EPlayerState.PS_SHOOTING, 10);
			Ball b = g.CurrentBall;
			g.OnAnimationEventRelaseBall();
			Assert.True(MatchPlay.MissBy(b, game) < 0.1f);
			MatchPlay.Score(game, b);
			Assert.Equal(0, g.score);
			MatchPlay.Until(() => g.score == 3, 40);
			Assert.True(game.gameTime >= 2f && game.gameTime < 2.2f);

			MatchPlay.Until(() => g.powerController.Powers[(int)EPowerType.P_PRECISION].IsActive, 20);
			Assert.True(game.gameTime >= 2.5f);

			// The ghost stays where it shot until its recorded move.
			Vector3 spot = g.transform.position;
			MatchPlay.Until(() => game.gameTime >= 2.9f, 20);
			Assert.Equal(spot, g.transform.position);
			MatchPlay.Until(() => g.currentStateEnum == EPlayerState.PS_RUNNING, 10);
			MatchPlay.Until(() => g.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT, 60);
			Assert.Equal(new Vector3(4f, 0f, 2f), g.transform.position);

			// The missed shot misses.
			MatchPlay.Until(() => g.currentStateEnum == EPlayerState.PS_SHOOTING, 90);
			Assert.True(game.gameTime >= 5f);
			b = g.CurrentBall;
			g.OnAnimationEventRelaseBall();
			Assert.True(MatchPlay.MissBy(b, game) > 0.3f);
			Assert.Equal(3, g.score);
			log.AssertNoErrors();
		}
	}

	// ---- single rules of the player ----

	[Fact]
	public void OnlyAnUpwardSwipeShootsAndTheSpotGivesThePoints()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			Game game = MatchPlay.StartPlaying(God.arcadeData[0].Matches[1]);
			PlayerStateController p = game.Team1[0];
			MatchPlay.Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 300);

			// A tap, a sideways swipe and a swipe down are no shots and leave the bar empty.
			MatchPlay.Tap();
			MatchPlay.SwipeSideways(300f);
			MatchPlay.Swipe(-0.4f);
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
			Ball b = MatchPlay.Shoot(p, p.input.IndicatorHeight - p.input.DMult * 1.3f);
			Assert.True(MatchPlay.MissBy(b, game) > 0.2f);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void SkillsComeFromRankLevelAndItemsAndTheModelFromTheAvatar()
	{
		World.Boot();
		Scenes.PlayerModels();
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
