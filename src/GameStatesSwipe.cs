/*
 * Ties each piece of game state held in God's static fields to a fixed PlayerPrefsEncrypted key.
 * It saves through SaveState and loads through LoadState on the shared God.gameStates object.
 * Loads return null when nothing was saved, and the hash getters turn that null into an empty
 * string. Server payloads and events are parsed from JSON the caller passes in, not from storage.
 * The item collection comes from a bundled resource checked by a checksum prefix.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Deps per carregar i guardar les dades del joc
/// </summary>
public class GameStatesSwipe : GameStates
{
    //////////////
    // USER
    //////////////
    public UserData loadUser()
    {
        return God.gameStates.LoadState<UserData>("usuari");
    }

    public void saveUser()
    {
        // When no save name is set, one is generated before writing, so it is stored together with
        // the user.
        if (string.IsNullOrEmpty(God.usuari.saveName))
        {
            God.usuari.generateUniqueSaveName();
        }
        God.gameStates.SaveState("usuari", God.usuari);
    }

    public Dictionary<string, ProfileData> loadUserFriends()
    {
        return God.gameStates.LoadState<Dictionary<string, ProfileData>>("userFriends");
    }

    public void setUserFriends()
    {
        // Null or empty friend maps are not written, which leaves any earlier saved map in place.
        if ((God.userFriends != null) && (God.userFriends.Count > 0))
            God.gameStates.SaveState("userFriends", God.userFriends);
    }
    /////////////////////////////////////////////////////
    // Arcade
    /////////////////////////////////////////////////////
    public void saveArcade()
    {
        God.gameStates.SaveState("arcade", God.arcadeData);
    }

    public List<Campaign> loadArcade()
    {
        return God.gameStates.LoadState<List<Campaign>>("arcade");
    }

    public string getArcadeHash()
    {
        // The hash is saved as a JSON string and read back through LoadState<string>. An absent
        // key gives null, which is returned as empty.
        var temp = God.gameStates.LoadState<string>("arcade-hash");
        return temp == null ? string.Empty : temp;
    }
    public void setArcadeHash(string ahash)
    {
        God.gameStates.SaveState("arcade-hash", ahash);
    }

	/////////////////////////////////////
	// Event hash
	/////////////////////////////////////
	public string getEventsHash()
	{
		var temp = God.gameStates.LoadState<string>("events-hash");
		return temp == null? string.Empty : temp;
	}
	public void setEventsHash(string ahash)
	{
		God.gameStates.SaveState("events-hash", ahash);
	}

	/////////////////////////////////////
	// Missions hash
	/////////////////////////////////////
	public string getMisionsHash()
	{
		var temp = God.gameStates.LoadState<string>("missions-hash");
		return temp == null? string.Empty : temp;
	}
	public void setMisionsHash(string ahash)
	{
		God.gameStates.SaveState("missions-hash", ahash);
	}

	/////////////////////////////////////
	// Interstitials hash
	/////////////////////////////////////
	public string getInterstitialsHash()
	{
		var temp = God.gameStates.LoadState<string>("interstitials-hash");
		return temp == null? string.Empty : temp;
	}
	public void setInterstitialsHash(string ahash)
	{
		God.gameStates.SaveState("interstitials-hash", ahash);
	}

    /////////////////////////////////////////////////////
    // Players
    /////////////////////////////////////////////////////
    public Player loadPlayer()
    {
        return God.gameStates.LoadState<Player>("player");
    }
    public ItemCollection loadItemCollection()
    {
        // A missing resource or a checksum mismatch gives null.
        return God.gameStates.LoadStateFromResources<ItemCollection>("player_items", "VhM6Bh1IXRYqgRARUezb");
    }
    /////////////////////////////////////////////////////
    // Misions
    /////////////////////////////////////////////////////
    public List<Mission> loadAllMissions()
    {
        // allMissions and missions are separate keys, written by saveAllMissions and saveMissions
        // respectively.
        return God.gameStates.LoadState<List<Mission>>("allMissions");
    }
    public List<Mission> loadMissions()
    {
        return God.gameStates.LoadState<List<Mission>>("missions");
    }


    // Funciones utilitarias

	public void savePlayer(Player p)
    {
        God.gameStates.SaveState("player", p);
    }

    public void saveEvents()
    {
        // Written under the key event. loadEvents below parses JSON the caller supplies instead of
        // reading this key.
        God.gameStates.SaveState("event", God.eventsData);
    }
    public MatchEvent loadEvents(string json)
    {
        return God.gameStates.LoadStateFromJson<MatchEvent>(json);
    }

    public ServerDataClass loadServerData(string json)
    {
        return God.gameStates.LoadStateFromJson<ServerDataClass>(json);
    }

    public ServerDataUpdates loadServerUpdate(string json)
    {
        return God.gameStates.LoadStateFromJson<ServerDataUpdates>(json);
    }

    public void saveMissions()
    {
        God.gameStates.SaveState("missions", God.missionsData);
    }

    public void saveAllMissions()
    {
        God.gameStates.SaveState("allMissions", God.completeMissionsData);
    }

    public string GetAsString(object c)
    {
        return GetJsonFromClass(c);
    }
}
