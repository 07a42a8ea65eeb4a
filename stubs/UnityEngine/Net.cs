// Stand-in for the Unity engine: yield instructions, and WWW / WWWForm doing real HTTP. The setting GAME_SERVER
// (default http://127.0.0.1:8080) is the origin every request goes to, with the request's own path and query.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done;
		public bool allowSceneActivation = true;
		public int priority;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		internal void Complete() { done = true; }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (var f in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task<HttpResponseMessage> task;
		readonly Stopwatch clock = Stopwatch.StartNew();
		bool finished, settled;
		byte[] body;
		string failure;
		int cacheVersion = -1;
		AssetBundle bundle;

		public string url { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		/// <summary>The origin that stands for every server the game names.</summary>
		public static string ServerOrigin
		{
			get { string s = Environment.GetEnvironmentVariable("GAME_SERVER"); return string.IsNullOrEmpty(s) ? "http://127.0.0.1:8080" : s.TrimEnd('/'); }
		}

		/// <summary>How long a frame waits for a request to finish (the setting WWW_WAIT_MS, default 5000 ms a request).</summary>
		static long WaitBudget
		{
			get { return long.TryParse(Environment.GetEnvironmentVariable("WWW_WAIT_MS"), out long ms) ? ms : 5000; }
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				string path = uri != null && uri.IsFile ? uri.LocalPath : url;
				if (File.Exists(path)) body = File.ReadAllBytes(path); else failure = "Couldn't open file " + path;
				finished = true;
				return;
			}
			// Whatever host the URL names, the request goes to ServerOrigin, and only the path and
			// query are kept. Unity sends the request to the host in the URL.
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, ServerOrigin + uri.PathAndQuery);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				string type = "application/x-www-form-urlencoded";
				if (headers != null && headers.TryGetValue("Content-Type", out string t)) type = t;
				req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
			}
			task = client.SendAsync(req);
			lock (pending) pending.Add(this);
		}

		internal static void WaitForPending()
		{
			WWW[] list;
			lock (pending) list = pending.ToArray();
			foreach (WWW w in list)
			{
				long left = WaitBudget - w.clock.ElapsedMilliseconds;
				if (left > 0) try { w.task.Wait(TimeSpan.FromMilliseconds(left)); } catch (AggregateException) { }
				if (w.task.IsCompleted || left <= 0) { w.settled = true; lock (pending) pending.Remove(w); }
			}
		}

		// A reply is seen from the frame after the one that waited for it, however soon it came: the frames a
		// request takes do not hang on how fast the machine is.
		void Finish()
		{
			if (finished || task == null || !settled || !task.IsCompleted) return;
			finished = true;
			if (task.IsFaulted || task.IsCanceled) { failure = task.Exception?.GetBaseException().Message ?? "Request cancelled"; return; }
			HttpResponseMessage res = task.Result;
			body = res.Content.ReadAsByteArrayAsync().Result;
			foreach (var h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
			foreach (var h in res.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
			if (!res.IsSuccessStatusCode) failure = (int)res.StatusCode + " " + res.ReasonPhrase;
			else if (cacheVersion >= 0) Caching.Store(url, cacheVersion);
		}

		public bool isDone { get { Finish(); return finished; } }
		/// <summary>
		/// This stub only reports 0 until the request is done and 1 after it. In Unity the value
		/// rises while the download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { Finish(); return finished ? failure : null; } }
		public byte[] bytes { get { Finish(); return body ?? new byte[0]; } }
		public string text { get { Finish(); return body == null ? string.Empty : Encoding.UTF8.GetString(body); } }
		public int bytesDownloaded { get { return bytes.Length; } }
		/// <summary>No images are decoded: a blank texture.</summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || failure != null) return null;
				return bundle ?? (bundle = new AssetBundle(body) { name = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url) });
			}
		}

		/// <summary>Downloads the bundle (from the server stand-in) unless this version is cached; its assets are placeholders.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW(url);
			w.cacheVersion = version;
			return w;
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
		/// <summary>
		/// This is an empty body in this stub. In Unity, Dispose aborts a request that is still
		/// running and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
