using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Server payload of events, campaigns, missions and several strings, with lookups that scan a list
/// and return the first match or null.
/// </summary>
public class ServerDataClass
{
    ////////////////////////////////////////
    // Server data variables
    ////////////////////////////////////////
    public List<MatchEvent> eventos;
    public List<Campaign> camino;
    public List<Mission> misiones;
    public string inter;
    public string he;
    public string hc;
    public string hm;
    public string hi;

    /////////////////////////////////////
    // Constructor
    /////////////////////////////////////
    public ServerDataClass()
    {
    }

	public Mission getMissionFromID (string id)
	{
		foreach (Mission a in misiones) {
			// Concatenating with the empty string compares the text form of missionID with id.
			if (string.Empty + a.missionID == id) {
				return a;
			}
		}
		return null;
	}

	public MatchEvent getEventFromID (string id)
	{
		foreach (MatchEvent a in eventos) {
			if (a.IDEvento == id) {
				return a;
			}
		}
		return null;
	}

	public MatchEvent getEventFromRealID (string id)
	{
		foreach (MatchEvent a in eventos) {
			// Matches on getRealId(), unlike getEventFromID, which compares IDEvento.
			if (a.getRealId () == id) {
				return a;
			}
		}
		return null;
	}
}
