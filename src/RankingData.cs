using UnityEngine;

/// <summary>
/// The user's score and position in an event ranking, as the server sends it.
/// </summary>
public class RankingData
{
	public double score;
	public int pos;

	public RankingData()
	{
	}
}
