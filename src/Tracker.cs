/*
 * Sends every analytics call to one log line through GGManager.Log. Each public method fixes the
 * screen label, and the four that take no value log 0, so every line has the same four fields.
 */
using UnityEngine;

/// <summary>
/// Analytics events, by screen or feature. There is no analytics service here: each event is
/// recorded in the game's log.
/// </summary>
public static class Tracker
{
	public static void trackGUI(string category, string action)
	{
		track("GUI", category, action, 0);
	}

	public static void trackEventos(string category, string action)
	{
		track("Eventos", category, action, 0);
	}

	public static void trackMultiplayer(string category, string action)
	{
		track("Multiplayer", category, action, 0);
	}

	public static void trackVideos(string category, string action)
	{
		track("Videos", category, action, 0);
	}

	public static void trackPopUps(string category, string action, int value)
	{
		track("PopUps", category, action, value);
	}

	public static void trackRuleta(string category, string action, int value)
	{
		track("Ruleta", category, action, value);
	}

	public static void trackStore(string category, string action, int value)
	{
		track("Store", category, action, value);
	}

	/// <summary>
	/// Callers may leave the value out, and then 0 is logged, as for the methods that take none.
	/// </summary>
	public static void trackTeamManager(string category, string action, int value = 0)
	{
		track("TeamManager", category, action, value);
	}

	private static void track(string screen, string category, string action, int value)
	{
		// Example: trackStore("Coins", "Buy", 3) logs "Tracker Store: Coins / Buy / 3". Nothing is
		// sent or stored beyond this log line.
		GGManager.Log("Tracker " + screen + ": " + category + " / " + action + " / " + value);
	}
}
