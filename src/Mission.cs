using UnityEngine;

/// <summary>
/// A daily mission: what to count, the target, progress and reward state. Rows come from the
/// Misiones_Datos CSV or from the server; lists of missions are saved as JSON.
/// </summary>
[System.Serializable]
public class Mission
{
	public enum EMissionType
	{
		ConsecutivePointsInGame,
		ConsecutiveShotsInGame,
		NumberShots2InOverall,
		NumberShots3InOverall,
		PercentInGame,
		TotalPointsInGame,
		TotalPointsOverall,
		ShotsInForIntentsOverall
	}

	public int missionID;
	public EMissionType missionType;
	public string missionName;
	public string missionDescription;
	public int difficulty;
	public int valueToComplete;
	public int retriesToBeat;
	public int currentValue;
	public bool isCompleted;
	public bool claimedReward;
	public bool hasToShowReward;

	public Mission()
	{
	}

	public Mission ParseFromCSVRow(string row)
	{
		throw new System.NotImplementedException();
	}

	public void Update(int valueToAdd, int valueToAdd2)
	{
		throw new System.NotImplementedException();
	}

	public bool CheckCompleted()
	{
		throw new System.NotImplementedException();
	}
}
