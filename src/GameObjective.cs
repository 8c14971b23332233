using UnityEngine;

/// <summary>
/// The objectives of a match: score, shots, and the time or shot-count limit.
/// </summary>
[System.Serializable]
public class GameObjective
{
	[System.Serializable]
	public class ScoreObjective
	{
		public enum EScoreObjective
		{
			NONE,
			MINIMUM,
			GEATER_THAN_OPONENT
		}

		public EScoreObjective type;
		public int minimumScore;
		public int bronzeScore;
		public int silverScore;
		public int goldScore;
	}

	[System.Serializable]
	public class ShotsObjective
	{
		public enum EShotsObjective
		{
			NONE,
			MINIMUM,
			GEATER_THAN_OPONENT,
			CONSECUTIVE_SHOTS
		}

		public EShotsObjective type;
		public int minimumShots;
		public int bronzeBaskets;
		public int silverBaskets;
		public int goldBaskets;
	}

	[System.Serializable]
	public class TimeRestriction
	{
		public enum ETimeRestriction
		{
			INFINITE,
			TIME
		}

		public ETimeRestriction type;
		public int timeRestriction;
	}

	[System.Serializable]
	public class IntentsRestriction
	{
		public enum EIntentsRestriction
		{
			INFINITE,
			INTENTS
		}

		public EIntentsRestriction type;
		public int intentsRestriction;
	}

	[System.Serializable]
	public class Objective
	{
		public ScoreObjective score;
		public ShotsObjective shots;
		public TimeRestriction time;
		public IntentsRestriction intents;
	}

	public Objective objective;

	/// <summary>
	/// True when the match is over; player is the one who just scored, or null.
	/// A timed match ends for everyone when Game.timeLeft runs out. With a shot limit, a player ends
	/// once it has fired all its shots, and with no player given every player must have. With
	/// neither limit the match ends when the gold medal is reached.
	/// </summary>
	public bool CheckGameEnd(PlayerStateController player = null)
	{
		if (objective.time.type == TimeRestriction.ETimeRestriction.TIME)
		{
			if (Game.Instance.timeLeft <= 0.0f)
				return true;
		}

		if (objective.intents.type == IntentsRestriction.EIntentsRestriction.INTENTS)
		{
			if (player != null)
				return player.shotsFired >= objective.intents.intentsRestriction;

			bool allFired = true;
			for (int i = 0; i < Game.Instance.Team1.Length; i++)
			{
				if (Game.Instance.Team1[i].shotsFired < objective.intents.intentsRestriction)
					allFired = false;
			}
			if (Game.Instance.Team2 != null)
			{
				for (int i = 0; i < Game.Instance.Team2.Length; i++)
				{
					if (Game.Instance.Team2[i].shotsFired < objective.intents.intentsRestriction)
						allFired = false;
				}
			}
			return allFired;
		}

		if (objective.time.type == TimeRestriction.ETimeRestriction.INFINITE)
			return CheckObjective() == 3;

		return false;
	}

	/// <summary>
	/// The medal reached so far: 0 none, 1 bronze, 2 silver, 3 gold.
	/// The score objective is measured first, else the shots objective: the first Team1 player's
	/// points, baskets or best streak, or its margin over the first Team2 player, which must be
	/// above 0 for any medal.
	/// </summary>
	public int CheckObjective()
	{
		PlayerStateController player = Game.Instance.Team1[0];
		PlayerStateController rival = null;
		if (Game.Instance.Team2 != null && Game.Instance.Team2.Length > 0)
			rival = Game.Instance.Team2[0];

		ScoreObjective score = objective.score;
		ShotsObjective shots = objective.shots;

		if (score.type == ScoreObjective.EScoreObjective.MINIMUM)
			return Medal(player.score, score.bronzeScore, score.silverScore, score.goldScore);
		if (score.type == ScoreObjective.EScoreObjective.GEATER_THAN_OPONENT)
			return Medal(player.score - rival.score, score.bronzeScore, score.silverScore, score.goldScore, overRival: true);
		if (shots.type == ShotsObjective.EShotsObjective.MINIMUM)
			return Medal(player.shotsIn, shots.bronzeBaskets, shots.silverBaskets, shots.goldBaskets);
		if (shots.type == ShotsObjective.EShotsObjective.GEATER_THAN_OPONENT)
			return Medal(player.shotsIn - rival.shotsIn, shots.bronzeBaskets, shots.silverBaskets, shots.goldBaskets, overRival: true);
		if (shots.type == ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS)
			return Medal(player.maxConsecutiveShots, shots.bronzeBaskets, shots.silverBaskets, shots.goldBaskets);
		return 0;
	}

	// A margin over the rival gives no medal unless it is above 0.
	static int Medal(int value, int bronze, int silver, int gold, bool overRival = false)
	{
		if (overRival && value <= 0)
			return 0;
		if (value >= gold)
			return 3;
		if (value >= silver)
			return 2;
		if (value >= bronze)
			return 1;
		return 0;
	}
}
