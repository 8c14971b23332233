using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The host's part of a match, as the engine and the player would do it: the swipe of the frame,
// the release-ball animation event, the hoop trigger and the collisions.
static class MatchPlay
{
	const float FullSwipe = 0.5f * 720f;

	public static Game Start(Match m)
	{
		// As the main menu does before a match: no slow motion left from another.
		TimeManagement.SetTimeScale(1f);
		if (m.MatchData.ControllerPlayer == null)
			m.MatchData.ControllerPlayer = God.usuari.userTeam.players[0];
		Game game = Scenes.BuildMatch(m);
		Host.Frame(1);
		return game;
	}

	// Builds the match scene, skips the intro and ends the countdown: play is on. A team match
	// needs neither.
	public static Game StartPlaying(Match m)
	{
		Game game = Start(m);
		if (game.gameType != Game.GAME_TYPE.TEAM_ONE_VS_ONE)
		{
			SkipIntro();
			game.uiGame.bubbleBox.EventStartGame();
		}
		return game;
	}

	// A multiplayer shooting round with the objective and rival of the first career match.
	public static MatchMulti MultiplayerMatch()
	{
		MatchMulti m = new MatchMulti();
		m.MatchData = new MatchData();
		m.MatchData.GameType = MatchData.EGameType.Multiplayer;
		m.MatchData.matchType = MatchData.MatchType.ShootContest;
		m.MatchData.Objectiu = God.arcadeData[0].Matches[0].MatchData.Objectiu;
		m.MatchData.EnemyPlayer = God.arcadeData[0].Matches[0].MatchData.EnemyPlayer;
		return m;
	}

	// A click skips the intro.
	public static void SkipIntro()
	{
		Host.SetMouse(Vector3.zero, false, false, true);
		Host.Frame(1);
	}

	public static void Until(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++)
			Host.Frame(1);
		Assert.True(done(), "not reached in " + frames + " frames");
	}

	// The bar power in the middle of the player's scoring window.
	public static float GoodSwipe(PlayerStateController p)
	{
		Until(() => p.currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT && p.CurrentBall != null, 600);
		Host.Frame(1);
		return p.input.IndicatorHeight;
	}

	// An upward swipe (downward when negative) filling the bar to power.
	public static void Swipe(float power)
	{
		Host.SetMouse(new Vector3(640f, 200f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 200f + power * FullSwipe, 0f), false, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 200f + power * FullSwipe, 0f), false, false, true);
		Host.Frame(1);
	}

	public static void SwipeSideways(float dx)
	{
		Host.SetMouse(new Vector3(400f, 300f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(400f + dx, 300f, 0f), false, false, true);
		Host.Frame(1);
	}

	public static void Tap()
	{
		Host.SetMouse(new Vector3(640f, 300f, 0f), true, true, false);
		Host.Frame(1);
		Host.SetMouse(new Vector3(640f, 300f, 0f), false, false, true);
		Host.Frame(1);
	}

	// The player waits for his shot, swipes with the power given (by default 300 pixels up), and
	// the release animation lets the ball go.
	public static Ball Shoot(PlayerStateController p, float power = 300f / FullSwipe, EPlayerState waiting = EPlayerState.PS_WAITING_TO_SHOOT)
	{
		Until(() => p.currentStateEnum == waiting && p.CurrentBall != null, 600);
		Swipe(power);
		Assert.Equal(EPlayerState.PS_SHOOTING, p.currentStateEnum);
		Ball b = p.CurrentBall;
		p.OnAnimationEventRelaseBall();
		Assert.True(b.bUpInTheAir);
		return b;
	}

	// The ball goes through the hoop.
	public static void Score(Game game, Ball b)
	{
		game.canastaCheck.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
	}

	// The ball hits a collider of the court ("floor", "aro").
	public static void Hit(Ball b, string collider)
	{
		b.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(collider).GetComponent<Collider>()));
	}

	// How far from the centre of the hoop the ball, as launched, comes down through its height.
	public static float MissBy(Ball b, Game game)
	{
		Vector3 p0 = b.transform.position;
		Vector3 v = b.GetComponent<Rigidbody>().velocity;
		Vector3 hoop = game.canasta.position;
		const float g = 9.81f;
		// p0.y + v.y t - g t^2 / 2 = hoop.y, the later root (the ball coming down).
		float disc = v.y * v.y - 2f * g * (hoop.y - p0.y);
		if (disc < 0f)
			return float.MaxValue;
		float t = (v.y + (float)Math.Sqrt(disc)) / g;
		Vector3 at = p0 + v * t;
		return new Vector2(at.x - hoop.x, at.z - hoop.z).magnitude;
	}

	// The ball flies straight at the hoop, seen from above.
	public static bool AimedAtTheHoop(Ball b, Game game)
	{
		Vector3 v = b.GetComponent<Rigidbody>().velocity;
		Vector3 to = game.canasta.position - b.transform.position;
		return v.y > 0f && Vector3.Angle(new Vector3(v.x, 0f, v.z), new Vector3(to.x, 0f, to.z)) < 1f;
	}

	// Runs the match until done; meanwhile each shot the player starts by himself (the waiting
	// state's timeout) is released as its animation would.
	public static void Playing(PlayerStateController p, Func<bool> done, int frames)
	{
		Until(() =>
		{
			if (p.currentStateEnum == EPlayerState.PS_SHOOTING)
				p.OnAnimationEventRelaseBall();
			return done();
		}, frames);
	}

	// Plays until the power has run out, within its longest duration.
	public static void EndOf(PlayerStateController p, EPowerType type)
	{
		Playing(p, () => !p.powerController.Powers[(int)type].IsActive, 30 * 15);
	}

	public static void Press(GameObject parent, string button)
	{
		parent.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	// The loading screen goes on to an empty main menu.
	public static void RegisterMenuLoads()
	{
		Host.Scenes["LoadingScreen"] = Scenes.LoadingScreen;
		Host.Scenes["main_menu"] = () => { };
		Host.Scenes["game_singleplayer"] = () => { };
	}

	// A server call, run until it answers.
	public static void Server(Action<Connection.GeneralCallback> call)
	{
		bool answered = false;
		call(delegate(string data, bool success) { answered = true; });
		World.RunUntil(() => answered);
	}

	// The user's challenge with a friend, as the server lists it.
	public static JObject Challenge(string friend)
	{
		string list = null;
		bool answered = false;
		ServerData.getMultiList(delegate(string data, bool success) { list = data; answered = true; });
		World.RunUntil(() => answered);
		foreach (JObject c in (JArray)JObject.Parse(list)["lista"])
			if ((string)c["idPlayer2"] == friend)
				return c;
		throw new InvalidOperationException("no challenge with " + friend);
	}
}

// Fails a test on any exception or error the engine logged while running the scripts.
sealed class MatchLog : IDisposable
{
	readonly List<string> errors = new List<string>();
	readonly Application.LogCallback callback;

	public MatchLog()
	{
		callback = (text, stack, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error)
				errors.Add(text + "\n" + stack);
		};
		Application.logMessageReceived += callback;
	}

	public void AssertNoErrors()
	{
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	public void Dispose()
	{
		Application.logMessageReceived -= callback;
	}
}
