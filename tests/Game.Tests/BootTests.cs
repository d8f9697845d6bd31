using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game booted once for the whole run, through the host's own setup (App keeps its modules in
/// statics, as in Unity, so a process boots it once).
/// </summary>
public class BootedGame : IDisposable
{
	public readonly GameServer Server;
	public readonly BingoApp App;

	public BootedGame()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		Engine.Reset();
		// Server-side data (awards, clubs) the tests' server holds.
		Server = HostSetup.StartServer(Path.Combine(AppContext.BaseDirectory, "server-data.json"));
		HostSetup.CreateLocationsManager();
		App = HostSetup.CreateAppMainObject();
		RunUntil(() => ServerHandler.Instance != null && global::App.Player.id != " ", 600);
	}

	/// <summary>Runs frames until the condition holds (the game's network threads answer in between).</summary>
	public static bool RunUntil(Func<bool> condition, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition()) return true;
			Engine.Step();
			Thread.Sleep(1);
		}
		return condition();
	}

	public void Dispose() { Server.Dispose(); }
}

/// <summary>Counts the notifications it receives, by name.</summary>
public class NoteCounter : MonoBehaviour
{
	public readonly List<string> Received = new List<string>();
	public Notification Last;
	public bool Throw;

	void OnServerImportResponded(Notification n) { Received.Add(n.name); }
	void OnServerImportFailed(Notification n) { Received.Add(n.name); }
	void OnServerResponded() { Received.Add("OnServerResponded"); }
	void OnServerFailed() { Received.Add("OnServerFailed"); }
	void OnVideoFinished() { Received.Add("OnVideoFinished"); }
	void OnPurchaseIntent() { Received.Add("OnPurchaseIntent"); }
	void NoArgs() { Received.Add("NoArgs"); if (Throw) throw new InvalidOperationException("observer fault"); }
	void Both() { Received.Add("Both()"); }
	void Both(Notification n) { Received.Add("Both(n)"); Last = n; }

	public static NoteCounter Observe(params string[] names)
	{
		NoteCounter counter = new GameObject("note-counter").AddComponent<NoteCounter>();
		foreach (string name in names) NotificationCenter.DefaultCenter.AddObserver(counter, name);
		return counter;
	}

	public static void Forget(NoteCounter counter, params string[] names)
	{
		foreach (string name in names) NotificationCenter.DefaultCenter.RemoveObserver(counter, name);
		UnityEngine.Object.DestroyImmediate(counter.gameObject);
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<BootedGame> { }

[Collection("game")]
public class BootTests
{
	readonly BootedGame game;
	public BootTests(BootedGame game) { this.game = game; }

	[Fact]
	public void BootBuildsTheComponentsLoadsTheDataAndTalksToTheServer()
	{
		// All ten components, built with the game name and the native callbacks object.
		foreach (Type component in game.App.GameComponents)
			Assert.NotNull(App.GetComponent(component));
		// Knobs and specials from the shipped data files.
		Assert.Equal(6, App.Storage.getKnobs().getMaximumCoupons());
		Assert.True(App.Storage.getKnobs().isPlayerCardEnabled());
		// The flush reached the server, whose answer gave the player an account and ran the
		// components' initial server update.
		Assert.Contains(game.Server.Requests, r => r.StartsWith("/data/flush "));
		Assert.Equal("1", App.Player.id);
		Assert.Equal("00-00-01", App.Player.support);
		Assert.True(AppProbe.InitialServerCallDone);
		// App.Start's timer went to the device.
		Assert.Contains(Engine.DeviceCalls, c => c.Contains("sendTimeToGA"));
	}

	class AppProbe : App
	{
		public static bool InitialServerCallDone { get { return initialServerCallDone; } }
	}
}
