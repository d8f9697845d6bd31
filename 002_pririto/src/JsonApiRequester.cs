using System;
using System.Collections.Generic;
using pririto.net;
using UnityEngine;

/// <summary>
/// App.ApiRequester: posts JSON to the game server (base url + path), one request at a time in
/// the order asked. Each request runs under a NetworkThreadingHandler object, which calls the
/// callback from the frame loop and then Dequeue to start the next one.
/// </summary>
public class JsonApiRequester
{
	private string url;
	private bool log;
	private List<JsonRequest> queue = new List<JsonRequest>();
	private bool running;
	private bool lastFailed;

	public JsonApiRequester(string url, bool log)
	{
		this.url = url == null ? string.Empty : url.TrimEnd('/');
		this.log = log;
	}

	/// <summary>
	/// False while the device has no network or the last request could not reach the server (a
	/// later answer makes it true again).
	/// </summary>
	public bool Reachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable && !lastFailed;
	}

	/// <summary>
	/// Queues a POST of data as a JSON object to path. callback gets the path and the answer's JSON
	/// object, or null when it failed. timeout is in seconds. A destroyOnLoad request is dropped if
	/// the scene changes before it ends; a priority one goes ahead of the requests still waiting.
	/// </summary>
	public void DoPost(string path, Dictionary<string, object> data, Action<string, Dictionary<string, object>> callback, int timeout = 10, bool destroyOnLoad = false, bool priority = false)
	{
		string body = MiniJSON.Json.Serialize(data == null ? new Dictionary<string, object>() : data);
		JsonRequest request = null;
		request = new JsonRequest(url + path, path, body, (string method, Dictionary<string, object> answer) =>
		{
			OnAnswer(request, answer);
			if (callback != null)
			{
				callback(method, answer);
			}
		}, timeout, destroyOnLoad);
		if (log)
		{
			Debug.Log("Server POST " + path + " " + body);
		}
		if (priority)
		{
			queue.Insert(running ? Math.Min(1, queue.Count) : 0, request);
		}
		else
		{
			queue.Add(request);
		}
		StartNext();
	}

	private void OnAnswer(JsonRequest request, Dictionary<string, object> answer)
	{
		// Only a failure to reach the server (no HTTP status) counts as unreachable.
		lastFailed = request.error != null && request.statusCode == 0;
		if (log)
		{
			Debug.Log("Server answer " + request.path + " " + (request.error != null ? "failed: " + request.error : request.responseText));
		}
	}

	/// <summary>
	/// Called by the running NetworkThreadingHandler once its request is over (answered or dropped):
	/// removes it and starts the next.
	/// </summary>
	public void Dequeue()
	{
		if (running && queue.Count > 0)
		{
			queue.RemoveAt(0);
		}
		running = false;
		StartNext();
	}

	private void StartNext()
	{
		if (running || queue.Count == 0)
		{
			return;
		}
		running = true;
		GameObject handlerObject = new GameObject("NetworkThreadingHandler");
		handlerObject.AddComponent<NetworkThreadingHandler>().Request = queue[0];
	}
}
