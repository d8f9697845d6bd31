// Stand-in for the native analytics SDK plugins (Adjust, Amazon, Amplitude, AppLovin, Facebook app events, Google Analytics): each tracked event the SDK would send is kept in memory and logged.
using System.Collections.Generic;

// Shared tracker part: Tracker filters the events registered with AddEvent and logs them; what reaches the SDK is also kept in one static list.
public abstract class SdkTracker : Tracker
{
	public static readonly List<string> Sent = new List<string>();

	readonly string sdk;

	protected SdkTracker(string sdk) { this.sdk = sdk; }

	protected void Send(string call) { Sent.Add(sdk + ": " + call); }

	public override void identify(string id) { base.identify(id); Send("identify " + id); }

	public override void trackCharge(string quantity, Dictionary<string, object> data) { base.trackCharge(quantity, data); Send("charge " + quantity); }

	public override void trackEvent(string eventName, Dictionary<string, object> data) { base.trackEvent(eventName, data); Send("event " + eventName); }

	public override void trackEvent(string eventName, string propertyName, string propertyValue) { base.trackEvent(eventName, propertyName, propertyValue); Send("event " + eventName + " " + propertyName + "=" + propertyValue); }
}

// Adjust identifies events by token: an event without a linked token is not sent.
public class AdjustTracking : SdkTracker
{
	public readonly Dictionary<string, string> EventTokens = new Dictionary<string, string>();

	public AdjustTracking(string appToken) : base("Adjust") { }

	public void SetEventToken(string eventName, string token) { EventTokens[eventName] = token; }

	public override void trackEvent(string eventName, Dictionary<string, object> data) { if (EventTokens.ContainsKey(eventName)) base.trackEvent(eventName, data); }

	public override void trackEvent(string eventName, string propertyName, string propertyValue) { if (EventTokens.ContainsKey(eventName)) base.trackEvent(eventName, propertyName, propertyValue); }
}

public class AmazonAnalytics : SdkTracker
{
	public AmazonAnalytics() : base("AmazonAnalytics") { }
}

public class FacebookTracker : SdkTracker
{
	public FacebookTracker() : base("FacebookEvents") { }
}

public class AmplitudePlugin : SdkTracker
{
	public AmplitudePlugin(string apiKey, string deviceId) : base("Amplitude") { identify(deviceId); }

	public void TrackRevenue(string price, Dictionary<string, object> properties) { Log("Amplitude revenue " + price); Send("revenue " + price); }
}

public class AppLovinWrapper : SdkTracker
{
	public AppLovinWrapper() : base("AppLovin") { }

	public static void Init(string gameObjectName) { NativePluginRecord.Record("AppLovin", "Init(" + gameObjectName + "): no ads available"); }

	public static bool HasInterstitial() { return false; }

	public static void ShowInterstitial() { NativePluginRecord.Record("AppLovin", "ShowInterstitial: none loaded"); }

	public void TrackValidatedPurchase(string price, Dictionary<string, object> properties) { Log("AppLovin validated purchase " + price); Send("validatedPurchase " + price); }
}

namespace pririto.plugins
{
	public static class GoogleAnalyticsPlugin
	{
		// Milliseconds the app took to load: the simulated time since start.
		public static string GetLoadingTime() { return ((long)(UnityEngine.Time.realtimeSinceStartup * 1000f)).ToString(); }
	}
}
