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
	/// </summary>
	public bool CheckGameEnd(PlayerStateController player = null)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The medal reached so far: 0 none, 1 bronze, 2 silver, 3 gold.
	/// </summary>
	public int CheckObjective()
	{
		throw new System.NotImplementedException();
	}
}
