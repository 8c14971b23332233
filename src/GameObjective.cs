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

		int value;
		int bronze;
		int silver;
		int gold;

		if (objective.score.type == ScoreObjective.EScoreObjective.MINIMUM)
		{
			value = player.score;
			bronze = objective.score.bronzeScore;
			silver = objective.score.silverScore;
			gold = objective.score.goldScore;
		}
		else if (objective.score.type == ScoreObjective.EScoreObjective.GEATER_THAN_OPONENT)
		{
			value = player.score - rival.score;
			if (value <= 0)
				return 0;
			bronze = objective.score.bronzeScore;
			silver = objective.score.silverScore;
			gold = objective.score.goldScore;
		}
		else if (objective.shots.type == ShotsObjective.EShotsObjective.MINIMUM)
		{
			value = player.shotsIn;
			bronze = objective.shots.bronzeBaskets;
			silver = objective.shots.silverBaskets;
			gold = objective.shots.goldBaskets;
		}
		else if (objective.shots.type == ShotsObjective.EShotsObjective.GEATER_THAN_OPONENT)
		{
			value = player.shotsIn - rival.shotsIn;
			if (value <= 0)
				return 0;
			bronze = objective.shots.bronzeBaskets;
			silver = objective.shots.silverBaskets;
			gold = objective.shots.goldBaskets;
		}
		else if (objective.shots.type == ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS)
		{
			value = player.maxConsecutiveShots;
			bronze = objective.shots.bronzeBaskets;
			silver = objective.shots.silverBaskets;
			gold = objective.shots.goldBaskets;
		}
		else
		{
			return 0;
		}

		if (value >= gold)
			return 3;
		if (value >= silver)
			return 2;
		if (value >= bronze)
			return 1;
		return 0;
	}
}
