// Stand-in for the native sign-in, sharing and support SDK plugins (Facebook, Google+, Pinterest, game services, Helpshift): never signed in, nothing can be shared; calls are recorded.
using System;

public static class FacebookPlugin
{
	// The plugin's next task for the player: without a session it is always to log in.
	public static string AvailableTask { get { return "task_login"; } }

	public static void init(string gameObjectName) { NativePluginRecord.Record("Facebook", "init(" + gameObjectName + ")"); }

	public static void requestAppUserId() { NativePluginRecord.Record("Facebook", "requestAppUserId"); }

	// The login attempt is cancelled: the task stays "task_login".
	public static void PerformTask() { NativePluginRecord.Record("Facebook", "PerformTask(" + AvailableTask + ") cancelled"); }

	public static bool CanShareDialog() { return false; }

	public static void ShareDialog() { NativePluginRecord.Record("Facebook", "ShareDialog"); }
}

public static class GooglePlusOnePlugin
{
	public static void Show(string url) { NativePluginRecord.Record("GooglePlusOne", "Show(" + url + ")"); }
}

public static class PinterestPlugin
{
	public static bool CanPinIt() { return false; }

	public static void PinIt(string url, string imageUrl, string description) { NativePluginRecord.Record("Pinterest", "PinIt(" + url + ", " + imageUrl + ", " + description + ")"); }
}

namespace pririto.plugins
{
	public static class GameServicesPlugin
	{
		public static void Init() { NativePluginRecord.Record("GameServices", "Init: not signed in"); }
	}
}

public class HelpshiftPlugin
{
	public delegate string CurrencyDelegate();

	public static readonly HelpshiftPlugin Instance = new HelpshiftPlugin();

	CurrencyDelegate currencies;

	public void Init(string gameObjectName, string apiKey, string domainName, string appId, CurrencyDelegate currencyDelegate)
	{
		currencies = currencyDelegate;
		NativePluginRecord.Record("Helpshift", "Init(" + domainName + ", " + appId + ")");
	}

	public void ShowFAQs() { NativePluginRecord.Record("Helpshift", "ShowFAQs"); }

	// The support screen attaches the player's currencies, asked from the game through the delegate.
	public void ShowSupport() { NativePluginRecord.Record("Helpshift", "ShowSupport(" + (currencies != null ? currencies() : "") + ")"); }
}
