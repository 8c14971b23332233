/*
 * Tests the career data through the static God state, which World.Boot or World.Reset rebuilds at
 * the start of each test. It covers the fifteen parsed worlds, the current-mission lookup and the
 * rule that only a better medal is stored. For the match objectives, the tests set scores, shots
 * and time on a started Game, then call CheckObjective for a medal from 0 to 3 and CheckGameEnd
 * for one player or the whole match. The last tests sample the prize wheel over every roll, read a
 * server career from JSON and check an event's reward tiers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The career's data, the match objectives, the prize wheel's odds and the
// server's career.
public class CareerDataTests
{
	/// <summary>
	/// A result that carries only the medal, which is all UpdateArcadeResult is given to compare.
	/// </summary>
	static MatchResult Result(MatchResult.TypeResult medal)
	{
		MatchResult r = new MatchResult();
		r.result = medal;
		return r;
	}

	[Fact]
	public void CareerWorldsAreParsedAndTheCurrentMatchIsTheFirstUnplayed()
	{
		World.Boot();
		List<Campaign> worlds = God.arcadeData;

		// One world per boss model, five matches each, the fifth a one-on-one against the boss.
		Assert.Equal(15, worlds.Count);
		// Saved at once, and read back whole on the next start.
		List<Campaign> saved = God.gameStates.loadArcade();
		Assert.Equal(15, saved.Count);
		Assert.Equal(worlds[14].Matches[4].MatchData.EnemyPlayer.IAValue, saved[14].Matches[4].MatchData.EnemyPlayer.IAValue);
		// NumeroMissio counts matches across worlds, so world w's boss is w*5+4; for example,
		// world 2's boss is 14.
		for (int w = 0; w < worlds.Count; w++)
		{
			Assert.Equal(w, worlds[w].CampaignNumber);
			Assert.Equal(5, worlds[w].Matches.Count);
			Match boss = worlds[w].Matches[4];
			Assert.Equal(w * 5 + 4, boss.NumeroMissio);
			Assert.Equal(MatchData.MatchType.OneonOne, boss.MatchData.matchType);
			Assert.NotEqual(EditedMatch.PopupType.None, boss.cartoonImage);
			Assert.NotNull(boss.MatchData.EnemyPlayer.avatar);
		}

		// The -1 values are overwritten through ref. On a fresh career the first match, index 0,
		// is reported as mission 1, so the mission is one more than the match index.
		int world = -1, mission = -1;
		God.instance.GetPlayerCurrentWorldAndMission(ref world, ref mission);
		Assert.Equal(0, world);
		Assert.Equal(1, mission);

		// Won matches count as played: after the first world and two more, world 1 mission 3.
		for (int i = 0; i < 7; i++)
			Assert.True(worlds[i / 5].Matches[i % 5].MatchData.UpdateArcadeResult(Result(MatchResult.TypeResult.Bronze)));
		God.instance.GetPlayerCurrentWorldAndMission(ref world, ref mission);
		Assert.Equal(1, world);
		Assert.Equal(3, mission);
		// Results are keyed by match number: the seventh win, world 1 index 1, is stored under
		// 1*5+1 = 6.
		Assert.Equal(MatchResult.TypeResult.Bronze, God.usuari.CampaignResults[6].result);

		// Once every match has gold, the lookup stays on the last world, 14, and gives mission 5,
		// one past its last index.
		foreach (Campaign c in worlds)
			foreach (Match m in c.Matches)
				m.MatchData.UpdateArcadeResult(Result(MatchResult.TypeResult.Gold));
		God.instance.GetPlayerCurrentWorldAndMission(ref world, ref mission);
		Assert.True(God.allComplete);
		Assert.Equal(14, world);
		Assert.Equal(5, mission);
	}

	[Fact]
	public void ACareerResultIsKeptOnlyWhenItImproves()
	{
		// Reset and a fresh UserData leave no stored result, so the first Silver counts as an
		// improvement.
		World.Reset();
		God.usuari = new UserData();
		MatchData data = new MatchData();
		data.MatchID = 12;

		Assert.True(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Silver)));
		// An equal or lower medal returns false and leaves the stored Silver in place. Gold then
		// replaces it both on the match data and in the user's record.
		Assert.False(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Silver)));
		Assert.False(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Bronze)));
		Assert.Equal(MatchResult.TypeResult.Silver, God.usuari.CampaignResults[12].result);
		Assert.True(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Gold)));
		Assert.Equal(MatchResult.TypeResult.Gold, data.Result.result);
		Assert.Equal(MatchResult.TypeResult.Gold, God.usuari.CampaignResults[12].result);
	}

	// The versus match scene of the career, one player a team, started with the objective given.
	static Game Match(GameObjective.Objective objective)
	{
		// Match index 3 of world 0 is used, not the one-on-one boss at index 4. The objective is
		// written onto the match data before Start.
		World.Boot();
		Match m = God.arcadeData[0].Matches[3];
		m.MatchData.Objectiu.objective = objective;
		return MatchPlay.Start(m);
	}

	/// <summary>
	/// The same bronze, silver and gold numbers go to both the score and the shots objective. Time
	/// and shot limits start as fresh objects, which the tests then change.
	/// </summary>
	static GameObjective.Objective Objective(GameObjective.ScoreObjective.EScoreObjective score,
		GameObjective.ShotsObjective.EShotsObjective shots, int bronze, int silver, int gold)
	{
		GameObjective.Objective o = new GameObjective.Objective();
		o.score = new GameObjective.ScoreObjective();
		o.score.type = score;
		o.score.bronzeScore = bronze;
		o.score.silverScore = silver;
		o.score.goldScore = gold;
		o.shots = new GameObjective.ShotsObjective();
		o.shots.type = shots;
		o.shots.bronzeBaskets = bronze;
		o.shots.silverBaskets = silver;
		o.shots.goldBaskets = gold;
		o.time = new GameObjective.TimeRestriction();
		o.intents = new GameObjective.IntentsRestriction();
		return o;
	}

	[Fact]
	public void TheMedalFollowsTheScoreAndATimedMatchEndsWhenTheClockRunsOut()
	{
		GameObjective.Objective objective = Objective(GameObjective.ScoreObjective.EScoreObjective.MINIMUM,
			GameObjective.ShotsObjective.EShotsObjective.NONE, 10, 15, 20);
		objective.time.type = GameObjective.TimeRestriction.ETimeRestriction.TIME;
		objective.time.timeRestriction = 30;
		Game game = Match(objective);

		// With thresholds 10/15/20: 9 gives 0, 10 gives 1 because the threshold itself counts, 17
		// gives 2, and 25 gives 3.
		int[] medals = new int[4];
		int[] scores = { 9, 10, 17, 25 };
		for (int i = 0; i < scores.Length; i++)
		{
			game.Team1[0].score = scores[i];
			medals[i] = game.gameObjectives.CheckObjective();
		}
		Assert.Equal(new int[] { 0, 1, 2, 3 }, medals);

		// The end is judged from timeLeft, not from the 30-second setting: 0.5 s left ends neither
		// the player nor the match, and 0 ends both.
		game.timeLeft = 0.5f;
		Assert.False(game.gameObjectives.CheckGameEnd(game.Team1[0]));
		Assert.False(game.gameObjectives.CheckGameEnd());
		game.timeLeft = 0f;
		Assert.True(game.gameObjectives.CheckGameEnd(game.Team1[0]));
		Assert.True(game.gameObjectives.CheckGameEnd());
	}

	[Fact]
	public void ObjectivesAgainstTheRivalStreaksAndShotLimits()
	{
		Game game = Match(Objective(GameObjective.ScoreObjective.EScoreObjective.GEATER_THAN_OPONENT,
			GameObjective.ShotsObjective.EShotsObjective.NONE, 0, 4, 8));
		// The margin over the rival gives the medal; a draw or a loss gives none.
		game.Team1[0].score = 20;
		game.Team2[0].score = 20;
		Assert.Equal(0, game.gameObjectives.CheckObjective());
		game.Team2[0].score = 15;
		Assert.Equal(2, game.gameObjectives.CheckObjective());

		// With no score objective the shots one counts: the best streak, not the baskets.
		game.gameObjectives.objective = Objective(GameObjective.ScoreObjective.EScoreObjective.NONE,
			GameObjective.ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS, 3, 5, 7);
		// Ten baskets would pass gold (7), but a best streak of 4 only reaches bronze (3), so the
		// result is 1.
		game.Team1[0].shotsIn = 10;
		game.Team1[0].maxConsecutiveShots = 4;
		Assert.Equal(1, game.gameObjectives.CheckObjective());
		// Against the rival, the shot margin 10-7 = 3 again reaches bronze only.
		game.gameObjectives.objective.shots.type = GameObjective.ShotsObjective.EShotsObjective.GEATER_THAN_OPONENT;
		game.Team2[0].shotsIn = 7;
		Assert.Equal(1, game.gameObjectives.CheckObjective());

		// A shot limit ends each player on its own shots, and the match once every player is done.
		GameObjective.IntentsRestriction intents = game.gameObjectives.objective.intents;
		// With a 10-shot limit, Team1 at 10 shots is done and Team2 at 9 is not. The match ends
		// only once Team2 also reaches 10.
		intents.type = GameObjective.IntentsRestriction.EIntentsRestriction.INTENTS;
		intents.intentsRestriction = 10;
		game.Team1[0].shotsFired = 10;
		game.Team2[0].shotsFired = 9;
		Assert.True(game.gameObjectives.CheckGameEnd(game.Team1[0]));
		Assert.False(game.gameObjectives.CheckGameEnd(game.Team2[0]));
		Assert.False(game.gameObjectives.CheckGameEnd());
		game.Team2[0].shotsFired = 10;
		Assert.True(game.gameObjectives.CheckGameEnd());

		// No limit at all: the match goes on until gold.
		intents.type = GameObjective.IntentsRestriction.EIntentsRestriction.INFINITE;
		Assert.False(game.gameObjectives.CheckGameEnd());
		game.Team2[0].shotsIn = 1;
		Assert.True(game.gameObjectives.CheckGameEnd());
	}

	// The share of rolls 0..100 that give each kind of prize.
	static Dictionary<PrizeRuleta.PrizeType, float> Odds(bool isGoldBall)
	{
		Dictionary<PrizeRuleta.PrizeType, int> rolls = new Dictionary<PrizeRuleta.PrizeType, int>();
		foreach (PrizeRuleta.PrizeType t in System.Enum.GetValues(typeof(PrizeRuleta.PrizeType)))
			rolls[t] = 0;
		// i/100 walks the rolls 0.00, 0.01 … 99.99. With 10000 rolls, dividing a count by 100
		// gives its percent; for example, 5000 soft-currency rolls make 50.
		for (int i = 0; i < 10000; i++)
			rolls[PrizesRuleta.giveMePrize(i / 100f, isGoldBall).prizeType]++;
		Dictionary<PrizeRuleta.PrizeType, float> odds = new Dictionary<PrizeRuleta.PrizeType, float>();
		foreach (KeyValuePair<PrizeRuleta.PrizeType, int> r in rolls)
			odds[r.Key] = r.Value / 100f;
		return odds;
	}

	[Fact]
	public void TheWheelPicksFromTheGoldOrSilverTableByThePercent()
	{
		Dictionary<PrizeRuleta.PrizeType, float> silver = Odds(false);
		Dictionary<PrizeRuleta.PrizeType, float> gold = Odds(true);
		Assert.Equal(50f, silver[PrizeRuleta.PrizeType.SoftCur], 1);
		Assert.Equal(35f, silver[PrizeRuleta.PrizeType.Consumable], 1);
		Assert.Equal(10f, silver[PrizeRuleta.PrizeType.HardCur], 1);
		Assert.Equal(5f, silver[PrizeRuleta.PrizeType.Clothing], 1);
		Assert.Equal(30f, gold[PrizeRuleta.PrizeType.SoftCur], 1);
		Assert.Equal(25f, gold[PrizeRuleta.PrizeType.Consumable], 1);
		Assert.Equal(25f, gold[PrizeRuleta.PrizeType.HardCur], 1);
		Assert.Equal(20f, gold[PrizeRuleta.PrizeType.Clothing], 1);

		// The same low roll is worth more with the gold ball.
		Assert.True(PrizesRuleta.giveMePrize(1f, true).value > PrizesRuleta.giveMePrize(1f, false).value);
	}

	/// <summary>
	/// One world with one match. The asserts below map Background 1 to GRAFITTI and matchType 2 to
	/// ShootContest, and a null Result stays null.
	/// </summary>
	const string InitJson = @"{
		""camino"": [{ ""CampaignNumber"": 0, ""Background"": 1, ""GuiType"": 0, ""Matches"": [{
			""Name"": ""mission_name_shoot"", ""Description"": ""mission_desc_score_time"", ""NumeroMissio"": 0,
			""SoftReward"": [20, 30, 50], ""HardReward"": [0, 0, 1], ""ExpReward"": [50, 75, 100],
			""cartoonImage"": 0, ""cartoonImageWin"": 0, ""cartoonImageLose"": 0,
			""MatchData"": { ""MatchID"": 0, ""GameType"": 1, ""matchType"": 2, ""Playground"": 1, ""Result"": null }
		}] }]
	}";

	[Fact]
	public void TheServersCareerIsRead()
	{
		World.Boot();
		ServerDataClass init = God.gameStates.loadServerData(InitJson);

		Match first = init.camino[0].Matches[0];
		Assert.Equal(LocationLoader.SCENE.GRAFITTI, (LocationLoader.SCENE)init.camino[0].Background);
		Assert.Equal(MatchData.MatchType.ShootContest, first.MatchData.matchType);
		Assert.Null(first.MatchData.Result);
		Assert.Equal(new int[] { 20, 30, 50 }, first.SoftReward);
	}

	[Fact]
	public void TheEventsRewardTiersFollowTheScoreAndTheRank()
	{
		MatchEvent ev = new MatchEvent();
		ev.individualRanking = new int[] { 100, 300, 600, 1000 };
		ev.rankingMultiRewards = new int[] { 1, 10, 100 };

		// Tiers reached by the score: none below the first, all at the last.
		double[] scores = { 0, 100, 599, 1000, 5000 };
		int[] reached = new int[scores.Length];
		for (int i = 0; i < scores.Length; i++)
		{
			ev.individualScore = scores[i];
			reached[i] = ev.getBestAchievedReward();
		}
		Assert.Equal(new int[] { 0, 1, 2, 4, 4 }, reached);

		// The tier of the multiplayer rank: 1, 2..10, 11..100; unranked or past the last, none.
		int[] positions = { 0, 1, 2, 10, 11, 100, 101 };
		int[] tiers = new int[positions.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			ev.rankingMultiPosition = positions[i];
			tiers[i] = ev.getMultirankingReward();
		}
		Assert.Equal(new int[] { -1, 0, 1, 1, 2, 2, -1 }, tiers);
	}
}
