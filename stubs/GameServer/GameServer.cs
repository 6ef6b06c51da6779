// Stand-in for the studio's config, leaderboard and account server (not here): the endpoints SmartConfigConnections calls,
// served by an HttpListener on 127.0.0.1; accounts, scores and last week's ranks are kept in GameServer.json in the data folder it
// is given, the config comes from the game's conf_base file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace GameServer {
	public class GameServer : IDisposable {
		const int TopSize = 10; // the game fills ten rows from "top" and reads top[9] when the player is 12th
		const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		class User {
			public string Id, Nickname = "", Email = "", FacebookId = "", ServiceId = "", FacebookEmail = "", ExtraData = "";
			public int Order;
			public int Best; // best score of all time (0 until one is posted: every account is on the global board)
			public int? Week; // best score of the current week (null: none posted)
		}

		readonly object gate = new object();
		readonly string confBasePath, savePath;
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		Dictionary<string, int> lastWeekRanks = new Dictionary<string, int>();
		HashSet<string> lastWeekRewarded = new HashSet<string>();
		int lastWeekCount;
		int nextUserId = 1;
		HttpListener listener;
		Thread thread;

		public int Port { get; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		/// <summary>The server's clock (local time); tests may replace it or shift it with ClockOffset.</summary>
		public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
		public TimeSpan ClockOffset { get; set; }

		/// <param name="port">0 picks a free port.</param>
		/// <param name="confBasePath">the conf_base JSON file ({"data":{...,"smartconfig_data":{"version":...}}}).</param>
		/// <param name="dataFolder">where GameServer.json keeps the server's players from one launch to the next.</param>
		public GameServer(int port, string confBasePath, string dataFolder) {
			Port = port == 0 ? FreePort() : port;
			this.confBasePath = confBasePath;
			savePath = Path.Combine(dataFolder, "GameServer.json");
			if (File.Exists(savePath)) Load();
		}

		class Saved {
			public List<User> Users;
			public Dictionary<string, int> LastWeekRanks;
			public HashSet<string> LastWeekRewarded;
			public int LastWeekCount;
		}

		static readonly JsonSerializerOptions WithFields = new JsonSerializerOptions { IncludeFields = true };

		void Load() {
			Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(savePath), WithFields);
			foreach (User u in saved.Users) users[u.Id] = u;
			lastWeekRanks = saved.LastWeekRanks;
			lastWeekRewarded = saved.LastWeekRewarded;
			lastWeekCount = saved.LastWeekCount;
		}

		void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(savePath));
			File.WriteAllText(savePath, JsonSerializer.Serialize(new Saved { Users = users.Values.ToList(), LastWeekRanks = lastWeekRanks,
				LastWeekRewarded = lastWeekRewarded, LastWeekCount = lastWeekCount }, WithFields));
		}

		/// <summary>The setting: environment variable GAME_SERVER, default http://127.0.0.1:5080/ (always ends with '/').</summary>
		public static string UrlFromSetting() {
			string url = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrWhiteSpace(url)) url = "http://127.0.0.1:5080/";
			return url.EndsWith("/") ? url : url + "/";
		}

		public static int FreePort() {
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Start() {
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop() {
			if (listener == null) return;
			try { listener.Close(); } catch { }
			listener = null;
			thread?.Join(2000);
			thread = null;
		}

		public void Dispose() { Stop(); }

		DateTime Now { get { return Clock() + ClockOffset; } }

		void Serve() {
			var l = listener;
			while (l != null && l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch { return; }
				string body;
				int status = 200;
				try { body = Handle(ctx.Request); lock (gate) Save(); } catch (Exception e) { status = 500; body = Answer("1", null, e.Message); }
				if (body == null) { status = 404; body = Answer("404", null, "unknown endpoint"); }
				try {
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					ctx.Response.StatusCode = status;
					ctx.Response.ContentType = "application/json; charset=utf-8";
					ctx.Response.ContentLength64 = bytes.Length;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				} catch { }
			}
		}

		string Handle(HttpListenerRequest req) {
			NameValueCollection f = Fields(req);
			string path = req.Url.AbsolutePath.Trim('/').TrimEnd('?');
			lock (gate) {
				switch (path) {
				case "configuration/getall": return GetAll(f);
				case "score/set": return ScoreSet(f);
				case "leaderboard/getrank": return GetRank(f);
				case "score/getOldRank": return GetOldRank(f);
				case "Gift/getDate": return Answer("0", new JsonObject { ["date"] = Now.ToString(DateFormat, CultureInfo.InvariantCulture) });
				case "account/create": return AccountCreate(f);
				case "account/update": return AccountUpdate(f);
				case "cron/checkLeaderboards": return EndWeek();
				default: return null;
				}
			}
		}

		// Query string fields, then the url-encoded form body's on top.
		static NameValueCollection Fields(HttpListenerRequest req) {
			var f = HttpUtility.ParseQueryString(req.Url.Query);
			if (!req.HasEntityBody) return f;
			string body;
			using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			var posted = HttpUtility.ParseQueryString(body);
			foreach (string key in posted.AllKeys) if (key != null) f[key] = posted[key];
			return f;
		}

		static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string Answer(string error, JsonNode data, string message = null) {
			var o = new JsonObject { ["error"] = error };
			if (message != null) o["message"] = message;
			o["data"] = data ?? new JsonObject();
			return o.ToJsonString(Plain);
		}

		// Values of a PHP-serialized array (a:2:{s:1:"0";s:1:"1";s:1:"1";s:1:"2";} -> 1, 2); otherwise a JSON array or a
		// comma-separated list of ids.
		static List<string> Ids(string s) {
			if (string.IsNullOrEmpty(s) || s == "-1") return new List<string>();
			if (s.StartsWith("a:")) {
				var tokens = Regex.Matches(s, "s:\\d+:\"([^\"]*)\";|i:(-?\\d+);").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
				return tokens.Where((t, i) => i % 2 == 1).ToList();
			}
			return Regex.Matches(s, "[A-Za-z0-9_.@-]+").Select(m => m.Value).ToList();
		}

		User GetUser(string id) {
			if (!users.TryGetValue(id, out User u)) users[id] = u = new User { Id = id, Order = users.Count };
			return u;
		}

		string GetAll(NameValueCollection f) {
			if (!File.Exists(confBasePath)) return Answer("1", null, "no configuration");
			JsonNode data = JsonNode.Parse(File.ReadAllText(confBasePath))?["data"];
			string version = data?["smartconfig_data"]?["version"]?.ToString();
			// GetOldConfig asks for a wanted_version: the one configuration held here is sent whatever the version.
			if (f["wanted_version"] == null && f["version"] != null && f["version"] == version) return Answer("0", new JsonObject());
			return Answer("0", data?.DeepClone());
		}

		string ScoreSet(NameValueCollection f) {
			string id = f["user_id"];
			if (string.IsNullOrEmpty(id) || id == "-1" || !int.TryParse(f["score"], out int score)) return Answer("1", null, "user_id and score required");
			User u = GetUser(id);
			if (!string.IsNullOrEmpty(f["nickname"])) u.Nickname = f["nickname"];
			if (!string.IsNullOrEmpty(f["facebook_id"])) u.FacebookId = f["facebook_id"];
			List<string> boards = Ids(f["leaderboard"]);
			if (boards.Count == 0) boards = new List<string> { "1", "2" };
			if (boards.Contains("1") && score > u.Best) u.Best = score;
			if (boards.Contains("2") && (u.Week == null || score > u.Week)) u.Week = score;
			return Answer("0", null);
		}

		List<User> Sorted(Func<User, int?> score) {
			return users.Values.Where(u => score(u) != null).OrderByDescending(u => score(u)).ThenBy(u => u.Order).ToList();
		}

		static JsonObject Entry(User u, int rank, int score) {
			return new JsonObject { ["rank"] = rank.ToString(), ["user_id"] = u.Id, ["nickname"] = u.Nickname, ["score"] = score.ToString() };
		}

		// "top": the first ten; "user": the asking player and up to two neighbours each side, not repeating the top,
		// present only when the player ranks outside the top (EditableValues.EditLeaderBoard reads it so for ranks 11, 12, 13+).
		JsonObject Board(Func<User, int?> score, string userId) {
			var board = new JsonObject();
			List<User> list = Sorted(score);
			if (list.Count > 0) board["top"] = new JsonArray(list.Take(TopSize).Select((u, i) => (JsonNode)Entry(u, i + 1, score(u).Value)).ToArray());
			int at = list.FindIndex(u => u.Id == userId);
			if (at >= TopSize) {
				var near = new JsonArray();
				for (int i = Math.Max(TopSize, at - 2); i <= Math.Min(list.Count - 1, at + 2); i++) near.Add(Entry(list[i], i + 1, score(list[i]).Value));
				board["user"] = near;
			}
			return board;
		}

		// The week ends on Monday 00:00 (the game counts down to midnight of the end date).
		DateTime WeekEnd(DateTime now) {
			int days = (8 - (int)now.DayOfWeek) % 7;
			return now.Date.AddDays(days == 0 ? 7 : days);
		}

		string GetRank(NameValueCollection f) {
			string id = f["user_id"] ?? "";
			List<string> boards = Ids(f["leaderboard"]);
			if (boards.Count == 0) boards = new List<string> { "1", "2" };
			var data = new JsonObject();
			if (boards.Contains("1")) {
				JsonObject global = Board(u => u.Best, id);
				if (f["facebook"] != null) {
					// Friends: the players whose facebook_id is in the posted list, and the asking player, by best score.
					List<string> friends = Ids(f["facebook"]);
					global["facebook"] = new JsonArray(Sorted(u => u.Best).Where(u => u.Id == id || (u.FacebookId != "" && friends.Contains(u.FacebookId)))
						.Select((u, i) => (JsonNode)Entry(u, i + 1, u.Best)).ToArray());
				}
				data["1"] = global;
			}
			if (boards.Contains("2")) {
				// An empty week has no "top": only the two dates, which the game shows as Error_NoPlayerInWeekly (< 3 keys).
				JsonObject weekly = Board(u => u.Week, id);
				DateTime now = Now;
				weekly["server_date"] = now.ToString(DateFormat, CultureInfo.InvariantCulture);
				weekly["end_date"] = WeekEnd(now).ToString(DateFormat, CultureInfo.InvariantCulture);
				data["2"] = weekly;
			}
			return Answer("0", data);
		}

		// data["0"] = {rank, count, reward} of last week's weekly board, reward = "false" while the reward is still due
		// (it is given once: the next answer says "true"); empty data when the player was not on last week's board.
		string GetOldRank(NameValueCollection f) {
			string id = f["user_id"] ?? "";
			if (!lastWeekRanks.TryGetValue(id, out int rank)) return Answer("0", new JsonObject());
			var data = new JsonObject {
				["0"] = new JsonObject { ["rank"] = rank.ToString(), ["count"] = lastWeekCount.ToString(),
					["reward"] = lastWeekRewarded.Contains(id) ? "true" : "false" }
			};
			lastWeekRewarded.Add(id);
			return Answer("0", data);
		}

		// An account already known by its service_id, facebook_id or email answers error "1"; the game reads the user id as the
		// number following "service_id " in the text (RetourServeurInscription).
		string AccountCreate(NameValueCollection f) {
			string email = f["email"] ?? "", fbId = f["facebook_id"] ?? "", serviceId = f["service_id"] ?? "";
			User known = users.Values.FirstOrDefault(u => (serviceId != "" && u.ServiceId == serviceId) || (fbId != "" && u.FacebookId == fbId)
				|| (email != "" && u.Email == email));
			if (known != null) return Answer("1", new JsonObject { ["user_id"] = known.Id }, "account already exists, user of this service_id " + known.Id);
			while (users.ContainsKey(nextUserId.ToString())) nextUserId++;
			User n = GetUser((nextUserId++).ToString());
			n.Nickname = f["nickname"] ?? "";
			n.Email = email;
			n.FacebookId = fbId;
			n.ServiceId = serviceId;
			n.FacebookEmail = f["facebook_email"] ?? "";
			n.ExtraData = f["extradata"] ?? "";
			return Answer("0", new JsonObject { ["user_id"] = n.Id });
		}

		string AccountUpdate(NameValueCollection f) {
			string id = f["user_id"] ?? "";
			if (!users.TryGetValue(id, out User u)) return Answer("1", null, "unknown user_id " + id);
			if (f["facebook_id"] != null) u.FacebookId = f["facebook_id"];
			if (f["service_id"] != null) u.ServiceId = f["service_id"];
			if (f["facebook_email"] != null) u.FacebookEmail = f["facebook_email"];
			if (f["extradata"] != null) u.ExtraData = f["extradata"];
			return Answer("0", new JsonObject { ["user_id"] = u.Id });
		}

		// End of the week: this week's ranks become last week's (rewards due again), weekly scores are cleared.
		string EndWeek() {
			List<User> week = Sorted(u => u.Week);
			lastWeekRanks = week.Select((u, i) => (u.Id, i + 1)).ToDictionary(p => p.Item1, p => p.Item2);
			lastWeekCount = week.Count;
			lastWeekRewarded.Clear();
			foreach (User u in users.Values) u.Week = null;
			return Answer("0", new JsonObject { ["count"] = lastWeekCount.ToString() });
		}
	}
}
