/*
 * Plain data for one event: an id, score text, posMulti, two long date fields and claimed-reward
 * counters.
 */
using UnityEngine;

public class DataEvent
{
	public string id;
	public string IndividualScore;
	public int posMulti;
	public long iniDate;
	public long endDate;
	public int claimedReward;
	public int claimedMultiReward;

    public DataEvent()
    {
    }
}
