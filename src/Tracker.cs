using UnityEngine;

/// <summary>
/// Analytics events, by screen or feature.
/// </summary>
public static class Tracker
{
	public static void trackGUI(string category, string action)
	{
		throw new System.NotImplementedException();
	}

	public static void trackEventos(string category, string action)
	{
		throw new System.NotImplementedException();
	}

	public static void trackMultiplayer(string category, string action)
	{
		throw new System.NotImplementedException();
	}

	public static void trackVideos(string category, string action)
	{
		throw new System.NotImplementedException();
	}

	public static void trackPopUps(string category, string action, int value)
	{
		throw new System.NotImplementedException();
	}

	public static void trackRuleta(string category, string action, int value)
	{
		throw new System.NotImplementedException();
	}

	public static void trackStore(string category, string action, int value)
	{
		throw new System.NotImplementedException();
	}

	public static void trackTeamManager(string category, string action, int value = 0)
	{
		throw new System.NotImplementedException();
	}
}
