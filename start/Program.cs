using System;
using UnityEngine;

// The host's part (what Unity and the game's scenes do): builds the first scene's objects,
// then lets the game's own scripts run frame by frame on the engine stand-in.
static class Program
{
	static int Main(string[] args)
	{
		Application.logMessageReceived += (text, stack, type) => { };
		Host.Scenes["LoadingScreen"] = Scenes.LoadingScreen;

		Application.LoadLevel("LoadingScreen");
		Host.Frame(30);
		Console.WriteLine("Scene now: " + Application.loadedLevelName);
		return 0;
	}
}
