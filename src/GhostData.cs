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

	// Index of the next event to replay; not saved, so a loaded recording replays from its start.
	int nextEvent = 0;

	public GhostData()
	{
		events = new List<GhostEventData>();
	}

	/// <summary>
	/// Recorded during the match, so events come in the order of their match time.
	/// </summary>
	public void AddEvent(GhostEventData e)
	{
		events.Add(e);
	}

	/// <summary>
	/// The next event to replay, or null when none is left.
	/// </summary>
	public GhostEventData GetNextEvent()
	{
		if (events == null || nextEvent >= events.Count)
			return null;

		GhostEventData e = events[nextEvent];
		nextEvent++;
		return e;
	}

	/// <summary>
	/// Readies the recording to be sent: events in time order (equal times keep the order they
	/// were added in) and replay from the first one.
	/// </summary>
	public void PackData()
	{
		List<GhostEventData> sorted = new List<GhostEventData>(events.Count);
		for (int i = 0; i < events.Count; i++)
		{
			int pos = sorted.Count;
			while (pos > 0 && sorted[pos - 1].fTimeEvent > events[i].fTimeEvent)
				pos--;
			sorted.Insert(pos, events[i]);
		}
		events = sorted;
		nextEvent = 0;
	}
}
