using System;
using UnityEngine;

/// <summary>
/// The studio's ad mediation front over Chartboost, AppLovin (interstitials) and SponsorPay (rewarded
/// videos). Interstitials are for non-purchasers who have not bought ad removal and have the ADS
/// feature; in-game ones come every GamesToShowInterstitials games. The debug flags force ads on or
/// pin one network.
/// </summary>
public static class AdsWrapper
{
	public static bool initialized;
	public static int gamesPlayed;
	public static int videoRewardsCount;

	/// <summary>
	/// Run once when a rewarded video finishes.
	/// </summary>
	public static Action RewardedVideosCallback;

	private const int DefaultGamesToShowInterstitials = 10;
	private const int AdsFeatureLevel = 9;

	private static bool adsForced;
	private static bool videoAdsForced;
	private static bool chartboostOnly;
	private static bool applovinOnly;
	private static bool canShowAds;

	public static int GamesToShowInterstitials { get; set; } = DefaultGamesToShowInterstitials;

	public static void Init()
	{
		gamesPlayed = 0;
		videoRewardsCount = PlayerPrefs.GetInt("ads_video_rewards_count", 0);
		initialized = true;
		Update();
	}

	/// <summary>
	/// Refreshes what the server data decides: the ADS feature lock.
	/// </summary>
	public static void Update()
	{
		canShowAds = App.Storage != null && FeatureLocker.IsFeatureUnlocked("ADS", AdsFeatureLevel);
	}

	public static bool CanShowAds()
	{
		return canShowAds;
	}

	/// <summary>
	/// From the player's own purchase record: any purchase on this account makes a purchaser.
	/// </summary>
	public static bool IsPurchaser()
	{
		Player player = App.Player;
		if (player == null)
			return false;
		return player.TotalPurchase > 0f || player.NumPurchase > 0;
	}

	public static bool InterstitialAdsEnabled()
	{
		if (adsForced)
			return true;
		return initialized && canShowAds && !IsPurchaser() && !RemoveAdsPurchasedHandler.PurchasedRemoveAds;
	}

	/// <summary>
	/// Out-of-credits interstitials follow the general switch; the flow asks only once the player is
	/// out of credits.
	/// </summary>
	public static bool InterstitialOOCEnabled()
	{
		return InterstitialAdsEnabled();
	}

	/// <summary>
	/// Shows an interstitial from the first network that has one (Chartboost first unless AppLovin is
	/// pinned). Returns whether one was shown.
	/// </summary>
	public static bool ShowInterstitial(InterstitialContext context)
	{
		if (!InterstitialAdsEnabled())
			return false;
		return ShowFromNetworks(context.ToString());
	}

	/// <summary>
	/// Counts a finished game; every GamesToShowInterstitials games an interstitial is tried, and the
	/// count restarts only once one is shown.
	/// </summary>
	public static void ShowIngameInterstitial()
	{
		gamesPlayed++;
		if (gamesPlayed < GamesToShowInterstitials)
			return;
		if (ShowInterstitial(InterstitialContext.MAIN_LOOP))
			gamesPlayed = 0;
	}

	/// <summary>
	/// The start-up ad, tried at launch and on every resume.
	/// </summary>
	public static void ShowPrestitial()
	{
		if (InterstitialAdsEnabled())
			ShowFromNetworks("Startup");
	}

	private static bool ShowFromNetworks(string location)
	{
		if (!applovinOnly && ChartboostPlugin.HasInterstitial(location))
		{
			ChartboostPlugin.ShowInterstitial(location);
			return true;
		}
		if (!chartboostOnly && AppLovinWrapper.HasInterstitial())
		{
			AppLovinWrapper.ShowInterstitial();
			return true;
		}
		Debug.Log("AdsWrapper: no interstitial available for " + location);
		return false;
	}

	public static bool VideoRewardsAvailable()
	{
		if (videoAdsForced)
			return true;
		return initialized && SponsorPayPlugin.OffersAvailable;
	}

	public static void ShowVideoRewards()
	{
		if (!SponsorPayPlugin.OffersAvailable)
		{
			Debug.Log("AdsWrapper: no rewarded video available");
			NotificationCenter.DefaultCenter.PostNotification(null, "OnVideoFinished");
			return;
		}
		SponsorPayPlugin.Instance.ShowVideo(OnVideoFinished);
	}

	/// <summary>
	/// A completed video counts and pays through RewardedVideosCallback; either way the windows are told.
	/// </summary>
	private static void OnVideoFinished(bool completed)
	{
		if (completed)
		{
			videoRewardsCount++;
			PlayerPrefs.SetInt("ads_video_rewards_count", videoRewardsCount);
			Action callback = RewardedVideosCallback;
			RewardedVideosCallback = null;
			if (callback != null)
				callback();
		}
		NotificationCenter.DefaultCenter.PostNotification(null, "OnVideoFinished");
	}

	public static bool AdsHacked()
	{
		return adsForced;
	}

	public static bool VideoAdsHacked()
	{
		return videoAdsForced;
	}

	public static bool ChartboostForced()
	{
		return chartboostOnly;
	}

	public static bool ApplovinForced()
	{
		return applovinOnly;
	}

	public static void ForceAdsToShow()
	{
		adsForced = true;
		gamesPlayed = GamesToShowInterstitials;
	}

	public static void RestoreAdsLogic()
	{
		adsForced = false;
		gamesPlayed = 0;
	}

	public static void ForceVideoAdsToShow()
	{
		videoAdsForced = true;
	}

	public static void ForceChartboostOnly()
	{
		chartboostOnly = true;
		applovinOnly = false;
	}

	public static void RestoreChartboostLogic()
	{
		chartboostOnly = false;
	}

	public static void ForceApplovinOnly()
	{
		applovinOnly = true;
		chartboostOnly = false;
	}

	public static void RestoreApplovinLogic()
	{
		applovinOnly = false;
	}
}
