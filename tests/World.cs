using UnityEngine;

// Shared test set-up: a fresh world (no objects, no saved data) and the booted God object.
static class World
{
	public static void Reset()
	{
		Host.Scenes["Empty"] = () => { };
		Application.LoadLevel("Empty");
		Host.Frame(1);
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t != null && t.parent == null)
				Object.Destroy(t.gameObject);
		Host.Frame(1);
		PlayerPrefs.DeleteAll();
		God.hasInited = false;
		God.instance = null;
		God.usuari = null;
		God.arcadeData = null;
		God.matchToPlay = null;
		Time.timeScale = 1f;
	}

	// A fresh world with the persistent God object booted as the first scene holds it.
	public static God Boot()
	{
		Reset();
		God god = Scenes.BuildGod();
		Host.Frame(1);
		return god;
	}
}
