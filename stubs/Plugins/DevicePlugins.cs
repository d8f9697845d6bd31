// Stand-in for the native device plugins (contacts, intents, installed apps, loading dialog, device id, deep links): a device with no contacts, no other apps and no deep link; calls are recorded.
using System;
using System.Collections.Generic;

public static class DeviceIdPlugin
{
	// From the environment variable GAME_DEVICE_ID, else a fixed id.
	public static string GetDeviceId()
	{
		string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
		return string.IsNullOrEmpty(id) ? "stand-in-device" : id;
	}

	// From the environment variable GAME_CLIENT_VERSION (major.minor.patch), else 1.0.0.
	public static string GetClientVersion()
	{
		string v = Environment.GetEnvironmentVariable("GAME_CLIENT_VERSION");
		return string.IsNullOrEmpty(v) ? "1.0.0" : v;
	}

	// No SIM, no Google account, no advertising id.
	public static string GetCountry() { return string.Empty; }

	public static string GetEmail() { return string.Empty; }

	public static string GetGoogleAdId() { return string.Empty; }

	// What Android gives apps since 6.0.
	public static string GetMacAddress() { return "02:00:00:00:00:00"; }
}

public static class DeeplinkPlugin
{
	public static string GetMoreGamesReferal() { return string.Empty; }
}

public static class LoadingDialogPlugin
{
	public static int Taps;

	public static void hide() { }

	// Taps the player made on the loading screen.
	public static string getTaps() { return Taps.ToString(); }
}

namespace pririto.plugins
{
	public static class ContactsPlugin
	{
		public const string INVITER_OPENED_EVENT = "Inviter Opened";
		public const string INVITER_SMS_SENT_EVENT = "Inviter SMS Sent";
		public const string INVITER_EMAIL_SENT_EVENT = "Inviter Email Sent";
		public const string INVITER_RECEIVE_REWARD_EVENT = "Inviter Receive Reward";

		public static bool ContactsExist() { return false; }

		public static void SelectContacts(bool sms, int minSelection, int reward, string currency, string title, string smsBody, string mailSubject, string mailBody)
		{
			NativePluginRecord.Record("Contacts", "SelectContacts(" + smsBody + ")");
		}

		public static void sendMail(string subject, string body, string to) { NativePluginRecord.Record("Contacts", "sendMail(" + subject + ", " + to + ")"); }
	}

	public static class IntentPlugin
	{
		public enum Network { TWITTER }

		public static bool isAppInstalledInDevice(Network network) { return false; }

		public static void showIntent(Network network, string text, string imagePath, string url)
		{
			NativePluginRecord.Record("Intent", "showIntent(" + network + ", " + text + ")");
		}
	}

	public static class InstalledAppsPlugin
	{
		public class GameApp
		{
			public bool isInstalled;
			string packageName, gameName, assetName;

			public string GetPackageName() { return packageName; }
			public string GetGameName() { return gameName; }
			public string GetAssetName() { return assetName; }
		}

		// No other app of the studio is on the device and no promotion was handed over.
		public static GameApp[] PackagesToCheck = new GameApp[0];
		public static List<object> NetworkPromos = new List<object>();

		public static bool IsInstalled(string packageName) { return Array.Exists(PackagesToCheck, a => a.isInstalled && a.GetPackageName() == packageName); }

		public static void UpdateInstalledApps() { NativePluginRecord.Record("InstalledApps", "UpdateInstalledApps"); NotificationCenter.DefaultCenter.PostNotification(null, "OnInstalledAppsResponded"); }

		public static void OpenApp(string packageName, string referrer) { NativePluginRecord.Record("InstalledApps", "OpenApp(" + packageName + ", " + referrer + ")"); }
	}
}
