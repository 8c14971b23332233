using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the career campaigns the first time the game runs (God.campaignCreator).
/// </summary>
public class CampaignCreator : MonoBehaviour
{
	/// <summary>
	/// The career from the "campaigns" resource: one line per match, the worlds in order and the
	/// five matches of each world in order; lines starting with '#' and empty lines are skipped.
	/// Columns: world (from 1), background, guiType, name, description, matchType, playground,
	/// the score objective (type, minimum, bronze, silver, gold), the shots objective (type,
	/// minimum, bronze, silver, gold), the time restriction (type, seconds), the intents
	/// restriction (type, shots), the rival (rank, level, IA value), the soft, hard and experience
	/// rewards per medal ("bronze|silver|gold"), and the cartoons before, on a win and on a loss
	/// (type, literal key). Matches are numbered from 0 over the whole career (NumeroMissio and
	/// MatchID).
	/// </summary>
	public List<Campaign> parseCampaigns()
	{
		List<Campaign> campaigns = new List<Campaign>();
		string[] rows = GameStates.GetTextFile("campaigns").Split('\n');
		int matchNumber = 0;

		for (int r = 0; r < rows.Length; r++)
		{
			string row = rows[r].Trim();
			if (row.Length == 0 || row.StartsWith("#"))
				continue;

			string[] info = row.Split(',');
			int world = int.Parse(info[0]);

			if (campaigns.Count < world)
			{
				Campaign campaign = new Campaign();
				campaign.CampaignNumber = world - 1;
				campaign.Background = (int)ParseEnum<LocationLoader.SCENE>(info[1]);
				campaign.GuiType = int.Parse(info[2]);
				campaign.Matches = new List<Match>();
				campaigns.Add(campaign);
			}

			Match match = new Match();
			match.Name = info[3];
			match.Description = info[4];
			match.NumeroMissio = matchNumber;

			MatchData data = new MatchData();
			data.MatchID = matchNumber;
			data.GameType = MatchData.EGameType.Arcade;
			data.matchType = ParseEnum<MatchData.MatchType>(info[5]);
			data.Playground = (int)ParseEnum<LocationLoader.SCENE>(info[6]);

			GameObjective objectiu = new GameObjective();
			objectiu.objective = new GameObjective.Objective();
			objectiu.objective.score = new GameObjective.ScoreObjective();
			objectiu.objective.score.type = ParseEnum<GameObjective.ScoreObjective.EScoreObjective>(info[7]);
			objectiu.objective.score.minimumScore = int.Parse(info[8]);
			objectiu.objective.score.bronzeScore = int.Parse(info[9]);
			objectiu.objective.score.silverScore = int.Parse(info[10]);
			objectiu.objective.score.goldScore = int.Parse(info[11]);
			objectiu.objective.shots = new GameObjective.ShotsObjective();
			objectiu.objective.shots.type = ParseEnum<GameObjective.ShotsObjective.EShotsObjective>(info[12]);
			objectiu.objective.shots.minimumShots = int.Parse(info[13]);
			objectiu.objective.shots.bronzeBaskets = int.Parse(info[14]);
			objectiu.objective.shots.silverBaskets = int.Parse(info[15]);
			objectiu.objective.shots.goldBaskets = int.Parse(info[16]);
			objectiu.objective.time = new GameObjective.TimeRestriction();
			objectiu.objective.time.type = ParseEnum<GameObjective.TimeRestriction.ETimeRestriction>(info[17]);
			objectiu.objective.time.timeRestriction = int.Parse(info[18]);
			objectiu.objective.intents = new GameObjective.IntentsRestriction();
			objectiu.objective.intents.type = ParseEnum<GameObjective.IntentsRestriction.EIntentsRestriction>(info[19]);
			objectiu.objective.intents.intentsRestriction = int.Parse(info[20]);
			data.Objectiu = objectiu;

			data.EnemyPlayer = CreateRival(ParseEnum<Player.playerRank>(info[21]), int.Parse(info[22]), int.Parse(info[23]));
			match.MatchData = data;

			match.SoftReward = ParseRewards(info[24]);
			match.HardReward = ParseRewards(info[25]);
			match.ExpReward = ParseRewards(info[26]);

			match.cartoonImage = ParseEnum<EditedMatch.PopupType>(info[27]);
			match.cartoonLiteral = info[28];
			match.cartoonImageWin = ParseEnum<EditedMatch.PopupType>(info[29]);
			match.cartoonLiteralWin = info[30];
			match.cartoonImageLose = ParseEnum<EditedMatch.PopupType>(info[31]);
			match.cartoonLiteralLose = info[32];

			campaigns[world - 1].Matches.Add(match);
			matchNumber++;
		}
		return campaigns;
	}

	/// <summary>
	/// A new player of the rank (random avatar from the catalogue) at the level and IA value given.
	/// </summary>
	Player CreateRival(Player.playerRank rank, int level, int iaValue)
	{
		Player rival;
		if (rank == Player.playerRank.Gold)
			rival = new Player().createGoldPlayer();
		else if (rank == Player.playerRank.Silver)
			rival = new Player().createSilverPlayer();
		else
			rival = new Player().createBronzePlayer();

		rival.level = level;
		rival.IAValue = iaValue;
		return rival;
	}

	static int[] ParseRewards(string field)
	{
		string[] values = field.Split('|');
		int[] rewards = new int[values.Length];
		for (int i = 0; i < values.Length; i++)
			rewards[i] = int.Parse(values[i]);
		return rewards;
	}

	static T ParseEnum<T>(string name)
	{
		return (T)System.Enum.Parse(typeof(T), name);
	}
}
