// Stand-in for the game's server: an HTTP listener on 127.0.0.1 that answers the game's JSON requests.
// It keeps the accounts the game flushes and gives them back; server-side data (awards, data updates,
// answers for other paths such as the clubs') comes from a JSON file the run names, empty by default.
// It also stands in for the content server: a bundle request (<name>.unity3d) gets an empty bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly JsonObject serverData;
	readonly Dictionary<string, JsonObject> accounts = new Dictionary<string, JsonObject>();
	readonly HashSet<string> cashedOut = new HashSet<string>();
	readonly object gate = new object();

	readonly List<string> requests = new List<string>();

	/// <summary>Every request body, as "path body", in the order received.</summary>
	public List<string> Requests { get { lock (gate) return new List<string>(requests); } }
	public string Url { get; private set; }

	GameServer(int port, string dataFile)
	{
		serverData = dataFile == null ? new JsonObject() : (JsonObject)JsonNode.Parse(File.ReadAllText(dataFile));
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Starts the server on a free port of this machine.</summary>
	public static GameServer Start(string dataFile)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return new GameServer(port, dataFile);
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Handle(context); }
			catch (Exception e)
			{
				// A malformed request or a client gone before the answer: that request fails, the server goes on.
				Console.WriteLine("GameServer: " + e.Message);
				try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
			}
		}
	}

	void Handle(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		string path = context.Request.Url.AbsolutePath;
		JsonObject answer;
		lock (gate)
		{
			requests.Add(path + " " + body);
			answer = Answer(path, body.Length == 0 ? new JsonObject() : JsonNode.Parse(body) as JsonObject);
		}
		if (path.EndsWith(".unity3d"))
		{
			// An empty bundle: the art it would carry is content, not shipped.
			context.Response.ContentType = "application/octet-stream";
			context.Response.Close();
			return;
		}
		context.Response.StatusCode = answer == null ? 404 : 200;
		byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "{\"error\":\"no data for " + path + "\"}" : answer.ToJsonString());
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	JsonObject Answer(string path, JsonObject request)
	{
		switch (path)
		{
		case "/data/flush":
			return PlayerAnswer(Account(request));
		case "/data/import":
			JsonObject found = accounts.Values.FirstOrDefault(a => (string)a["support"] == (string)request["import_support"] && (string)a["link_code"] == (string)request["import_link_code"]);
			if (found == null) return null;
			return PlayerAnswer(found);
		case "/awards/cashout":
			cashedOut.Add(Account(request)["id"] + "/" + (string)request["award_id"]);
			return new JsonObject { ["ok"] = true };
		default:
			JsonNode data = serverData[path];
			return data == null ? null : (JsonObject)data.DeepClone();
		}
	}

	/// <summary>
	/// The account of the player the request names, made on its first request: the server gives it
	/// an id, a support id and a link code. The player data the request carries is kept in it.
	/// </summary>
	JsonObject Account(JsonObject request)
	{
		string uuid = (string)request["uuid"] ?? "";
		JsonObject account;
		if (!accounts.TryGetValue(uuid, out account))
		{
			int n = accounts.Count + 1;
			account = new JsonObject { ["id"] = n.ToString(), ["support"] = (n / 10000 % 100).ToString("00") + "-" + (n / 100 % 100).ToString("00") + "-" + (n % 100).ToString("00"), ["link_code"] = (100000 + n * 7919 % 900000).ToString() };
			accounts[uuid] = account;
		}
		JsonObject user = request["user"] as JsonObject;
		if (user != null)
			foreach (KeyValuePair<string, JsonNode> field in user)
				if (field.Key != "id" && field.Key != "support" && field.Key != "link_code")
					account[field.Key] = field.Value == null ? null : field.Value.DeepClone();
		return account;
	}

	JsonObject PlayerAnswer(JsonObject account)
	{
		JsonObject answer = new JsonObject { ["users"] = account.DeepClone() };
		JsonArray awards = new JsonArray();
		foreach (JsonNode award in (serverData["awards"] as JsonArray) ?? new JsonArray())
			if (!cashedOut.Contains(account["id"] + "/" + (string)award["id"]))
				awards.Add(award.DeepClone());
		answer["awards"] = awards;
		JsonObject data = serverData["data"] as JsonObject;
		if (data != null)
			foreach (KeyValuePair<string, JsonNode> entry in data)
				answer[entry.Key] = entry.Value.DeepClone();
		return answer;
	}

	public void Dispose()
	{
		listener.Close();
	}
}
