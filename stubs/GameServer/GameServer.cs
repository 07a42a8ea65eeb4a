// A plain stand-in for the game's server (not a rebuild): an HTTP server on 127.0.0.1 that answers each API
// path a job calls with the reply the client's code parses: "returnCode", "returnData" and, on a success, the
// keyed hash that API_Access checks (HMAC-SHA256 over the reply text before the hash key, with the salt, keyed
// with the game's own key bytes as shipped: Utility.getByte). It keeps what the calls store (players, names,
// parties) in memory and serves the master data from small files in data/. It holds the rules that the game's
// server keeps, in their plainest form (a quest's drops, the plates' draws, the chocobo's levels, the purchase limit
// by age, the multi-play hate table); the client computes the rest.
// Handlers: a method with [Api("DefineURL field")] in any file of this class (Api/<Area>.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

[AttributeUsage(AttributeTargets.Method)]
public class ApiAttribute : Attribute
{
	/// <summary>The name of the DefineURL field that holds the path.</summary>
	public string Url;
	/// <summary>Needs a logged-in session (a session_id the server gave out).</summary>
	public bool Session = true;
	/// <summary>Checks the client's master data version (not for the master data itself).</summary>
	public bool MasterCheck = true;
	public ApiAttribute(string url) { Url = url; }
}

public partial class GameServer
{
	// ---------------------------------------------------------------- settings (tests and the command line set them)
	public bool Maintenance;
	public string MinVersion = "1.0.0";
	public int MasterVersion = 1;
	public bool BadHash;
	public int DelayMs;
	public string NewPlayerFile = "new_player.json";	// the data file a new player's data is made from
	public string MasterAddFile;						// a data file whose tables' rows are added to the master's
	public string StoreUrl = "http://store.example/app";
	public bool Verbose;		// prints each call and its return code
	public int NewRank, NewGil;	// a new player's rank and gil instead of those of its data file (0: as there)
	public bool LoginBonus;		// gives the daily login bonus (data/social.json "login_bonus")
	public bool Collaboration;	// holds the collaboration of data/social.json: its banner on the special quests, its reward
	public bool Announce;		// sends the event announcements (data/social.json "announce")

	public string Url { get; private set; }
	public readonly object Lock = new object();
	public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();	// by UUID
	public readonly System.Collections.Concurrent.ConcurrentQueue<string> Calls = new System.Collections.Concurrent.ConcurrentQueue<string>();	// the API paths called, in order (added on the server's threads)

	readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>();
	readonly Dictionary<string, ApiAttribute> options = new Dictionary<string, ApiAttribute>();
	HttpListener listener;
	Thread thread;
	uint nextUserId = 100000;
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public class Player
	{
		public string Uuid;
		public uint NativeUserId;
		public string Name = string.Empty;
		public string Session;
		public string Salt;
		public string HashKey;
		public JsonObject Data;		// the user data that the restore hands back (core, point, unit, item, party ...)
	}

	public class Request
	{
		public string Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public Player Player;
		public string Get(string key) { string v; return Data.TryGetValue(key, out v) ? v : null; }
	}

	public class Reply
	{
		public int ReturnCode = 1;
		public bool Handshake;		// gives out a new salt and hash key (the "session" field)
		public Player For;			// the player the reply is for, when the request had no session yet
		public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
		public Reply Set(string key, object value) { Fields[key] = value; return this; }
		public static Reply Error(int code) { return new Reply { ReturnCode = code }; }
	}

	public GameServer()
	{
		foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			ApiAttribute a = m.GetCustomAttribute<ApiAttribute>();
			if (a == null) continue;
			string path = PathOf(a.Url);
			handlers[path] = m;
			options[path] = a;
		}
	}

	/// <summary>The path part of a URL the client names in DefineURL.</summary>
	public static string PathOf(string defineUrlField)
	{
		FieldInfo f = typeof(DefineURL).GetField(defineUrlField, BindingFlags.Public | BindingFlags.Static);
		if (f == null) throw new ArgumentException("no DefineURL." + defineUrlField);
		return new Uri((string)f.GetValue(null)).AbsolutePath;
	}

	/// <summary>Starts a server on 127.0.0.1 (port 0: a free port).</summary>
	public static GameServer StartNew(int port = 0)
	{
		GameServer s = new GameServer();
		s.Start(port);
		return s;
	}

	public void Start(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
		thread.Start();
	}

	public void Stop()
	{
		try { listener?.Stop(); listener?.Close(); } catch (Exception) { }
	}

	void Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
		}
	}

	void Serve(HttpListenerContext ctx)
	{
		try
		{
			byte[] body = Answer(ctx.Request.Url.AbsolutePath, ReadForm(ctx.Request), out int status);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("game server: " + e.Message);
			try { ctx.Response.StatusCode = 500; } catch (Exception) { }
		}
		finally
		{
			try { ctx.Response.Close(); } catch (Exception) { }
		}
	}

	static Dictionary<string, string> ReadForm(HttpListenerRequest req)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		if (!req.HasEntityBody) return form;
		string text = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string pair in text.Split('&'))
		{
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string k = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
			string v = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			form[k] = v;
		}
		return form;
	}

	/// <summary>The reply to one request: the bytes and the HTTP status.</summary>
	public byte[] Answer(string path, Dictionary<string, string> form, out int status)
	{
		status = 200;
		Calls.Enqueue(path);
		if (path.StartsWith(new Uri(DefineURL.AssetBundleURL).AbsolutePath))
		{
			// An asset bundle: no art is shipped, any bytes stand for it; one whose text assets are shipped
			// (data/bundles/<name>/) comes as a zip archive of them.
			return Bundle(Path.GetFileNameWithoutExtension(path)) ?? Encoding.ASCII.GetBytes("UnityFS placeholder " + path);
		}
		if (!handlers.TryGetValue(path, out MethodInfo handler))
		{
			if (Verbose) Console.WriteLine("game server: " + path + " -> 404");
			status = 404;
			return Encoding.UTF8.GetBytes("{\"error\":\"no such API\"}");
		}
		if (DelayMs > 0) Thread.Sleep(DelayMs);

		Request req = new Request { Path = path, Form = form };
		if (form.TryGetValue("data", out string data) && !string.IsNullOrEmpty(data))
		{
			foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse(data).AsObject())
				req.Data[kv.Key] = kv.Value == null ? null : kv.Value.ToString();
		}
		ApiAttribute opt = options[path];
		Reply reply;
		lock (Lock)
		{
			if (form.TryGetValue("session_id", out string sid)) req.Player = Players.Values.FirstOrDefault(p => p.Session == sid);
			reply = Check(req, opt) ?? (Reply)handler.Invoke(this, new object[] { req });
		}
		if (Verbose) Console.WriteLine("game server: " + path + " -> returnCode " + reply.ReturnCode);
		return Encoding.UTF8.GetBytes(Write(reply, reply.For ?? req.Player));
	}

	// The checks every API makes before its own work: app version, maintenance, session, master data version.
	Reply Check(Request req, ApiAttribute opt)
	{
		string version;
		if (req.Form.TryGetValue("version", out version) && CompareVersion(version, MinVersion) < 0)
		{
			JsonArray stores = new JsonArray(new JsonObject { ["store"] = "google", ["url"] = StoreUrl });
			return Reply.Error((int)API_Access.AccessErrorCode.Version).Set("returnData", stores);
		}
		if (Maintenance) return Reply.Error((int)API_Access.AccessErrorCode.Maintenance);
		if (opt.Session && req.Player == null) return Reply.Error((int)API_Access.AccessErrorCode.Session);
		string master;
		if (opt.MasterCheck && req.Form.TryGetValue("master_version", out master) && master != MasterVersion.ToString())
			return Reply.Error((int)API_Access.AccessErrorCode.MasterVersion);
		return null;
	}

	static int CompareVersion(string a, string b)
	{
		int[] x = a.Split('.').Select(s => int.TryParse(s, out int n) ? n : 0).ToArray();
		int[] y = b.Split('.').Select(s => int.TryParse(s, out int n) ? n : 0).ToArray();
		for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
		{
			int d = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
			if (d != 0) return d;
		}
		return 0;
	}

	// ---------------------------------------------------------------- the reply text and its hash

	/// <summary>The game's key n as the client reads it (the bytes as shipped, through a UTF-8 string).</summary>
	public static string KeyString(int n) { return new UTF8Encoding().GetString(Utility.getByte(n)); }

	string Write(Reply reply, Player player)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["returnCode"] = reply.ReturnCode;
		foreach (KeyValuePair<string, object> kv in reply.Fields) fields[kv.Key] = kv.Value;
		if (reply.ReturnCode != (int)API_Access.AccessErrorCode.None)
			return JsonSerializer.Serialize(fields, json);

		string hashKey, salt;
		if (reply.Handshake)
		{
			player.Salt = RandomToken(16);
			player.HashKey = "hk" + RandomToken(12);
			fields["session"] = AESCrypt.EncryptString(player.Salt + "," + player.HashKey, KeyString(3));
			fields["photon"] = RandomToken(8);
			hashKey = "HashXCode";
			salt = string.Empty;
		}
		else
		{
			hashKey = player != null && player.HashKey != null ? player.HashKey : "HashXCode";
			salt = player != null && player.Salt != null ? player.Salt : string.Empty;
		}
		string text = JsonSerializer.Serialize(fields, json);
		string hash = Hash(text + salt);
		if (BadHash) hash = Hash(text + salt + "x");
		return text.Substring(0, text.Length - 1) + ",\"" + hashKey + "\":\"" + hash + "\"}";
	}

	/// <summary>The keyed hash API_Access compares: HMAC-SHA256 keyed with the game's key 0, in Base64.</summary>
	public static string Hash(string text)
	{
		UTF8Encoding ue = new UTF8Encoding();
		using (HMACSHA256 h = new HMACSHA256(ue.GetBytes(KeyString(0))))
			return Convert.ToBase64String(h.ComputeHash(ue.GetBytes(text)));
	}

	static string RandomToken(int n)
	{
		const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
		byte[] b = RandomNumberGenerator.GetBytes(n);
		return new string(b.Select(x => chars[x % chars.Length]).ToArray());
	}

	// ---------------------------------------------------------------- data files

	/// <summary>A data file of data/ (a JSON document), read fresh on each call.</summary>
	public static JsonNode DataFile(string name)
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "GameServerData");
		return JsonNode.Parse(File.ReadAllText(Path.Combine(dir, name)));
	}

	/// <summary>The zip archive of data/bundles/name/, null when there is none.</summary>
	public static byte[] Bundle(string name)
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "GameServerData", "bundles", name);
		if (!Directory.Exists(dir)) return null;
		using (MemoryStream ms = new MemoryStream())
		{
			using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(ms, System.IO.Compression.ZipArchiveMode.Create, true))
				foreach (string f in Directory.GetFiles(dir))
					using (Stream e = zip.CreateEntry(Path.GetFileName(f)).Open()) { byte[] b = File.ReadAllBytes(f); e.Write(b, 0, b.Length); }
			return ms.ToArray();
		}
	}

	public Player NewPlayer(string uuid)
	{
		Player p = new Player { Uuid = uuid, NativeUserId = nextUserId++, Session = RandomToken(24) };
		p.Data = DataFile(NewPlayerFile).AsObject();
		p.Data["core"]["uid"] = p.NativeUserId;
		if (NewRank > 0) p.Data["core"]["rank"] = NewRank;
		if (NewGil > 0) p.Data["point"]["gil"] = NewGil;
		foreach (JsonNode u in p.Data["unit"].AsArray()) u["uid"] = p.NativeUserId;
		foreach (JsonNode i in p.Data["item"].AsArray()) i["uid"] = p.NativeUserId;
		Players[uuid] = p;
		return p;
	}
}
