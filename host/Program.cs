// The start: does the host's part of starting the game, as Unity does when it loads the first scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class HostSetup
{
	/// <summary>
	/// Starts the game server stand-in on this machine and points the game's server URL setting and
	/// content server setting (the bundles' CDN) at it.
	/// </summary>
	public static GameServer StartServer(string dataFile)
	{
		GameServer server = GameServer.Start(dataFile);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		Environment.SetEnvironmentVariable("GAME_CONTENT_URL", server.Url);
		return server;
	}

	/// <summary>
	/// The first scene's AppMainObject: BingoApp with the objects its serialized fields hold, set
	/// before the object wakes, as the scene loader does.
	/// </summary>
	public static BingoApp CreateAppMainObject()
	{
		GameObject main = new GameObject(BingoApp.GAME_OBJECT_NAME);
		main.SetActive(false);
		BingoApp app = main.AddComponent<BingoApp>();
		SavedGameProxy savedGame = main.AddComponent<SavedGameProxy>();
		Serialize(savedGame, "currentSavedGame", ScriptableObject.CreateInstance<BingoSavedGame>());
		Serialize(app, "playerData", ScriptableObject.CreateInstance<Player>());
		Serialize(app, "appConfig", ScriptableObject.CreateInstance<ApplicationConfig>());
		Serialize(app, "adjustConfig", ScriptableObject.CreateInstance<AdjustConfig>());
		Serialize(app, "storeConfig", ScriptableObject.CreateInstance<StoreConfig>());
		Serialize(app, "savedGame", savedGame);
		app.nguiPool = new GameObject("NGUIPool").AddComponent<PathologicalGames.SpawnPool>();
		main.SetActive(true);
		return app;
	}

	/// <summary>
	/// The first scene's LocationsManager, holding the room definitions shipped under Resources/rooms,
	/// and beside it the LocationAssetManager with its reference atlas (blank art).
	/// </summary>
	public static LocationsManager CreateLocationsManager()
	{
		GameObject holder = new GameObject("LocationsManager");
		holder.SetActive(false);
		LocationsManager manager = holder.AddComponent<LocationsManager>();
		Serialize(manager, "locations", new List<LocationDefinition>(Resources.LoadAll<LocationDefinition>("rooms")));
		Serialize(holder.AddComponent<LocationAssetManager>(), "referenceAtlas", Resources.Load<UIAtlas>("LocationReferenceAtlas"));
		holder.SetActive(true);
		return manager;
	}

	/// <summary>Sets a serialized field, as the scene loader does.</summary>
	public static void Serialize(object target, string field, object value)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (info != null) { info.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}

public static class Program
{
	/// <summary>
	/// dotnet run --project host [frames] [server data file]
	/// </summary>
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		using (GameServer server = HostSetup.StartServer(args.Length > 1 ? args[1] : null))
		{
			Debug.Log("Game server stand-in at " + server.Url);
			HostSetup.CreateLocationsManager();
			HostSetup.CreateAppMainObject();
			// Simulated frames; the short pause lets the game's network threads answer in between.
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			{
				Engine.Run(1);
				System.Threading.Thread.Sleep(1);
			}
		}
		return 0;
	}
}
