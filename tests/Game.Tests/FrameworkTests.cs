// Covers the studio framework: server failure and the request queue, storage loading and server updates, tracker delivery, ads without an ad.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using pririto.storage;
using UnityEngine;
using Xunit;

/// <summary>A tracker that keeps the names (and single property) of what reaches it.</summary>
public class FrameworkRecordingTracker : Tracker
{
	/// <summary>
	/// Each override appends one entry and flush appends "flush", so a test can read both what
	/// arrived and in what order it arrived relative to a flush.
	/// </summary>
	public readonly List<string> Events = new List<string>();

	public override void trackEvent(string eventName, Dictionary<string, object> data) { Events.Add(eventName); }
	/// <summary>
	/// The single-property form is recorded as "name property=value". For example, track("Early",
	/// "Amount", 4) is recorded as "Early Amount=4".
	/// </summary>
	public override void trackEvent(string eventName, string propertyName, string propertyValue) { Events.Add(eventName + " " + propertyName + "=" + propertyValue); }
	public override void flush() { Events.Add("flush"); }
}

/// <summary>
/// Every test in the "game" collection shares the BootedGame fixture, and xUnit runs tests in one
/// collection one after another. That ordering matters because these tests change static game state
/// and PlayerPrefs and then put them back.
/// </summary>
[Collection("game")]
public class FrameworkTests
{
	readonly BootedGame game;

	public FrameworkTests(BootedGame game) { this.game = game; }

	/// <summary>
	/// The runner is taken to be idle when no NetworkThreadingHandler object exists in the scene.
	/// WithRequester and the queue test rely on this.
	/// </summary>
	static bool NoRequestRunning() { return UnityEngine.Object.FindObjectsOfType<NetworkThreadingHandler>().Length == 0; }

	/// <summary>
	/// Binding to port 0 lets the OS choose a free loopback port. The listener is stopped at once,
	/// so the port is closed until a test starts its own HttpListener on it.
	/// </summary>
	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// The game's runner (NetworkThreadingHandler) dequeues App.ApiRequester, so a test requester is
	/// installed there while the game's own is idle, and the game's is put back afterwards.
	/// </summary>
	static void WithRequester(JsonApiRequester requester, Action body)
	{
		// The requester is swapped through App's private static networkManager field, which the
		// runner reads.
		FieldInfo field = typeof(App).GetField("networkManager", BindingFlags.NonPublic | BindingFlags.Static);
		// Waits for the game's own requests to finish before the swap. Otherwise a request already
		// running would end on the test's requester.
		Assert.True(BootedGame.RunUntil(NoRequestRunning, 600));
		object original = field.GetValue(null);
		field.SetValue(null, requester);
		try
		{
			body();
		}
		finally
		{
			// Waits again, without asserting, so the test's requests drain before the game's
			// requester returns. This happens even when the body threw.
			BootedGame.RunUntil(NoRequestRunning, 600);
			field.SetValue(null, original);
		}
	}

	/// <summary>A plain HTTP server on the port: "/refused" answers 500, anything else {} (paths are recorded in order).</summary>
	static HttpListener Listen(int port, List<string> paths)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// The loop awaits one context at a time, so requests are served one by one in arrival
		// order.
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContextAsync throws once the listener is stopped or disposed, and the catch
				// turns that into the end of the loop.
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				string path = context.Request.Url.AbsolutePath;
				// The lock is needed because the test thread reads the list (under lock(served))
				// while this task writes to it.
				lock (paths) paths.Add(path);
				context.Response.StatusCode = path == "/refused" ? 500 : 200;
				// Both status codes carry the "{}" body. A 500 therefore still sends a full reply,
				// which is what makes the refused request count as reached.
				byte[] bytes = Encoding.UTF8.GetBytes("{}");
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	[Fact]
	public void AnUnreachableServerFailsTheFlushUntilALaterAnswerAndARefusalIsNotUnreachable()
	{
		// Nothing listens on this port yet, so the first flush cannot connect.
		int port = FreePort();
		JsonApiRequester requester = new JsonApiRequester("http://127.0.0.1:" + port + "/", false);
		NoteCounter counter = NoteCounter.Observe("OnServerFailed", "OnServerResponded");
		List<string> paths = new List<string>();
		try
		{
			WithRequester(requester, () =>
			{
				// Before any attempt has been made, the requester reports itself reachable.
				Assert.True(requester.Reachable());
				ServerHandler.Instance.RequestDataFlush(true);
				// The flush goes through the test requester, fails to connect, and posts
				// OnServerFailed and never OnServerResponded.
				Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerFailed"), 600));
				Assert.DoesNotContain("OnServerResponded", counter.Received);
				// After a connection failure, Reachable turns false until a later answer arrives.
				Assert.False(requester.Reachable());

				using (HttpListener listener = Listen(port, paths))
				{
					// A refusal (HTTP 500) fails the request but the server was reached.
					Dictionary<string, object> refused = new Dictionary<string, object> { { "x", 1 } };
					// refused is seeded non-null so the wait can see the callback run. A 500 hands
					// the callback a null answer.
					requester.DoPost("/refused", null, (p, answer) => refused = answer);
					Assert.True(BootedGame.RunUntil(() => refused == null, 600));
					// The 500 was still a reply from the server, so Reachable is true again.
					Assert.True(requester.Reachable());

					// No network on the device: unreachable whatever the last answer.
					Engine.InternetReachability = NetworkReachability.NotReachable;
					try { Assert.False(requester.Reachable()); }
					finally { Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

					// Stopping ends the listener's loop before the using block disposes it.
					listener.Stop();
				}
			});
		}
		finally
		{
			NoteCounter.Forget(counter, "OnServerFailed", "OnServerResponded");
		}
	}

	[Fact]
	public void RequestsRunOneAtATimeInOrderAndAPriorityOneGoesAheadOfTheWaitingOnes()
	{
		int port = FreePort();
		// The base URL has no trailing slash because every path here starts with "/".
		JsonApiRequester requester = new JsonApiRequester("http://127.0.0.1:" + port, false);
		List<string> served = new List<string>();
		List<string> answered = new List<string>();
		using (HttpListener listener = Listen(port, served))
		{
			WithRequester(requester, () =>
			{
				// The three plain requests are queued in order.
				foreach (string path in new[] { "/q/a", "/q/b", "/q/c" })
					requester.DoPost(path, null, (p, answer) => answered.Add(p + (answer == null ? " failed" : "")));
				// Only the first is running: one request at a time.
				Assert.Single(UnityEngine.Object.FindObjectsOfType<NetworkThreadingHandler>());
				// This request is queued while /q/a is still running. The final true is the flag
				// this test relies on to place it ahead of the waiting /q/b and /q/c.
				requester.DoPost("/q/p", null, (p, answer) => answered.Add(p + (answer == null ? " failed" : "")), 10, false, true);

				// The wait finishes once all four callbacks have run, whether each one succeeded
				// or failed.
				Assert.True(BootedGame.RunUntil(() => answered.Count == 4, 900));
			});
			listener.Stop();
		}
		// /q/a was already running, so the priority request cannot overtake it. /q/p then runs
		// before /q/b and /q/c.
		string[] expected = { "/q/a", "/q/p", "/q/b", "/q/c" };
		Assert.Equal(expected, answered.ToArray());
		// The server saw the same order. Filtering on "/q/" leaves out any other request the game
		// sent meanwhile.
		lock (served) Assert.Equal(expected, served.Where(p => p.StartsWith("/q/")).ToArray());
		Assert.True(requester.Reachable());
	}

	[Fact]
	public void StorageLoadsEachDataFileIntoItsModelAndKeepsServerUpdatesOverTheShippedFile()
	{
		// The test managers get only the knobs default, plus the booted game's own DataPaths.
		Dictionary<string, Type> defaults = new Dictionary<string, Type> { { App.KNOBS, typeof(KnobsModel) } };
		Dictionary<string, Type> dataPaths = game.App.DataPaths;
		// The leaderboard PlayerPrefs value is kept so the finally can put it back after the knobs
		// update below.
		string leaderboard = PlayerPrefs.HasKey("leaderboard") ? PlayerPrefs.GetString("leaderboard") : null;
		DataStoring storer = new DataStoring();
		try
		{
			// The booted game: each DataPaths key in its own model, read from Resources/data.
			Assert.IsType<KnobsModel>(App.Storage.getData(App.KNOBS));
			Assert.IsType<SpecialsModel>(App.Storage.getData(BingoApp.SPECIALS));

			// A second manager over the same resources path loads the shipped files independently
			// of App.Storage.
			StorageManager storage = new StorageManager(App.Config.ResourcesDataPath);
			storage.initialize(defaults, dataPaths);
			// The answer's "versions" map gives specials version 5. The knobs part carries a
			// leaderboard setting and a coupon maximum of 99.
			Dictionary<string, object> answer = (Dictionary<string, object>)MiniJSON.Json.Deserialize(
				"{\"versions\": {\"specials\": 5}, \"specials\": {\"hh_test\": {\"bonus\": 20}}," +
				" \"knobs\": {\"leaderboard\": {\"enabled\": true}, \"coupon\": {\"max\": 99}}}");
			storage.updateFromServer(answer);

			SpecialsModel specials = (SpecialsModel)storage.getData(BingoApp.SPECIALS);
			Assert.Equal("5", specials.getVersion());
			Assert.Equal(20, specials.getData().getJsonDictionary("specials").getJsonDictionary("hh_test").getInt("bonus", 0));
			// Knobs: only the server-overridable ones are taken.
			Assert.True(storage.getKnobs().getLeaderboardConfiguration().getBool("enabled"));
			// The coupon maximum stays 6 even though the answer said 99, while the leaderboard
			// setting was taken.
			Assert.Equal(6, storage.getKnobs().getMaximumCoupons());

			// A later start loads the saved copy, newer than the shipped file.
			StorageManager restarted = new StorageManager(App.Config.ResourcesDataPath);
			restarted.initialize(defaults, dataPaths);
			DefaultModel reloaded = (DefaultModel)restarted.getData(BingoApp.SPECIALS);
			Assert.Equal("5", reloaded.getVersion());
			Assert.Equal(20, reloaded.getData().getJsonDictionary("specials").getJsonDictionary("hh_test").getInt("bonus", 0));

			// A saved copy older than the shipped file is ignored.
			Assert.Equal(1, storer.SaveData(new Dictionary<string, object> { { "version", 0 }, { "specials", new Dictionary<string, object> { { "old", 1 } } } }, BingoApp.SPECIALS));
			StorageManager older = new StorageManager(App.Config.ResourcesDataPath);
			older.initialize(defaults, dataPaths);
			DefaultModel shipped = (DefaultModel)older.getData(BingoApp.SPECIALS);
			Assert.Equal("1", shipped.getVersion());
			// The shipped specials dictionary is empty, so none of the old copy's data was loaded.
			Assert.Equal(0, shipped.getData().getDictionary("specials").Count);
		}
		finally
		{
			// Put the game's own data back on disk and in PlayerPrefs.
			App.Storage.saveAllData();
			if (leaderboard == null) PlayerPrefs.DeleteKey("leaderboard");
			else PlayerPrefs.SetString("leaderboard", leaderboard);
		}
	}

	[Fact]
	public void TrackedEventsReachEachGameTrackerThatAcceptsThemWithItsProperty()
	{
		TrackingComponent tracking = null;
		// The condition assigns tracking as it polls. The loop stops once the component and its
		// Amplitude tracker both exist.
		Assert.True(BootedGame.RunUntil(() => (tracking = App.GetComponent(typeof(TrackingComponent)) as TrackingComponent) != null && tracking.Amplitude != null, 300));
		// The currency tracker is reached through the component's private currencyTracker field.
		CurrencyTracker currency = (CurrencyTracker)typeof(TrackingComponent).GetField("currencyTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tracking);
		// Baselines are taken because the shared game may already have tracked these events.
		decimal periodic = currency.Total(Events.PERIODIC_CREDITS);
		int amplitudeCount = tracking.Amplitude.Received.Count;

		// As CollectDailyBonus reports it: the currency tracker takes it with its "Amount", Amplitude does not.
		App.Tracker.track(Events.PERIODIC_CREDITS, "Amount", 250);
		// The total rises by exactly the 250 sent as "Amount", and Amplitude's count stays where
		// it was.
		Assert.Equal(periodic + 250, currency.Total(Events.PERIODIC_CREDITS));
		Assert.Equal(amplitudeCount, tracking.Amplitude.Received.Count);

		// An Amplitude event: Amplitude gets it, the currency tracker does not.
		App.Tracker.track(Events.OUT_OF_CREDITS, new Dictionary<string, object> { { "Amount", 3 } });
		Assert.Equal(amplitudeCount + 1, tracking.Amplitude.Received.Count);
		// OUT_OF_CREDITS sent with a dictionary adds nothing to the currency tracker's total for
		// that event.
		Assert.Equal(0m, currency.Total(Events.OUT_OF_CREDITS));
	}

	[Fact]
	public void EventsBeforeAnyTrackerWaitForFlushOrAreDroppedAndTrackOnceSendsOncePerInstall()
	{
		// A GUID makes the name unique, so a once-per-install record left by an earlier run cannot
		// hide it.
		string once = "Framework Test Once " + Guid.NewGuid().ToString("N");

		TrackerManager manager = new TrackerManager();
		// No tracker is added yet, so both events are held by the manager.
		manager.track("Early", "Amount", 4);
		manager.trackOnce(once);
		FrameworkRecordingTracker all = new FrameworkRecordingTracker();
		FrameworkRecordingTracker filtered = new FrameworkRecordingTracker();
		// The filtered tracker accepts only "Early" with its "Amount" property.
		filtered.AddEvent("Early", "Amount");
		manager.addTracker(all);
		manager.addTracker(filtered);
		// Adding trackers alone delivers nothing. The held events wait for flush.
		Assert.Empty(all.Events);

		manager.flush();
		Assert.Equal(new[] { "Early", once, "flush" }, all.Events.ToArray());
		// The filtered tracker gets only "Early" in its single-property form. The once event does
		// not reach it.
		Assert.Equal(new[] { "Early Amount=4", "flush" }, filtered.Events.ToArray());

		// Once per install: neither this manager nor a later one (a new run) sends it again.
		manager.trackOnce(once);
		TrackerManager nextRun = new TrackerManager();
		FrameworkRecordingTracker nextAll = new FrameworkRecordingTracker();
		nextRun.addTracker(nextAll);
		nextRun.trackOnce(once);
		// Neither repeat reached any tracker. all still holds its three entries, and the next
		// run's tracker holds none.
		Assert.Equal(3, all.Events.Count);
		Assert.Empty(nextAll.Events);

		// clearCache drops what waited.
		TrackerManager returning = new TrackerManager();
		returning.track("Dropped");
		// clearCache drops the held "Dropped" event, so the flush below delivers only "flush".
		returning.clearCache();
		FrameworkRecordingTracker late = new FrameworkRecordingTracker();
		returning.addTracker(late);
		returning.flush();
		Assert.Equal(new[] { "flush" }, late.Events.ToArray());
	}

	/// <summary>
	/// Each disabled row changes one value from the enabled first row: a purchase, a spend of 1.99,
	/// the ad removal, or level 1 instead of 50.
	/// </summary>
	[Theory]
	[InlineData(50, 0, 0f, false, true)]
	[InlineData(50, 1, 0f, false, false)]
	[InlineData(50, 0, 1.99f, false, false)]
	[InlineData(50, 0, 0f, true, false)]
	[InlineData(1, 0, 0f, false, false)]
	public void InterstitialsAreOnlyForNonPurchasersWithoutAdRemovalAtTheAdsLevel(int level, int purchases, float total, bool removeAds, bool enabled)
	{
		Player player = App.Player;
		(int Level, int Purchases, float Total, bool RemoveAds) saved = (player.level, player.NumPurchase, player.TotalPurchase, RemoveAdsPurchasedHandler.PurchasedRemoveAds);
		try
		{
			player.level = level;
			player.NumPurchase = purchases;
			player.TotalPurchase = total;
			RemoveAdsPurchasedHandler.PurchasedRemoveAds = removeAds;
			// Update recomputes the ad settings from the values just set. The assertions read only
			// after this call.
			AdsWrapper.Update();

			Assert.True(AdsWrapper.initialized);
			Assert.Equal(enabled, AdsWrapper.InterstitialAdsEnabled());
			Assert.Equal(enabled, AdsWrapper.InterstitialOOCEnabled());
			// The out-of-credits flow the game picks follows the same purchase record.
			Assert.Equal(purchases > 0 || total > 0f ? OOCFlow.PurchaserFlow : OOCFlow.NonPurchaserFlow, OOCFlow.FlowToShow());
		}
		finally
		{
			player.level = saved.Level;
			player.NumPurchase = saved.Purchases;
			player.TotalPurchase = saved.Total;
			RemoveAdsPurchasedHandler.PurchasedRemoveAds = saved.RemoveAds;
			// Update runs again after the restore so the ad settings match the game's own player.
			AdsWrapper.Update();
		}
	}

	[Fact]
	public void WithNoAdAvailableNothingIsShownTheGameCountIsKeptAndTheVideoEndsUnpaid()
	{
		Player player = App.Player;
		(int Level, int Purchases, float Total) saved = (player.level, player.NumPurchase, player.TotalPurchase);
		// gamesPlayed is a static count and is put back in the finally.
		int gamesPlayed = AdsWrapper.gamesPlayed;
		NoteCounter counter = NoteCounter.Observe("OnVideoFinished");
		bool paid = false;
		try
		{
			player.level = 50;
			player.NumPurchase = 0;
			player.TotalPurchase = 0f;
			// The player is set up as in the enabled row: level 50, no purchases. Interstitials
			// are allowed but no ad is available.
			AdsWrapper.Update();
			Assert.True(AdsWrapper.InterstitialAdsEnabled());
			// The native plugin's call count is the baseline for showing that nothing reached the
			// native side.
			int nativeCalls = NativePluginRecord.Calls.Count;

			Assert.False(AdsWrapper.ShowInterstitial(InterstitialContext.MAIN_LOOP));
			Assert.False(AdsWrapper.ShowInterstitial(InterstitialContext.OOCFLOW));
			// Games past the threshold try for an ad each time; none shown, so the count runs on.
			AdsWrapper.gamesPlayed = 0;
			// The loop runs two games past the threshold, so the last calls are ones that try for
			// an ad.
			for (int i = 0; i < AdsWrapper.GamesToShowInterstitials + 2; i++)
				AdsWrapper.ShowIngameInterstitial();
			// With no ad shown, every call still added one game. The count ends at threshold plus
			// two.
			Assert.Equal(AdsWrapper.GamesToShowInterstitials + 2, AdsWrapper.gamesPlayed);
			Assert.Equal(nativeCalls, NativePluginRecord.Calls.Count);

			Assert.False(AdsWrapper.VideoRewardsAvailable());
			AdsWrapper.RewardedVideosCallback = () => paid = true;
			// With no video available, the reward callback is not called. OnVideoFinished is still
			// posted exactly once.
			AdsWrapper.ShowVideoRewards();
			Assert.False(paid);
			Assert.Equal(new[] { "OnVideoFinished" }, counter.Received.ToArray());
		}
		finally
		{
			// The callback is cleared so no later test can pay into this test's flag.
			AdsWrapper.RewardedVideosCallback = null;
			AdsWrapper.gamesPlayed = gamesPlayed;
			player.level = saved.Level;
			player.NumPurchase = saved.Purchases;
			player.TotalPurchase = saved.Total;
			AdsWrapper.Update();
			NoteCounter.Forget(counter, "OnVideoFinished");
		}
	}
}
