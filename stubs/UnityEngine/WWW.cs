// Stand-in for the Unity engine (UnityEngine.WWW): real HTTP through HttpClient; a coroutine yielding it waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		string err;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch(new HttpRequestMessage(HttpMethod.Get, url));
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
				if (req.RequestUri.IsFile) { using (File.OpenRead(req.RequestUri.LocalPath)) { } return; }
				using (var resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? err : null; } }
		public AssetBundle assetBundle { get { if (bundle == null && isDone && err == null) bundle = new AssetBundle { name = url }; return bundle; } }
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}
}
