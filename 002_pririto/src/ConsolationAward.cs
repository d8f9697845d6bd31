/*
 * Keeps one pending consolation credit award in PlayerPrefs and shows it later in a popup, which
 * then clears it. Each successful purchase can raise the award to a quarter of the last purchase's
 * credits. The purchase listener is added on the OnDataReady notification and removed on destroy.
 * When no OOCFlow instance exists at Awake, GetReadyToGrantLowCreditAward arms a static flag, and
 * the next OnSpinEnded notification tries the popup once.
 */
using UnityEngine;
using System;

using pririto.storage;

public class ConsolationAward : MonoBehaviour {
	private bool isInitialized;

	private static bool waitingToShowAtSpinEnd = false;
	private static float EstimatedCreditsPurchased {
		get {
			return App.Player.TotalPurchase * PackagesManager.GetAmountPerUnitSpent();
		}
	}
	private static float StoredLowCreditsAward {
		get {
			return PlayerPrefs.GetFloat ("locred_award", 0);
		}
		set {
			PlayerPrefs.SetFloat ("locred_award", value);
		}
	}

	#region Monobehaviour Methods
	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDataReady");
		if (null == OOCFlow.Instance) {
			NotificationCenter.DefaultCenter.AddObserver (this, "OnSpinEnded");
		}
	}
	#endregion
	
	#region Initialization
	/// <summary>
	/// Flags that we are ready
	/// </summary>
	void OnDataReady() {
		Initialize();
	}
	
	/// <summary>
	/// Setup our purchase listener
	/// </summary>
	private void Initialize() {
		// A repeated OnDataReady would otherwise add the purchase listener twice.
		if (isInitialized) {
			return;
		}

		App.Purchases.addPurchaseListener (PurchaseSuccess, PurchaseFailed);

		isInitialized = true;
	}
	#endregion

	#region Purchasing

	private void PurchaseSuccess(NativePurchase purchaseSuccess) {
		string sku = purchaseSuccess.Sku;
		PurchaseModel purchase = MonoSingleton<StoreController>.Instance.FindLastPurchase ();
		if (null == purchase) {
			return;
		}
		int creditsPurchased = (int) Math.Min (purchase.Credits, int.MaxValue);
		// Only the largest award is kept, never a sum: buying 10,000 credits gives 2,500, which
		// replaces a stored 2,000 but leaves a stored 3,000.
		float awardWorth = creditsPurchased * .25f;
		if (StoredLowCreditsAward < awardWorth) {
			StoredLowCreditsAward = awardWorth;
		}
	}

	private void PurchaseFailed(NativePurchase purchaseFailed) {
	}

	#endregion

	public static bool GetReadyToGrantLowCreditAward() {
		if (0 >= StoredLowCreditsAward) {
			return false;
		}
		waitingToShowAtSpinEnd = true;

		return true;
	}

	#region Consolation triggers

	private void OnSpinEnded(Notification notification) {
		if (!waitingToShowAtSpinEnd) {
			return;
		}

		TryShowConsolation ();
		// The flag clears even when the popup is declined, so one armed spin end gives one
		// attempt.
		waitingToShowAtSpinEnd = false;
	}

	public static bool TryShowConsolation() {
		// For non-whales this returns false and the stored award stays for later.
		if (!VipRecognitionManager.PlayerIsWhale) {
			return false;
		}
		if (0 >= StoredLowCreditsAward) {
			return false;
		} else {
			ConnectionlessPopupManager.GetWindow<ConsolationAwardPopup> ().Show ((int)StoredLowCreditsAward);
			StoredLowCreditsAward = 0f;

			return true;
		}
	}
	#endregion

	#region Cleanup
	void OnDestroy() {
		if (null != App.Purchases) {
			App.Purchases.RemovePurchaseListeners (PurchaseSuccess, PurchaseFailed);
		}
	}
	#endregion
}
