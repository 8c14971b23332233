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

	/// <summary>
	/// The id the server keeps the event's ranking under, as UIEvents asks for it ("evento_" and
	/// the event's id).
	/// </summary>
	public string getRealId()
	{
		return "evento_" + IDEvento;
	}

	/// <summary>
	/// How many of the individualRanking scores individualScore has reached: 0 none, up to
	/// individualRanking.Length when all are.
	/// </summary>
	public int getBestAchievedReward()
	{
		int reached = 0;
		for (int i = 0; i < individualRanking.Length; i++)
		{
			if (individualScore >= individualRanking[i])
				reached = i + 1;
		}
		return reached;
	}

	/// <summary>
	/// The multiplayer reward tier of rankingMultiPosition: the first tier whose last rank
	/// (rankingMultiRewards, ascending) it is within; -1 when unranked (0 or less) or below every
	/// tier.
	/// </summary>
	public int getMultirankingReward()
	{
		if (rankingMultiPosition <= 0)
			return -1;

		for (int i = 0; i < rankingMultiRewards.Length; i++)
		{
			if (rankingMultiPosition <= rankingMultiRewards[i])
				return i;
		}
		return -1;
	}
}
