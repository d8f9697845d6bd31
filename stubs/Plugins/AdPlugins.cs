// Stand-in for the native ad and offer SDK plugins (AppLovin, Chartboost, SponsorPay): no ad, video or offer is ever available; calls are recorded.
using System;

public class ChartboostPlugin
{
	public ChartboostPlugin(string appId, string appSignature)
	{
		NativePluginRecord.Record("Chartboost", "init(" + appId + ")");
	}

	public static bool HasInterstitial(string location) { return false; }

	public static void ShowInterstitial(string location) { NativePluginRecord.Record("Chartboost", "ShowInterstitial(" + location + "): none cached"); }
}

public class SponsorPayPlugin
{
	public static readonly SponsorPayPlugin Instance = new SponsorPayPlugin();

	// No offer ever downloads, so subscribers are never called; callers time out on their own.
	public static bool OffersAvailable { get { return false; } }

	public void SubscribeToDownload(Action<bool> onDownload) { NativePluginRecord.Record("SponsorPay", "SubscribeToDownload"); }

	// There is no video to play: the caller hears at once that it did not complete.
	public void ShowVideo(Action<bool> onFinished)
	{
		NativePluginRecord.Record("SponsorPay", "ShowVideo: not available");
		if (onFinished != null) onFinished(false);
	}
}
