using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace pririto.net
{
	/// <summary>
	/// One JSON POST. execute starts it on a worker thread; completed turns true when the answer (or
	/// a failure) is in; fireCallback then hands the parsed answer to the callback on the calling
	/// (main) thread. A request flagged destroy is dropped when the scene changes.
	/// </summary>
	public class JsonRequest
	{
		private static readonly HttpClient client = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

		public readonly string url;
		public readonly string path;
		public readonly string body;
		public readonly bool destroy;
		public string responseText;
		public int statusCode;
		public string error;

		private volatile bool done;
		private int timeout;
		private Action<string, Dictionary<string, object>> callback;
		private CancellationTokenSource cancel;

		public JsonRequest(string url, string path, string body, Action<string, Dictionary<string, object>> callback, int timeout, bool destroy)
		{
			this.url = url;
			this.path = path;
			this.body = body;
			this.callback = callback;
			this.timeout = timeout;
			this.destroy = destroy;
		}

		public bool completed
		{
			get { return done; }
		}

		/// <summary>
		/// The answer parsed as a JSON object, or null when the request failed, was refused (status
		/// other than 2xx) or did not carry a JSON object.
		/// </summary>
		public Dictionary<string, object> Response
		{
			get
			{
				if (error != null || responseText == null)
				{
					return null;
				}
				return MiniJSON.Json.Deserialize(responseText) as Dictionary<string, object>;
			}
		}

		public void execute()
		{
			cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
			CancellationToken token = cancel.Token;
			Task.Run(async () =>
			{
				try
				{
					using (StringContent content = new StringContent(body, Encoding.UTF8, "application/json"))
					using (HttpResponseMessage answer = await client.PostAsync(url, content, token))
					{
						statusCode = (int)answer.StatusCode;
						responseText = await answer.Content.ReadAsStringAsync();
						if (!answer.IsSuccessStatusCode)
						{
							error = "HTTP " + statusCode;
						}
					}
				}
				catch (OperationCanceledException)
				{
					error = "timeout";
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
			});
		}

		public void fireCallback()
		{
			Action<string, Dictionary<string, object>> call = callback;
			callback = null;
			if (call != null)
			{
				call(path, Response);
			}
		}

		/// <summary>
		/// Abandons the request: a running POST is cancelled and the callback is never called.
		/// </summary>
		public void Cleanup()
		{
			callback = null;
			if (cancel != null)
			{
				cancel.Cancel();
			}
		}
	}
}
