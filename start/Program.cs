using System;
using System.Net.Http;
using UnityEngine;

// The host's part (what Unity and the game's scenes do): registers the scenes, builds the first
// scene's objects, then lets the game's own scripts run frame by frame on the engine stand-in,
// printing the log and each scene the game loads.
static class Program
{
	static int Main(string[] args)
	{
		if (!ServerAnswers(Connection.swipe2Url))
		{
			Uri url = new Uri(Connection.swipe2Url);
			Connection.swipe2Url = GameServer.Server.Start(url.Port);
			Console.WriteLine("Starting the game server stand-in at " + Connection.swipe2Url);
		}

		Scenes.Register();
		Scenes.BuildFirstScene();
		Application.LoadLevel("LoadingScreen");

		string scene = null;
		for (int frame = 0; frame < 30 * 20; frame++)
		{
			Host.Frame(1);
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine("Scene: " + scene);
			}
			System.Threading.Thread.Sleep(1);
		}
		Console.WriteLine("Player: " + God.usuari.userTeam.players[0].name + ", lives " + God.usuari.Lifes + ", career worlds " + God.arcadeData.Count);
		return 0;
	}

	static bool ServerAnswers(string url)
	{
		try
		{
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
				client.GetAsync(url).Wait();
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
