using UnityEngine;

/// <summary>
/// The court scene the next match (or the menu background) is built with.
/// </summary>
public static class LocationLoader
{
	public enum SCENE
	{
		PARK,
		GRAFITTI,
		GYM,
		STADIUM,
		DEFAULT
	}

	public static SCENE sceneToLoad;
}
