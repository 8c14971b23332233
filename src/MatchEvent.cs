using UnityEngine;

/// <summary>
/// The current event match with its dates, rankings and reward tiers, single and multiplayer.
/// </summary>
[System.Serializable]
public class MatchEvent : Match
{
	public string IDEvento;
	public string EventName;
	public string EventDescription;
	public long StartDate;
	public long EndDate;
	public int expForMatch;

	public double individualScore;
	public int[] individualRanking;
	public int[] awardSoft;
	public int[] awardHard;
	public int[] idItemRewards;
	public int[] idItemsDesechables;
	public int claimedReward;

	public int rankingMultiPosition;
	public int[] rankingMultiRewards;
	public int[] multiAwardSoft;
	public int[] multiAwardHard;
	public int[] multiIdItemRewards;
	public int[] multiIdItemsDesechables;
	public int[] multiPlayerRewards;
	public int claimedMultiReward;

	public MatchEvent()
	{
	}

	public string getRealId()
	{
		throw new System.NotImplementedException();
	}

	public int getBestAchievedReward()
	{
		throw new System.NotImplementedException();
	}

	public int getMultirankingReward()
	{
		throw new System.NotImplementedException();
	}
}
