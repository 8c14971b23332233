// Stand-in of the game's server: the console program. Serves on 127.0.0.1 at the port of the setting
// GAME_SERVER_PORT (or the first argument), 8787 when unset, until stopped (Ctrl+C).
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = string.IsNullOrEmpty(setting) ? Server.DefaultPort : int.Parse(setting);
			string url = Server.Start(port);
			Console.WriteLine("Game server stand-in at " + url);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
