/*
 * Runs the cross-promotion code against a local HTTP server. PromoProxy is installed as
 * HttpClient's default proxy when the test assembly loads, and it sends requests for the promo
 * host to whichever PromoServer is live. That server records each request and answers through a
 * responder function. A PromoServer sets PromoProxy.Target when built and clears it on Dispose, so
 * only requests made inside its using block reach it. The tests pump Host frames until the promo
 * has heard back; the last test fires the ad platforms' result callbacks directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The promo server that RenmeTraCrosspromo names is not reachable here: requests to its host go,
// through HttpClient's default proxy, to a small HTTP server on 127.0.0.1 that the test runs. Every
// other host is reached directly.
class PromoProxy : IWebProxy
{
	public const string PromoHost = "www.melrotia.example";
	public static readonly PromoProxy Instance = new PromoProxy();
	public static Uri Target;

	/// <summary>
	/// A module initializer runs when the test assembly is loaded, before any test code, so every
	/// client created later sees this proxy.
	/// </summary>
	[ModuleInitializer]
	internal static void Install()
	{
		HttpClient.DefaultProxy = Instance;
	}

	public ICredentials Credentials { get; set; }
	public Uri GetProxy(Uri destination) { return Target; }
	/// <summary>
	/// While no server is live, Target is null and every host is bypassed. Otherwise only the promo
	/// host goes through the proxy.
	/// </summary>
	public bool IsBypassed(Uri host) { return Target == null || host.Host != PromoHost; }
}

// Answers each request (request line and body) with the responder's status, type and body.
class PromoServer : IDisposable
{
	/// <summary>
	/// Port 0 lets the system pick a free port, which the constructor reads back to build Target.
	/// </summary>
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Func<string, Tuple<int, string, byte[]>> responder;
	public readonly List<string> Requests = new List<string>();

	public PromoServer(Func<string, Tuple<int, string, byte[]>> responder)
	{
		this.responder = responder;
		listener.Start();
		PromoProxy.Target = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
		// The listener is already started, so a connection made before Serve begins waits in its
		// queue.
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			// Stopping the listener in Dispose makes this accept throw, which ends the loop.
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				MemoryStream head = new MemoryStream();
				// The head is read one byte at a time so reading stops at the blank line and
				// leaves the body in the stream; end of stream also stops it.
				while (!Encoding.ASCII.GetString(head.ToArray()).Contains("\r\n\r\n"))
				{
					int b = stream.ReadByte();
					if (b < 0) break;
					head.WriteByte((byte)b);
				}
				string headText = Encoding.ASCII.GetString(head.ToArray());
				int length = 0;
				// "Content-Length:" is 15 characters long. With no such header, length stays 0 and
				// no body is read.
				foreach (string line in headText.Split("\r\n"))
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
						length = int.Parse(line.Substring(15).Trim());
				byte[] body = new byte[length];
				int read = 0;
				while (read < length) read += await stream.ReadAsync(body, read, length - read);
				string request = headText.Split("\r\n")[0] + "\n" + Encoding.UTF8.GetString(body);
				// The list is filled on the server task and read on the test thread, hence the
				// lock here and in Count.
				lock (Requests) Requests.Add(request);

				Tuple<int, string, byte[]> answer = responder(request);
				// Connection: close makes every request use its own connection, and the loop
				// serves them one at a time.
				byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + answer.Item1 + " X\r\nContent-Type: " + answer.Item2
					+ "\r\nContent-Length: " + answer.Item3.Length + "\r\nConnection: close\r\n\r\n");
				await stream.WriteAsync(header, 0, header.Length);
				await stream.WriteAsync(answer.Item3, 0, answer.Item3.Length);
			}
		}
	}

	public int Count { get { lock (Requests) return Requests.Count; } }

	public void Dispose()
	{
		// Target is cleared before the listener stops, so requests made after the using block
		// bypass the proxy instead of reaching a closed port.
		PromoProxy.Target = null;
		listener.Stop();
	}
}

// The cross-promotion banner and the ad video platforms.
public class CrossPromoAndAdsTests
{
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAADklEQVR4nGP4jwQYkDkANvEX6SAXxcIAAAAASUVORK5CYII=");

	static Tuple<int, string, byte[]> Json(string text)
	{
		return Tuple.Create(200, "application/json", Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// Banner id 7 reappears in the image path OfferAndImage serves, in the click URL and in the
	/// PlayerPrefs keys checked below.
	/// </summary>
	const string Offer = "{\"codigo\":\"1\",\"id_banner\":\"7\",\"titulo\":\"New game\",\"descripcion\":\"Try it\"}";

	/// <summary>
	/// Every request other than the banner image GET, including the impression POST, gets the
	/// offer.
	/// </summary>
	static Tuple<int, string, byte[]> OfferAndImage(string request)
	{
		if (request.StartsWith("GET http://www.melrotia.example/images/banners/banner7.png"))
			return Tuple.Create(200, "image/png", Png);
		return Json(Offer);
	}

	// The promo object as its scene holds it, on a device installed three hours ago.
	static RenmeTraCrosspromo BuildPromo()
	{
		// Installed three hours ago, so the first-session cap has passed.
		PlayerPrefs.SetString("first_install_time", DateTime.Now.AddHours(-3).ToString("yyyy/MM/dd HH:mm:ss"));
		return Scenes.Crosspromo();
	}

	// Runs frames while the promo's requests are answered, then a little longer.
	static void RunFor(int milliseconds)
	{
		DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
		while (DateTime.Now < end)
		{
			Host.Frame(1);
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void PromoReplyShowsThePanelAndAClickIsRemembered()
	{
		World.Reset();
		using (PromoServer server = new PromoServer(OfferAndImage))
		{
			RenmeTraCrosspromo promo = BuildPromo();
			World.RunUntil(() => promo.promoPanel.activeSelf);
			Assert.True(promo.promoPanel.activeSelf);
			Assert.Equal(3, promo.promoImage.sprite.texture.width);
			// The impression is reported before the image is fetched, so it is the first request
			// recorded.
			Assert.StartsWith("POST http://www.melrotia.example/banner_server.php", server.Requests[0]);
			Assert.Contains("accion=impresion", server.Requests[0]);

			List<string> log = new List<string>();
			// The click is seen through a logged "OpenURL: …" message. The handler is removed in
			// finally so later tests do not add to this list.
			Application.LogCallback cb = (c, s, t) => log.Add(c);
			Application.logMessageReceived += cb;
			try { MatchPlay.Press(promo.promoPanel, "ButtonOk"); }
			finally { Application.logMessageReceived -= cb; }

			Assert.Contains("OpenURL: http://www.melrotia.example/banner_server.php?id_producto=42&accion=click&id_banner=7&platform=android", log);
			Assert.False(promo.promoPanel.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("CrossPromoShown7", 0));
			Assert.Equal("7", PlayerPrefs.GetString("CrossPromoBannersSeen", ""));
		}
	}

	[Fact]
	public void NoOfferAnErrorOrASeenBannerShowsNothing()
	{
		World.Reset();
		// The three failures are: an offer with codigo 0, an HTTP 500 and a body that is not JSON.
		// Each promo is destroyed and a frame run before the next server starts.
		List<Func<string, Tuple<int, string, byte[]>>> servers = new List<Func<string, Tuple<int, string, byte[]>>> {
			r => Json("{\"codigo\":\"0\"}"),
			r => Tuple.Create(500, "text/plain", Encoding.UTF8.GetBytes("error")),
			r => Tuple.Create(200, "text/plain", Encoding.UTF8.GetBytes("not json")),
		};
		foreach (Func<string, Tuple<int, string, byte[]>> answer in servers)
		{
			using (PromoServer server = new PromoServer(answer))
			{
				RenmeTraCrosspromo promo = BuildPromo();
				World.RunUntil(() => server.Count > 0);
				RunFor(200);
				Assert.False(promo.promoPanel.activeSelf);
				Assert.False(promo.isReadyToShow);
				UnityEngine.Object.Destroy(promo.gameObject);
				Host.Frame(1);
			}
		}

		// A banner clicked before is not fetched again.
		PlayerPrefs.SetInt("CrossPromoShown7", 1);
		using (PromoServer server = new PromoServer(OfferAndImage))
		{
			RenmeTraCrosspromo promo = BuildPromo();
			World.RunUntil(() => server.Count > 0);
			RunFor(200);
			Assert.Equal(1, server.Count);
			Assert.False(promo.promoPanel.activeSelf);
		}
	}

	[Fact]
	public void AdPlatformsPassAFinishedRewardedVideoOn()
	{
		World.Reset();
		List<string> rewards = new List<string>();
		AdVideoPlatform adcolony = new AdVideoPlatformAdcolony();
		AdVideoPlatform unityAds = new AdVideoPlatformUnityAds();
		adcolony.Init((name, amount) => rewards.Add(name + ":" + amount));
		unityAds.Init((name, amount) => rewards.Add(name + ":" + amount));

		// AdColony reports a finished rewarded view to the handler Init registered; a failed one
		// gives nothing.
		AdColony.OnV4VCResult(true, "coins", 25);
		AdColony.OnV4VCResult(false, "coins", 25);
		Assert.Equal(new[] { "coins:25" }, rewards);

		// Unity Ads' finished show reaches the callback, leaving the amount to the receiver.
		Advertisement.AnswerFinished(true);
		try { unityAds.showRewardedVideo(); }
		finally { Advertisement.AnswerFinished(false); }
		Assert.Equal(new[] { "coins:25", ":0" }, rewards);
	}
}
