/*
 * Handles the remove-ads purchase, whose package id comes from the app config and must match
 * exactly. On purchase it stores the no-ads flag as 2 in PlayerPrefs and on the player. It then
 * asks the server handler for a data flush, raises the static RemoveAdsPurchased event and shows a
 * thank-you notification. The static properties let other code read or set that flag and check
 * whether interstitial ads apply.
 */
using System;
using UnityEngine;

public class RemoveAdsPurchasedHandler : SpecialPurchaseHandler
{
	private static string noAdsKey = "player_no_ads";

	public static event EventHandler RemoveAdsPurchased;

	public override string PackageId
	{
		get { return App.Config.Key("noAdsUpgrade"); }
	}

	/// <summary>
	/// Returns true if the player has purchased the ad removal.
	/// </summary>
	public static bool PurchasedRemoveAds 
	{
		// Only stored values above 1 count as purchased. The setter writes 2 or 0, so a stored 1
		// reads as not purchased.
		get { return PlayerPrefs.GetInt(noAdsKey, 0) > 1; }
		set { PlayerPrefs.SetInt(noAdsKey, value ? 2 : 0); }
	}

	/// <summary>
	/// Returns whether interstitial ads are enabled, once player data is loaded and the ads feature is unlocked.
	/// </summary>
	public static bool PlayerSeesAds
	{
		get
		{
			if (App.Storage == null)
				return false;

			if (!FeatureLocker.IsFeatureUnlocked("ADS", 9))
			{
				return false;
			}
			return AdsWrapper.InterstitialAdsEnabled();
		}
	}

	private bool initialized;

	public override void HandlePurchase(ref PurchaseModel currentPurchase)
	{
		string id = currentPurchase.Id;

		PlayerPrefs.SetInt(noAdsKey, 2);
		PlayerPrefs.Save();
		App.Player.no_ads = 2;
		App.Player.MaxItemPurchased = "removeads1";
		ServerHandler.Instance.RequestDataFlush(false);
		RaiseRemoveAdsPurchased();
		StoreController.Instance.ShowNotification("remove_ads_thank_you", PromptType.OK, true);
	}

	public override bool CanHandlePurchase (string id)
	{
		return id == PackageId;
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	void OnDataReady()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;;
	}

	private void RaiseRemoveAdsPurchased()
	{
		// Copying the delegate to a local first means that a subscriber removed between the null
		// check and the call cannot cause a null reference.
		EventHandler eh = RemoveAdsPurchased;
		if (eh != null) {
			eh (this, EventArgs.Empty);
		}
	}
}
