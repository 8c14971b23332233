using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A recorded match of one player (moves, power-ups, shots and their results), replayed as the
/// opponent of a multiplayer match. Sent inside MatchData.
/// </summary>
[System.Serializable]
public class GhostData
{
	public bool isFilled;
	public List<GhostEventData> events;

	public GhostData()
	{
		events = new List<GhostEventData>();
	}

	public void AddEvent(GhostEventData e)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The next event to replay, or null when none is left.
	/// </summary>
	public GhostEventData GetNextEvent()
	{
		throw new System.NotImplementedException();
	}

	public void PackData()
	{
		throw new System.NotImplementedException();
	}
}
