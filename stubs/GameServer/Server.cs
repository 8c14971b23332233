// Stand-in of the game's server: answers the endpoints that the game's ServerData and UIOptions post
// to (form fields in, JSON out, in the shapes the game parses) and serves profile pictures. It keeps
// everything in memory: the users as they last sent themselves, their mailboxes, paid daily
// missions and event scores, and the multiplayer challenges. Startable in-process (Server.Start)
// or as a program.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Server
	{
		public const int DefaultPort = 8787;
		const long Day = 86400;
		const long Week = 7 * Day;

		static HttpListener listener;
		static string baseUrl;
		static readonly object gate = new object();

		// The server's data, read at start.
		static JArray eventos, misiones;
		static string inter, he, hm, hi;

		// What it holds in memory.
		static Dictionary<string, User> users = new Dictionary<string, User>();
		static List<Challenge> challenges = new List<Challenge>();
		static int nextMessageId = 1, nextChallengeId = 1;
		static string eventOfTheWeek;

		class User
		{
			public string saveName = string.Empty;
			public string fbid = string.Empty;
			public JToken data;                                    // the user as last sent
			public List<JObject> mensajes = new List<JObject>();
			public HashSet<string> paidMissions = new HashSet<string>();   // "day:missionId"
			public int gloryPlayed, gloryWins;
			public Dictionary<string, int> eventScores = new Dictionary<string, int>();   // by ranking id, "evento_<IDEvento>"
		}

		class Challenge
		{
			public int id;
			public string tipo, state, partidoId, level;
			public string player1;                 // save name of who made it
			public string idPlayer1, idPlayer2;    // Facebook ids as the game compares them
			public int res1, res2, reward;
			public JToken partidoDatos;
			public JObject rivalOfPlayer1;         // shown to player 1 when player 2 is no user here
		}

		// Starts serving on 127.0.0.1 at the port (a free one when 0) and returns the base address,
		// ending in "/". A server already running is kept, and its address returned.
		public static string Start(int port)
		{
			lock (gate)
			{
				if (listener != null)
					return baseUrl;
				LoadData();
				if (port == 0)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				baseUrl = "http://127.0.0.1:" + port + "/";
				listener = new HttpListener();
				listener.Prefixes.Add(baseUrl);
				listener.Start();
				Task.Run(Serve);
				return baseUrl;
			}
		}

		// For a host or test: an operator's message to a user's mailbox (tipo "info" or "regalo";
		// a gift's accion is its kind and id, e.g. "soft_0"). Returns the message id.
		public static int SendMessage(string saveName, string tipo, string accion, string texto, int regalo)
		{
			lock (gate)
			{
				JObject m = NewMessage(tipo, accion, texto, regalo, null);
				GetUser(saveName).mensajes.Add(m);
				return (int)m["id"];
			}
		}

		// For a host or test: the event that runs from now on, by its IDEvento (by default the events
		// take turns week by week; an empty id: none runs, and the daily data's event is null).
		public static void RunEvent(string idEvento)
		{
			lock (gate)
				eventOfTheWeek = idEvento;
		}

		static void LoadData()
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "GameServerData");
			eventos = JArray.Parse(File.ReadAllText(Path.Combine(dir, "eventos.json")));

			// The missions in the game's CSV form: id,type,difficulty,target,retries,name,description.
			misiones = new JArray();
			foreach (string row in File.ReadAllLines(Path.Combine(dir, "Misiones_Datos.txt")))
			{
				if (row.Trim().Length == 0)
					continue;
				string[] f = row.Trim().Split(',');
				misiones.Add(new JObject(
					new JProperty("missionID", int.Parse(f[0])),
					new JProperty("missionType", f[1]),
					new JProperty("difficulty", int.Parse(f[2])),
					new JProperty("valueToComplete", int.Parse(f[3])),
					new JProperty("retriesToBeat", int.Parse(f[4])),
					new JProperty("missionName", f[5]),
					new JProperty("missionDescription", f[6])));
			}
			inter = File.ReadAllText(Path.Combine(dir, "interstitials.txt"));

			he = Md5(eventos.ToString(Formatting.None));
			hm = Md5(misiones.ToString(Formatting.None));
			hi = Md5(inter);
		}

		static async Task Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Handle(ctx));
			}
		}

		static void Handle(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				if (ctx.Request.HttpMethod == "GET" && path.StartsWith("avatar/"))
				{
					Reply(ctx, 200, "image/png", Avatar(path));
					return;
				}

				string body;
				using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
					body = r.ReadToEnd();
				NameValueCollection form = HttpUtility.ParseQueryString(body);

				string reply;
				lock (gate)
					reply = Answer(path, form);
				if (reply == null)
					Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("no such endpoint"));
				else
					Reply(ctx, 200, "application/json", Encoding.UTF8.GetBytes(reply));
			}
			catch (Exception e)
			{
				Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}

		static void Reply(HttpListenerContext ctx, int status, string type, byte[] bytes)
		{
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		static string Answer(string path, NameValueCollection form)
		{
			User me = GetUser(form["user"]);
			if (!string.IsNullOrEmpty(form["fbid"]))
				me.fbid = form["fbid"];

			switch (path)
			{
				case "init_data.php": return InitData();
				case "daily_data.php": return DailyData(me);
				case "update_user.php":
					me.data = JToken.Parse(form["data"]);
					return Ok(true);
				case "friends.php": return Friends(form["friends"]);
				case "achieve_daily_mission.php": return AchieveDailyMission(me, form["mission"]);
				case "event_score.php":
					me.eventScores[form["event"]] = EventScore(me, form["event"]) + Int(form["score"]);
					return Ok(true);
				case "ranking.php":
				case "full_ranking.php":
					return Ranking(me, form["event"] ?? form["ranking"]);
				case "multi_list.php": return MultiList(me);
				case "delete_message.php":
					return Ok(me.mensajes.RemoveAll(m => (string)m["id"] == form["id"]) > 0);
				case "new_match_friend.php": return NewMatchFriend(me, form);
				case "respond_friend_match.php": return RespondFriendMatch(me, form);
				case "send_multi_challenge.php": return SendMultiChallenge(me, form);
				case "friend_match_call.php": return FriendMatchCall(me, form["id"]);
				case "delete_multiplayer.php":
					return Ok(challenges.RemoveAll(c => c.id.ToString() == form["id"] && Takes(me, c)) > 0);
				case "consume_promocode.php":
					// No promo code is valid here.
					return "0";
			}
			return null;
		}

		static string Ok(bool ok)
		{
			return "{\"error\":" + (ok ? 0 : 1) + "}";
		}

		static User GetUser(string saveName)
		{
			saveName = saveName ?? string.Empty;
			User u;
			if (!users.TryGetValue(saveName, out u))
			{
				u = new User();
				u.saveName = saveName;
				users[saveName] = u;
			}
			return u;
		}

		// Events, missions and interstitial rules; no campaigns (the game keeps its own).
		static string InitData()
		{
			JObject o = new JObject();
			o["eventos"] = eventos;
			o["camino"] = JValue.CreateNull();
			o["misiones"] = misiones;
			o["inter"] = inter;
			o["he"] = he;
			o["hc"] = string.Empty;
			o["hm"] = hm;
			o["hi"] = hi;
			return o.ToString(Formatting.None);
		}

		// The user's total in an event's ranking, and his place in it: 1 + the users with more, or 0
		// (unranked) before his first score.
		static int EventScore(User u, string eventId)
		{
			int score;
			u.eventScores.TryGetValue(eventId, out score);
			return score;
		}

		static string Ranking(User me, string eventId)
		{
			int score = EventScore(me, eventId);
			int pos = me.eventScores.ContainsKey(eventId) ? 1 + users.Values.Count(u => EventScore(u, eventId) > score) : 0;
			return new JObject(new JProperty("score", score), new JProperty("pos", pos)).ToString(Formatting.None);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// Today's three missions, picked by the day number.
		static List<string> DailyMissions(long day)
		{
			List<string> ids = new List<string>();
			for (int k = 0; k < 3; k++)
				ids.Add((string)misiones[(int)((day * 3 + k) % misiones.Count)]["missionID"]);
			return ids;
		}

		// Server time, today's missions, this week's event, the user as last sent and the mailbox.
		static string DailyData(User me)
		{
			long now = Now();
			long day = now / Day;
			long week = now / Week;

			JArray daily = new JArray();
			foreach (string id in DailyMissions(day))
				daily.Add(new JObject(
					new JProperty("id", id),
					new JProperty("inc", 0),
					new JProperty("paid", me.paidMissions.Contains(day + ":" + id))));

			JObject ev = (JObject)(eventos.FirstOrDefault(e => (string)e["IDEvento"] == eventOfTheWeek) ?? eventos[(int)(week % eventos.Count)]);
			JObject evento = new JObject(
				new JProperty("id", ev["IDEvento"]),
				new JProperty("IndividualScore", EventScore(me, "evento_" + ev["IDEvento"]).ToString()),
				new JProperty("posMulti", MultiPosition(me)),
				new JProperty("iniDate", week * Week),
				new JProperty("endDate", (week + 1) * Week),
				new JProperty("claimedReward", 0),
				new JProperty("claimedMultiReward", 0));

			JObject o = new JObject();
			o["thisTimeCheckin"] = now;
			o["dailyId"] = day;
			o["dailyIni"] = day * Day;
			o["dailyEnd"] = (day + 1) * Day;
			o["daily"] = daily;
			o["evento"] = eventOfTheWeek == string.Empty ? null : new JObject(new JProperty("id", ev["IDEvento"]), new JProperty("evento", evento));
			o["usuario"] = me.data ?? JValue.CreateNull();
			o["mensajes"] = new JArray(me.mensajes);
			return o.ToString(Formatting.None);
		}

		// The user's place among the users by glory wins; 0 before their first glory match.
		static int MultiPosition(User me)
		{
			if (me.gloryPlayed == 0)
				return 0;
			return 1 + users.Values.Count(u => u.gloryWins > me.gloryWins);
		}

		static string AchieveDailyMission(User me, string missionId)
		{
			long day = Now() / Day;
			if (!DailyMissions(day).Contains(missionId))
				return Ok(false);
			me.paidMissions.Add(day + ":" + missionId);
			return Ok(true);
		}

		static User FindByFacebookId(string fbid)
		{
			if (string.IsNullOrEmpty(fbid))
				return null;
			return users.Values.FirstOrDefault(u => u.fbid == fbid);
		}

		// Whether the challenge is the user's: made by them, or sent to their Facebook id.
		static bool Takes(User me, Challenge c)
		{
			return c.player1 == me.saveName || (me.fbid.Length > 0 && c.idPlayer2 == me.fbid);
		}

		// A user's profile as the game sends it, with a picture from this server when it has none.
		static JObject Profile(User u, string fbid)
		{
			JObject p = (u != null && u.data != null && u.data["Perfil"] is JObject) ? (JObject)u.data["Perfil"].DeepClone() : new JObject();
			if (p["FacebookID"] == null || p["FacebookID"].Type == JTokenType.Null)
				p["FacebookID"] = fbid ?? string.Empty;
			if (p["NamePlayer"] == null || p["NamePlayer"].Type == JTokenType.Null)
				p["NamePlayer"] = string.IsNullOrEmpty(fbid) ? "Player" : fbid;
			if (p["Image"] == null || string.IsNullOrEmpty((string)p["Image"]))
				p["Image"] = baseUrl + "avatar/" + Md5(u != null ? u.saveName : fbid ?? string.Empty) + ".png";
			return p;
		}

		// The users known here by the posted Facebook ids (joined by commas): their profiles by id.
		static string Friends(string ids)
		{
			JObject amigos = new JObject();
			foreach (string id in (ids ?? string.Empty).Split(','))
			{
				User u = FindByFacebookId(id);
				if (u != null)
					amigos[id] = Profile(u, id);
			}
			return new JObject(new JProperty("amigos", amigos)).ToString(Formatting.None);
		}

		static JObject NewMessage(string tipo, string accion, string texto, int regalo, JObject sender)
		{
			return new JObject(
				new JProperty("id", nextMessageId++),
				new JProperty("tipo", tipo),
				new JProperty("accion", accion),
				new JProperty("texto", texto),
				new JProperty("regalo", regalo),
				new JProperty("sender", sender),
				new JProperty("fbrequest", string.Empty));
		}

		static string MultiList(User me)
		{
			JArray lista = new JArray();
			foreach (Challenge c in challenges.Where(c => Takes(me, c)))
			{
				JObject rival;
				if (c.player1 == me.saveName)
				{
					User p2 = FindByFacebookId(c.idPlayer2);
					rival = p2 != null ? Profile(p2, c.idPlayer2) : c.rivalOfPlayer1;
				}
				else
					rival = Profile(GetUser(c.player1), c.idPlayer1);

				lista.Add(new JObject(
					new JProperty("idMultiplayer", c.id.ToString()),
					new JProperty("partidoId", c.partidoId),
					new JProperty("tipo", c.tipo),
					new JProperty("state", c.state),
					new JProperty("idPlayer1", c.idPlayer1),
					new JProperty("idPlayer2", c.idPlayer2),
					new JProperty("rival", rival),
					new JProperty("patidoNivel", c.level),
					new JProperty("res1", c.res1),
					new JProperty("res2", c.res2),
					new JProperty("reward", c.reward),
					new JProperty("partidoDatos", c.partidoDatos)));
			}
			return new JObject(new JProperty("lista", lista)).ToString(Formatting.None);
		}

		static int Int(string s)
		{
			int v;
			return int.TryParse(s, out v) ? v : 0;
		}

		// A friend challenge: the score to beat and the match to play, waiting for the friend.
		static string NewMatchFriend(User me, NameValueCollection form)
		{
			Challenge c = new Challenge();
			c.id = nextChallengeId++;
			c.tipo = "friendly_pending";
			c.state = "pending";
			c.player1 = me.saveName;
			c.idPlayer1 = me.fbid;
			c.idPlayer2 = form["friend"] ?? string.Empty;
			c.level = form["level"];
			c.res1 = Int(form["score"]);
			c.partidoDatos = string.IsNullOrEmpty(form["match"]) ? JValue.CreateNull() : JToken.Parse(form["match"]);
			c.rivalOfPlayer1 = Profile(null, c.idPlayer2);
			challenges.Add(c);

			User friend = FindByFacebookId(c.idPlayer2);
			if (friend != null)
				friend.mensajes.Add(NewMessage("info", "multiplayer", (string)Profile(me, me.fbid)["NamePlayer"] + " challenges you to beat " + c.res1 + " points", 0, Profile(me, me.fbid)));
			return Ok(true);
		}

		// The friend's score answers the challenge (0 when declined).
		static string RespondFriendMatch(User me, NameValueCollection form)
		{
			Challenge c = challenges.FirstOrDefault(x => x.id.ToString() == form["id"] && x.state == "pending");
			if (c == null)
				return Ok(false);
			c.res2 = Int(form["score"]);
			c.state = "played";
			return Ok(true);
		}

		// A match for glory against a rival the server picked: its result, and the reward of a win
		// (twice the entry price of the player's rank: 100, 250 or 500 coins).
		static string SendMultiChallenge(User me, NameValueCollection form)
		{
			int[] entry = { 100, 250, 500 };
			int rank = Math.Min(Math.Max(Int(form["rank"]), 0), entry.Length - 1);

			Challenge c = new Challenge();
			c.id = nextChallengeId++;
			c.tipo = "rand_result";
			c.state = "played";
			c.partidoId = form["partido"];
			c.level = form["level"];
			c.player1 = me.saveName;
			c.idPlayer1 = me.fbid;
			c.idPlayer2 = "rival_" + (form["partido"] ?? string.Empty);
			c.res1 = Int(form["res1"]);
			c.res2 = Int(form["res2"]);
			c.reward = c.res1 > c.res2 ? 2 * entry[rank] : 0;
			c.partidoDatos = JValue.CreateNull();
			c.rivalOfPlayer1 = Profile(null, c.idPlayer2);
			c.rivalOfPlayer1["NamePlayer"] = "Street rival";
			challenges.Add(c);

			me.gloryPlayed++;
			if (c.res1 > c.res2)
				me.gloryWins++;
			return Ok(true);
		}

		// Reminds the friend of a pending challenge through their mailbox.
		static string FriendMatchCall(User me, string id)
		{
			Challenge c = challenges.FirstOrDefault(x => x.id.ToString() == id && x.state == "pending" && x.player1 == me.saveName);
			if (c == null)
				return Ok(false);
			User friend = FindByFacebookId(c.idPlayer2);
			if (friend != null)
				friend.mensajes.Add(NewMessage("info", "multiplayer", (string)Profile(me, me.fbid)["NamePlayer"] + " is waiting for your answer", 0, Profile(me, me.fbid)));
			return Ok(true);
		}

		static string Md5(string text)
		{
			using (MD5 md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
		}

		// A 64x64 picture in one colour taken from the name: a valid PNG.
		static byte[] Avatar(string path)
		{
			byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(path));
			const int size = 64;
			MemoryStream raw = new MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + size * 3];
				for (int x = 0; x < size; x++)
				{
					row[1 + x * 3] = h[0];
					row[2 + x * 3] = h[1];
					row[3 + x * 3] = h[2];
				}
				for (int y = 0; y < size; y++)
					z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, size);
			WriteInt(ihdr, 4, size);
			ihdr[8] = 8;   // bit depth
			ihdr[9] = 2;   // RGB
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			WriteInt(tail, 0, (int)(crc ^ 0xFFFFFFFF));
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}
}
