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
	public int currentRetries;
	public bool isCompleted;
	public bool claimedReward;
	public bool hasToShowReward;

	public Mission()
	{
	}

	/// <summary>
	/// One row of Misiones_Datos: id,type,difficulty,valueToComplete,retriesToBeat,name,description
	/// (type by its EMissionType name; name and description are literal keys).
	/// </summary>
	public Mission ParseFromCSVRow(string row)
	{
		string[] info = row.Trim().Split(',');
		missionID = int.Parse(info[0]);
		missionType = (EMissionType)System.Enum.Parse(typeof(EMissionType), info[1]);
		difficulty = int.Parse(info[2]);
		valueToComplete = int.Parse(info[3]);
		retriesToBeat = int.Parse(info[4]);
		missionName = info[5];
		missionDescription = info[6];
		return this;
	}

	/// <summary>
	/// "InGame" types keep the best value of one match; "Overall" types add up over matches.
	/// ShotsInForIntentsOverall counts shots in (valueToAdd) within retriesToBeat shots taken
	/// (valueToAdd2): a shot past that many starts the count again. Reaching valueToComplete
	/// completes the mission once and asks for the reward popup.
	/// </summary>
	public void Update(int valueToAdd, int valueToAdd2)
	{
		if (isCompleted)
			return;

		switch (missionType)
		{
		case EMissionType.ConsecutivePointsInGame:
		case EMissionType.ConsecutiveShotsInGame:
		case EMissionType.PercentInGame:
		case EMissionType.TotalPointsInGame:
			if (valueToAdd > currentValue)
				currentValue = valueToAdd;
			break;
		case EMissionType.NumberShots2InOverall:
		case EMissionType.NumberShots3InOverall:
		case EMissionType.TotalPointsOverall:
			currentValue += valueToAdd;
			break;
		case EMissionType.ShotsInForIntentsOverall:
			if (valueToAdd2 > 0 && currentRetries >= retriesToBeat)
			{
				currentValue = 0;
				currentRetries = 0;
			}
			currentRetries += valueToAdd2;
			currentValue += valueToAdd;
			break;
		}

		if (CheckCompleted())
		{
			isCompleted = true;
			hasToShowReward = true;
		}
	}

	public bool CheckCompleted()
	{
		return currentValue >= valueToComplete;
	}
}
