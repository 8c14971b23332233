using System;
using System.Threading;
using UnityEngine;
using Xunit;

// Shared test set-up: a fresh world (no objects, no saved data) and the booted God object.
static class World
{
	public static void Reset()
	{
		Restart();
		PlayerPrefs.DeleteAll();
	}

	// As a new start of the program: no objects and God's statics cleared, the saved data kept.
	public static void Restart()
	{
		Host.Scenes["Empty"] = () => { };
		Application.LoadLevel("Empty");
		// A scene the last test's loading screen had let go of still comes in within these frames.
		Host.Frame(3);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t != null && t.parent == null)
				UnityEngine.Object.Destroy(t.gameObject);
		Host.Frame(1);
		God.hasInited = false;
		God.hasToUpdateUser = false;
		God.instance = null;
		God.usuari = null;
		God.arcadeData = null;
		God.matchToPlay = null;
		TimeManagement.SetTimeScale(1f);
		FB.AnswerLoggedIn(null);
		Connection.swipe2Url = GameServer.Server.Start(0);
		ClearMenuRoutes();
	}

	// The statics that route between scenes (which screen the menu opens, what the map shows).
	public static void ClearMenuRoutes()
	{
		God.eventsData = null;
		God.mensajes = null;
		CameraMainController.vullAnarATemEdit = false;
		CameraMainController.vullAanarATeam = false;
		CameraMainController.vullAanarAMulti = false;
		CameraMainController.vullAanarAEvento = false;
		UITeamManager.goToTeamManager = false;
		UIMultiplayer.goToMultiplayer = false;
		UIPlayerSelect.multiEntryFriend = null;
		UIPlayerSelect.multiplayerFunFriend = null;
		SceneJumper.showPopupNewPlayer = false;
		MainArcadeController.cartoonTypeToShow = EditedMatch.PopupType.None;
		MainArcadeController.completedMission = false;
		MainArcadeController.goToArcade = false;
		MainArcadeController.iCurrentPlayer = -1;
		LoadingController.sceneToLoad = string.Empty;
	}

	// A fresh world with the persistent God object booted as the first scene holds it.
	public static God Boot()
	{
		Reset();
		God god = Scenes.BuildGod();
		Host.Frame(1);
		return god;
	}

	// The main menu once its first frame has run: its body has left "PreIntro", and the menu camera
	// takes the routing requests from the next frame on.
	public static UIHome MenuIntro()
	{
		Host.Frame(1);
		Assert.True(UIHome.Instance.animBody.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
		return UIHome.Instance;
	}

	// A screen the menu shows no control for (the events, multiplayer and friends screens, whose
	// career buttons UIArcade hides), brought in by the start's screen change, then a frame.
	public static void ShowScreen(UIHome home, BaseUI screen)
	{
		Scenes.ShowScreen(home, screen.GetScreen());
		Host.Frame(1);
	}

	// Which of a team slot's Block, Delete, Edit and empty Edit are shown.
	public static bool[] SlotShows(GameObject slot)
	{
		return Array.ConvertAll(new[] { "Block", "Delete", "ButtonPlayerEdit", "ButtonPlayerEditEmpty" }, b => slot.transform.Find(b).gameObject.activeSelf);
	}

	// The body's screens now shown.
	public static string[] Shown(UIHome home)
	{
		System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
		foreach (Transform s in home.animBody.transform)
			if (s.gameObject.activeSelf)
				shown.Add(s.name);
		return shown.ToArray();
	}

	// Runs frames until the condition holds (server replies arrive on other threads).
	public static void RunUntil(Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++)
		{
			Host.Frame(1);
			Thread.Sleep(2);
		}
		Assert.True(condition());
	}
}
