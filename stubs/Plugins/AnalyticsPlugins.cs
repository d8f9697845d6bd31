// Stand-in for the native analytics SDK plugins (Adjust, Amazon, Amplitude, AppLovin, Facebook app events, Google Analytics): each tracked event the SDK would send is kept and logged by the Tracker base.
using System.Collections.Generic;

// Adjust identifies events by token: an event without a linked token is not sent.
public class AdjustTracking : Tracker
{
	public readonly Dictionary<string, string> EventTokens = new Dictionary<string, string>();

	public AdjustTracking(string appToken) { }

	public void SetEventToken(string eventName, string token) { EventTokens[eventName] = token; }

	public override void trackEvent(string eventName, Dictionary<string, object> data) { if (EventTokens.ContainsKey(eventName)) base.trackEvent(eventName, data); }

	public override void trackEvent(string eventName, string propertyName, string propertyValue) { if (EventTokens.ContainsKey(eventName)) base.trackEvent(eventName, propertyName, propertyValue); }
}

public class AmazonAnalytics : Tracker
{
}

public class FacebookTracker : Tracker
{
}

public class AmplitudePlugin : Tracker
{
	public AmplitudePlugin(string apiKey, string deviceId) { identify(deviceId); }

	public void TrackRevenue(string price, Dictionary<string, object> properties) { Log("Amplitude revenue " + price); }
}

public class AppLovinWrapper : Tracker
{
	public static void Init(string gameObjectName) { NativePluginRecord.Record("AppLovin", "Init(" + gameObjectName + "): no ads available"); }

	public static bool HasInterstitial() { return false; }

	public static void ShowInterstitial() { NativePluginRecord.Record("AppLovin", "ShowInterstitial: none loaded"); }

	public void TrackValidatedPurchase(string price, Dictionary<string, object> properties) { Log("AppLovin validated purchase " + price); }
}

namespace pririto.plugins
{
	public static class GoogleAnalyticsPlugin
	{
		// Milliseconds the app took to load: the simulated time since start.
		public static string GetLoadingTime() { return ((long)(UnityEngine.Time.realtimeSinceStartup * 1000f)).ToString(); }
	}
}
