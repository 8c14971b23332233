/*
 * Exercises the client's networking and purchase code against a local game server started for each
 * test: init and daily data, image download and caching, failure reporting, achievement state,
 * billing answers, and cookies on plain GET requests. The constructor starts the server on a free
 * port, points Connection at it, boots the game world and waits until the init reply has arrived.
 * Call and Daily turn an asynchronous server call into a value by running frames until its
 * callback fires.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The game server stand-in through ServerData and Connection, profile pictures,
// achievements, billing and Facebook.
public class ServerTests
{
	/// <summary>
	/// Base URL of the server started in the constructor; tests build addresses from it and point
	/// Connection.swipe2Url back to it.
	/// </summary>
	static string serverUrl;

	public ServerTests()
	{
		// Port 0 lets the system pick a free port, and the returned URL includes it.
		serverUrl = GameServer.Server.Start(0);
		Connection.swipe2Url = serverUrl;
		// Cleared before Boot so the wait below only ends on this boot's init reply.
		God.hasToUpdateUser = false;
		World.Boot();
		World.RunUntil(() => God.hasToUpdateUser);
	}

	// Makes a server call and runs frames until its reply arrives.
	static string Call(Action<Connection.GeneralCallback> call)
	{
		string reply = null;
		call((data, success) => reply = data);
		World.RunUntil(() => reply != null);
		return reply;
	}

	static ServerDataUpdates Daily()
	{
		return God.gameStates.loadServerUpdate(Call(cb => ServerData.getDailyData(cb)));
	}

	[Fact]
	public void ServerRoundTrip()
	{
		// God.Start asked for the init data: the server's missions and events, with their hashes.
		Assert.NotEmpty(God.tempServerData.misiones);
		Assert.NotEmpty(God.tempServerData.eventos);
		Assert.Null(God.tempServerData.camino);
		Assert.False(string.IsNullOrEmpty(God.tempServerData.hm));
		Assert.True(ServerData.isCloudConnected());

		ServerDataUpdates daily = Daily();
		Assert.Equal(3, daily.daily.Length);
		foreach (DailyMissionUpdates d in daily.daily)
			Assert.NotNull(God.tempServerData.getMissionFromID(d.id));
		Assert.NotNull(God.tempServerData.getEventFromID(daily.evento.evento.id));
		Assert.True(daily.dailyEnd > daily.thisTimeCheckin);
	}

	[Fact]
	public void ProfilePictureIsFetchedAndCached()
	{
		// The first fetch downloads a 64-pixel-wide image and writes it under persistentDataPath,
		// named by the MD5 of its URL.
		string url = serverUrl + "avatar/someone.png";
		ProfileData first = new ProfileData();
		first.Image = url;
		World.RunUntil(() => first.ProfileImage != null && first.ProfileImage.width == 64);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Connection.Md5Sum(url))));

		// From memory at once, without a frame.
		ProfileData second = new ProfileData();
		second.Image = url;
		Assert.Same(first.ProfileImage, second.ProfileImage);

		// From disk once memory is gone.
		God.images = new ImageCache();
		// With a fresh ImageCache the image is read from the file saved above, with no frames run.
		ProfileData third = new ProfileData();
		third.Image = url;
		Assert.Equal(64, third.ProfileImage.height);
	}

	[Fact]
	public void FailedRequestsReportFailure()
	{
		// Nothing listens at this address: a port just opened and closed.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		// A listener opened on port 0 and closed again leaves a port that nothing listens on.
		probe.Start();
		Connection.swipe2Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		bool? ok = null;
		string text = null;
		ServerData.getDailyData((data, success) => { text = data; ok = success; });
		World.RunUntil(() => ok != null);
		Assert.False(ok.Value);
		// A failed request still calls back, with success false and an empty string, and the cloud
		// connection is then reported as off.
		Assert.Equal(string.Empty, text);
		Assert.False(ServerData.isCloudConnected());

		Texture2D tex = null;
		ok = null;
		God.connection.fetchImage(Connection.swipe2Url + "nothing.png", (t, success) => { tex = t; ok = success; });
		World.RunUntil(() => ok != null);
		Assert.False(ok.Value);
		Assert.Null(tex);
		// A failed image is not put in the cache.
		Assert.False(God.images.has(Connection.swipe2Url + "nothing.png"));
		Connection.swipe2Url = serverUrl;
	}

	[Fact]
	public void AchievementRules()
	{
		// None of the calls below may change the hard coin balance.
		int hard = God.usuari.HardCurrency;

		// Unknown ids do nothing; an achievement not done can't be claimed.
		God.logros.CompletarLogro("NO_SUCH_ACHIEVEMENT");
		God.logros.CobrarLogro("NO_SUCH_ACHIEVEMENT");
		God.logros.CobrarLogro("ACHIEVEMENT_PERFECT_GAME_ID");
		Assert.Equal(hard, God.usuari.HardCurrency);
		Assert.Empty(God.usuari.LogrosDone);
		Assert.False(God.logros.logros["ACHIEVEMENT_PERFECT_GAME_ID"].paid);

		// Every id the game passes is known.
		foreach (string known in new[] { "ACHIEVEMENT_ID_PLACEHOLDER", "ACHIEVEMENT_BUZZER_BEATER_ID", "ACHIEVEMENT_CLEAN_9_ID", "ACHIEVEMENT_STREAK_15_ID", "ACHIEVEMENT_MISSED_DUNK_ID", "ACHIEVEMENT_LOW_SCORE_ID", "YOUR_ACHIEVEMENT_ID_3", "ACHIEVEMENT_ID_PLACEHOLDER_2" })
			Assert.True(God.logros.logros.ContainsKey(known), known);

		// The state follows the user's saved LogrosDone (e.g. a cloud save replacing the user).
		God.usuari.LogrosDone["ACHIEVEMENT_STREAK_3_ID"] = Logros.LOGRO_DONE;
		God.usuari.LogrosDone["ACHIEVEMENT_STREAK_6_ID"] = Logros.LOGRO_PAID;
		God.logros.updateLogrosState();
		Assert.True(God.logros.logros["ACHIEVEMENT_STREAK_3_ID"].done);
		Assert.False(God.logros.logros["ACHIEVEMENT_STREAK_3_ID"].paid);
		Assert.True(God.logros.logros["ACHIEVEMENT_STREAK_6_ID"].paid);
		// Claiming an achievement already marked paid gives nothing.
		God.logros.CobrarLogro("ACHIEVEMENT_STREAK_6_ID");
		Assert.Equal(hard, God.usuari.HardCurrency);
	}

	[Fact]
	public void CoinPackIsAwardedOnlyWhenPaid()
	{
		UICurrencyShop shop = Scenes.BuildPopup().shop;
		int hard = God.usuari.HardCurrency;
		try
		{
			// Billing answers unpaid at first, so the click awards nothing.
			shop.items[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(hard, God.usuari.HardCurrency);

			Billing.AnswerPaid(true);
			shop.items[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(hard + 115, God.usuari.HardCurrency);
			Assert.Equal(hard + 115, God.gameStates.loadUser().HardCurrency);
		}
		finally
		{
			// Set back so other tests see unpaid billing.
			Billing.AnswerPaid(false);
		}
	}

	[Fact]
	public void LifeSlotIsAwardedOnlyWhenPaid()
	{
		InAppBase store = InAppBase.GetInstance();
		int slots = God.usuari.Items[4].Quantity;
		try
		{
			// Product 6 is requested by its name_id. Once paid it adds one to Items[4], and
			// maxLifes becomes startingLifes plus 5 per slot: with 0 slots before, startingLifes +
			// 5.
			store.RequestPurchase(store.getProductByID(6).name_id);
			Assert.Equal(slots, God.usuari.Items[4].Quantity);

			Billing.AnswerPaid(true);
			store.RequestPurchase(store.getProductByID(6).name_id);
			Assert.Equal(slots + 1, God.usuari.Items[4].Quantity);
			Assert.Equal(God.startingLifes + 5 * (slots + 1), God.maxLifes);
		}
		finally
		{
			Billing.AnswerPaid(false);
			// maxLifes is reset so the raised cap does not reach later tests.
			God.maxLifes = God.startingLifes;
		}
	}

	[Fact]
	public void AGetSendsBackTheFirstCookieTheServerSets()
	{
		// The first answer sets no cookie, the second sets one: the third request sends it back.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		// Opening and closing a listener on port 0 yields a free port for the HttpListener.
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		string[] cookies = new string[3];
		using (HttpListener listener = new HttpListener())
		{
			listener.Prefixes.Add(url);
			listener.Start();
			// A pool thread answers exactly three requests and records each Cookie header; only
			// the second answer sets a cookie.
			ThreadPool.QueueUserWorkItem(_ =>
			{
				for (int i = 0; i < 3; i++)
				{
					HttpListenerContext c = listener.GetContext();
					cookies[i] = c.Request.Headers["Cookie"];
					if (i == 1) c.Response.AppendHeader("Set-Cookie", "s=1");
					c.Response.Close();
				}
			});
			// Three GETs are sent in turn, and each must get a response.
			for (int i = 0; i < 3; i++)
				Assert.NotNull(HTTPRequest.getResponse(url));
		}
		Assert.Equal(new string[] { null, null, "s=1" }, cookies);
	}
}
