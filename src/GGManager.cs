using UnityEngine;

/// <summary>
/// The game's log.
/// </summary>
public static class GGManager
{
	public static void Log(string message)
	{
		Debug.Log("GG: " + message);
	}
}
