using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchTests
{
	readonly ITestOutputHelper output;
	public MatchTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Smoke()
	{
		List<string> logs = new List<string>();
		Application.LogCallback cb = (t, s, type) => { if (type != LogType.Log) logs.Add(type + ": " + t + "\n" + s); };
		Application.logMessageReceived += cb;
		try
		{
			World.Boot();
			Match m = God.arcadeData[0].Matches[4];
			m.MatchData.ControllerPlayer = God.usuari.userTeam.players[0];
			Game game = Scenes.BuildMatch(m);
			PlayerStateController p1 = game.Team1[0], p2 = game.Team2[0];
			string last = "";
			for (int i = 0; i < 2400; i++)
			{
				Host.Frame(1);
				string s = game.gameStateController.currentStateEnum + " att" + game.teamAttacking + " p1 " + p1.currentStateEnum + (p1.hasBall ? "*" : "") + " p2 " + p2.currentStateEnum + (p2.hasBall ? "*" : "") + " poss " + game.isCountingPosession + " five " + game.isCountingPenaltyFiveSecond + " replay " + game.replay.isReplayOn + " score " + p1.score + "-" + p2.score + " cam " + game.cameraController.currentStateEnum;
				if (s != last) { output.WriteLine(Time.time.ToString("0.00") + " " + s + " t" + game.possessionTime.ToString("0.0") + "/" + game.penaltyFiveSecondsTime.ToString("0.0") + " left " + game.timeLeft.ToString("0.0")); last = s; }
			}
		}
		finally
		{
			Application.logMessageReceived -= cb;
			foreach (string l in logs) output.WriteLine(l);
		}
	}
}
