using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 6, part B: the career's data, the match objectives, the prize wheel's odds, the ghost
// recording and the server's JSON shapes.
public class CareerDataTests
{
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
		Assert.Equal(MatchResult.TypeResult.Bronze, God.usuari.CampaignResults[6].result);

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
		World.Reset();
		God.usuari = new UserData();
		MatchData data = new MatchData();
		data.MatchID = 12;

		Assert.True(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Silver)));
		Assert.False(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Silver)));
		Assert.False(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Bronze)));
		Assert.Equal(MatchResult.TypeResult.Silver, God.usuari.CampaignResults[12].result);
		Assert.True(data.UpdateArcadeResult(Result(MatchResult.TypeResult.Gold)));
		Assert.Equal(MatchResult.TypeResult.Gold, data.Result.result);
		Assert.Equal(MatchResult.TypeResult.Gold, God.usuari.CampaignResults[12].result);
	}

	// The Game of the versus match scene, one player a team, with the objective given.
	static Game Match(GameObjective.Objective objective)
	{
		World.Boot();
		Game game = Scenes.GameSinglePlayerVs();
		game.gameObjectives = new GameObjective();
		game.gameObjectives.objective = objective;
		return game;
	}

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

		int[] medals = new int[4];
		int[] scores = { 9, 10, 17, 25 };
		for (int i = 0; i < scores.Length; i++)
		{
			game.Team1[0].score = scores[i];
			medals[i] = game.gameObjectives.CheckObjective();
		}
		Assert.Equal(new int[] { 0, 1, 2, 3 }, medals);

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
		game.Team1[0].shotsIn = 10;
		game.Team1[0].maxConsecutiveShots = 4;
		Assert.Equal(1, game.gameObjectives.CheckObjective());
		game.gameObjectives.objective.shots.type = GameObjective.ShotsObjective.EShotsObjective.GEATER_THAN_OPONENT;
		game.Team2[0].shotsIn = 7;
		Assert.Equal(1, game.gameObjectives.CheckObjective());

		// A shot limit ends each player on its own shots, and the match once every player is done.
		GameObjective.IntentsRestriction intents = game.gameObjectives.objective.intents;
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

	[Fact]
	public void EveryWheelPrizeIsOneTheWheelCanShowAndAward()
	{
		World.Reset();
		God.itemCollection = ItemCollection.loadFromResources("player_items", null);
		int textures = System.Enum.GetValues(typeof(Ruleta.TextureNums)).Length;
		foreach (bool isGoldBall in new bool[] { false, true })
		{
			// The top roll (100) and every step below it give a prize.
			for (int i = 0; i <= 1000; i++)
			{
				PrizeRuleta prize = PrizesRuleta.giveMePrize(i / 10f, isGoldBall);
				Assert.InRange(prize.textureNumber, 1, textures);
				Assert.True(prize.quantity > 0);
				if (prize.prizeType == PrizeRuleta.PrizeType.Clothing)
					Assert.NotNull(God.itemCollection.findById(prize.value));
				else if (prize.prizeType == PrizeRuleta.PrizeType.Consumable)
					Assert.InRange(prize.value, 1, 4);
				else
					Assert.True(prize.value > 0);
			}
		}
	}

	[Fact]
	public void GhostEventsComeBackInTimeOrderAfterTheRecordingIsSent()
	{
		World.Reset();
		GhostData recording = new GhostData();
		recording.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_MOVE, 0.5f, new Vector3(1f, 0f, 2f), 0, EPowerType.P_RAMPAGE, -1));
		recording.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOOT, 1.25f, Vector3.zero, 0, EPowerType.P_RAMPAGE, 1));
		recording.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOT_RESULT, 2f, Vector3.zero, 3, EPowerType.P_BONUS_SCORE, 1));

		// Sent inside the match data as SceneJumper.EndGame does, and read back by the rival.
		MatchData sent = new MatchData();
		sent.Ghost = recording;
		sent.Ghost.PackData();
		MatchData received = God.gameStates.LoadStateFromJson<MatchData>(God.gameStates.GetAsString(sent));

		List<GhostEventData> replayed = new List<GhostEventData>();
		GhostEventData e;
		while (replayed.Count < 10 && (e = received.Ghost.GetNextEvent()) != null)
			replayed.Add(e);
		Assert.Equal(3, replayed.Count);
		Assert.Equal(GhostEventData.EGhostEventType.E_MOVE, replayed[0].eType);
		Assert.Equal(2f, replayed[0].fDestinyZ);
		Assert.Equal(1.25f, replayed[1].fTimeEvent);
		Assert.Equal(3, replayed[2].iPoints);
		Assert.Equal(1, replayed[2].shotID);
		Assert.Null(received.Ghost.GetNextEvent());
	}

	const string InitJson = @"{
		""eventos"": [{
			""IDEvento"": ""7"", ""EventName"": ""event_name_7"", ""EventDescription"": ""event_desc_7"",
			""StartDate"": 1700000000, ""EndDate"": 1700600000, ""expForMatch"": 40,
			""individualRanking"": [100, 300, 600, 1000], ""awardSoft"": [50, 100, 200, 400],
			""awardHard"": [0, 1, 2, 5], ""idItemRewards"": [0, 0, 0, 151], ""idItemsDesechables"": [1, 0, 0, 0],
			""rankingMultiRewards"": [1, 10, 100], ""multiAwardSoft"": [500, 200, 100], ""multiAwardHard"": [5, 2, 0],
			""multiIdItemRewards"": [0, 0, 0], ""multiIdItemsDesechables"": [0, 0, 1], ""multiPlayerRewards"": [3, 0, 0],
			""MatchData"": { ""GameType"": 2, ""matchType"": 2, ""Playground"": 3,
				""Objectiu"": { ""objective"": {
					""score"": { ""type"": 1, ""minimumScore"": 30, ""bronzeScore"": 30, ""silverScore"": 45, ""goldScore"": 60 },
					""shots"": { ""type"": 0 }, ""time"": { ""type"": 1, ""timeRestriction"": 60 }, ""intents"": { ""type"": 0 } } } }
		}],
		""camino"": [{ ""CampaignNumber"": 0, ""Background"": 1, ""GuiType"": 0, ""Matches"": [{
			""Name"": ""mission_name_shoot"", ""Description"": ""mission_desc_score_time"", ""NumeroMissio"": 0,
			""SoftReward"": [20, 30, 50], ""HardReward"": [0, 0, 1], ""ExpReward"": [50, 75, 100],
			""cartoonImage"": 0, ""cartoonImageWin"": 0, ""cartoonImageLose"": 0,
			""MatchData"": { ""MatchID"": 0, ""GameType"": 1, ""matchType"": 2, ""Playground"": 1, ""Result"": null }
		}] }],
		""misiones"": [{ ""missionID"": 11, ""missionType"": 0, ""valueToComplete"": 50, ""missionName"": ""m11"" }],
		""inter"": """", ""he"": ""EH"", ""hc"": ""CH"", ""hm"": ""MH"", ""hi"": ""IH""
	}";

	const string UpdateJson = @"{
		""thisTimeCheckin"": 1700001000, ""dailyId"": 4, ""dailyIni"": 1700000000, ""dailyEnd"": 1700086400,
		""daily"": [{ ""id"": ""11"", ""inc"": 5, ""paid"": false }, { ""id"": ""12"", ""inc"": 0, ""paid"": true }],
		""evento"": { ""id"": ""7"", ""evento"": { ""id"": ""7"", ""IndividualScore"": ""350"", ""posMulti"": 8,
			""iniDate"": 1700000000, ""endDate"": 1700600000, ""claimedReward"": 1, ""claimedMultiReward"": 0 } },
		""mensajes"": [
			{ ""id"": 21, ""tipo"": ""regalo"", ""accion"": ""soft_0"", ""texto"": ""gift"", ""regalo"": 250,
			  ""sender"": { ""NamePlayer"": ""Ann"" }, ""fbrequest"": """" },
			{ ""id"": 22, ""tipo"": ""info"", ""accion"": ""multiplayer"", ""texto"": ""your turn"", ""regalo"": 0 }
		]
	}";

	[Fact]
	public void TheServersInitAndUpdateDataAreRead()
	{
		World.Boot();
		ServerDataClass init = God.gameStates.loadServerData(InitJson);
		ServerDataUpdates update = God.gameStates.loadServerUpdate(UpdateJson);

		Match first = init.camino[0].Matches[0];
		Assert.Equal(LocationLoader.SCENE.GRAFITTI, (LocationLoader.SCENE)init.camino[0].Background);
		Assert.Equal(MatchData.MatchType.ShootContest, first.MatchData.matchType);
		Assert.Null(first.MatchData.Result);
		Assert.Equal(new int[] { 20, 30, 50 }, first.SoftReward);
		Assert.Equal("m11", init.getMissionFromID(update.daily[0].id).missionName);
		Assert.Equal("MH", init.hm);

		// The update names the event the init data describes, by its id and by its ranking id.
		MatchEvent ev = init.getEventFromID(update.evento.evento.id);
		Assert.Same(ev, init.getEventFromRealID(ev.getRealId()));
		Assert.Equal(MatchData.EGameType.Events, ev.MatchData.GameType);
		Assert.Equal(60, ev.MatchData.Objectiu.objective.score.goldScore);
		Assert.Equal(7, int.Parse(update.evento.id));
		Assert.Equal(4, update.dailyId);
		Assert.True(update.daily[1].paid);

		Assert.Equal(2, update.mensajes.Count);
		Assert.Equal(Mensaje.TIPO_REGALO, update.mensajes[0].tipo);
		Assert.StartsWith(Mensaje.REGALO_SOFT, update.mensajes[0].accion);
		Assert.Equal(250, update.mensajes[0].regalo);
		Assert.Equal("Ann", update.mensajes[0].sender.NamePlayer);
		Assert.Equal(Mensaje.TIPO_INFO, update.mensajes[1].tipo);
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
