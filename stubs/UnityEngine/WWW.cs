// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through HttpClient; a coroutine yielding it waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); } }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] body = new byte[0];
		string err;
		Dictionary<string, string> headersIn = new Dictionary<string, string>();
		AssetBundle bundle;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) req.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (var h in headers)
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
					{ req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
			if (req.Content != null && req.Content.Headers.ContentType == null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			task = Fetch(req);
			lock (pending) pending.Add(task);
		}

		// Simulated time: a request sent in one frame has its answer by the next, so runs repeat exactly.
		static readonly List<Task> pending = new List<Task>();
		internal static void WaitForPending()
		{
			Task[] waiting;
			lock (pending) { waiting = pending.ToArray(); pending.Clear(); }
			if (waiting.Length > 0) Task.WaitAll(waiting, TimeSpan.FromSeconds(30));
		}

		async Task Fetch(HttpRequestMessage req)
		{
			try
			{
				if (req.RequestUri.IsFile) { body = File.ReadAllBytes(req.RequestUri.LocalPath); return; }
				using (var resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (var kv in resp.Headers.Concat(resp.Content.Headers)) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					headersIn = h;
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? headersIn : new Dictionary<string, string>(); } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public AssetBundle assetBundle { get { if (bundle == null && isDone && err == null) bundle = new AssetBundle { name = url }; return bundle; } }
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}
}
