using System;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

/// <summary>
/// App.Purchases: runs each purchase through the platform's billing bridge and, once the store has
/// answered, pays it out. A special SKU goes to the SpecialPurchaseManager handler that claims it, a
/// coupon to CouponsHandler, any other package pays its contents plus the VIP, timed-sale, scratch
/// card and club extras. Paid purchases are recorded on the player, sent for server validation and
/// tracking, consumed, and shown by StoreController; failures go to the claiming handler or the
/// store's failure window. Listeners hear both outcomes last.
/// </summary>
public class InAppPurchasesManager
{
	private static InAppPurchasesManager instance;

	public bool Initialized;
	public bool Logging;

	private PurchasesBridge bridge;
	private PurchaseModel pending;
	private Action<NativePurchase> completedListeners;
	private Action<NativePurchase> failedListeners;

	public static InAppPurchasesManager Instance
	{
		get
		{
			if (instance == null)
				instance = new InAppPurchasesManager();
			return instance;
		}
	}

	/// <summary>
	/// Connects the platform bridge; called again on every resume, which reconnects the same bridge.
	/// </summary>
	public void Init(string key)
	{
		if (bridge == null)
			bridge = CreateBridge();
		bridge.init(key);
	}

	private PurchasesBridge CreateBridge()
	{
#if UNITY_IPHONE
		return new ApplePurchasesBridge(this);
#elif UNITY_ANDROID
		return new GooglePurchasesBridge(this);
#else
		return new FacebookPurchaseBridge(this);
#endif
	}

	public void QueryInventory(IEnumerable<string> skus)
	{
		if (bridge == null)
		{
			Debug.LogWarning("InAppPurchasesManager: QueryInventory before Init");
			return;
		}
		bridge.QueryInventory(skus);
	}

	public bool Purchase(string sku)
	{
		return Purchase(new PurchaseModel { Id = sku });
	}

	/// <summary>
	/// Starts a purchase. False when it cannot start: store not ready (reported as failed) or another
	/// purchase still waiting for its answer.
	/// </summary>
	public bool Purchase(PurchaseModel purchase)
	{
		if (bridge == null || !Initialized)
		{
			Log("Purchase refused, store not initialized: " + purchase.Id);
			NativePurchase refused = bridge != null ? bridge.BuildPurchase(purchase.Id) : new NativePurchase(purchase.Id, "none");
			refused.State = NativePurchase.PurchaseState.Failed;
			refused.Error = "Store not initialized";
			OnPurchaseFailed(refused);
			return false;
		}
		if (pending != null)
		{
			Log("Purchase refused, " + pending.Id + " still in progress: " + purchase.Id);
			return false;
		}
		pending = purchase;
		Log("Purchase " + purchase.Id);
		bridge.Purchase(purchase.Id);
		return true;
	}

	public void RestorePreviousPurchases()
	{
		if (bridge == null || !Initialized)
		{
			Log("Restore refused, store not initialized");
			return;
		}
		bridge.RestorePurchases();
	}

	public void addPurchaseListener(Action<NativePurchase> onCompleted, Action<NativePurchase> onFailed)
	{
		completedListeners += onCompleted;
		failedListeners += onFailed;
	}

	public void RemovePurchaseListeners(Action<NativePurchase> onCompleted, Action<NativePurchase> onFailed)
	{
		completedListeners -= onCompleted;
		failedListeners -= onFailed;
	}

	/// <summary>
	/// The bridge's answer for a paid (or restored) purchase.
	/// </summary>
	public void OnPurchaseSucceeded(NativePurchase native)
	{
		PurchaseModel model = pending != null && pending.Id == native.Sku ? pending : new PurchaseModel { Id = native.Sku };
		if (pending == model)
			pending = null;
		Log("Purchase succeeded: " + native);

		// A restore re-applies what was bought; it is no new payment.
		bool restored = native.State == NativePurchase.PurchaseState.Restored;
		if (HasSpecialHandler(native.Sku))
			DeliverSpecial(ref model);
		else if (!restored)
			DeliverPackage(ref model);
		if (!restored)
		{
			RecordOnPlayer(model);
			TrackingHandler.Instance.ProcessPurchase(model, native);
			// Revenue counts as validated only with the store's signed proof of payment.
			if (!string.IsNullOrEmpty(native.Signature))
				TrackingHandler.Instance.DoTrackValidatedPurchase(native);
			if (native.Sku.IndexOf("removeads") < 0)
				bridge.Consume(native);
			else
				NotificationCenter.DefaultCenter.PostNotification(this, "OnNoAdsPurchaseCompleted");
			ServerHandler.Instance.RequestDataFlush(false);
		}

		if (StoreController.Instance != null)
			StoreController.HandlePurchased(model);
		SpecialPurchasesManager.Instance.gameObject.SendMessage("OnPurchaseCompleted", native, SendMessageOptions.DontRequireReceiver);
		if (completedListeners != null)
			completedListeners(native);
	}

	/// <summary>
	/// The bridge's answer for a cancelled or failed purchase.
	/// </summary>
	public void OnPurchaseFailed(NativePurchase native)
	{
		if (pending != null && pending.Id == native.Sku)
			pending = null;
		Log("Purchase failed: " + native);

		if (HasSpecialHandler(native.Sku))
			SpecialPurchaseManager.Instance.ErrorInPurchase(native.Error, native.Sku);
		else if (StoreController.Instance != null)
			StoreController.HandlePurchaseFailed(native);
		SpecialPurchasesManager.Instance.gameObject.SendMessage("OnPurchaseFailed", native, SendMessageOptions.DontRequireReceiver);
		if (failedListeners != null)
			failedListeners(native);
	}

	private bool HasSpecialHandler(string sku)
	{
		SpecialPurchaseManager manager = SpecialPurchaseManager.Instance;
		if (manager == null)
			return false;
		foreach (SpecialPurchaseHandler handler in manager.GetComponents<SpecialPurchaseHandler>())
		{
			if (handler.CanHandlePurchase(sku))
				return true;
		}
		return false;
	}

	private void DeliverSpecial(ref PurchaseModel model)
	{
		model.PurchaseType = Consumable.special;
		if (model.SalePrice <= 0f)
			model.SalePrice = PackagesManager.GetPriceForSpecialPurchase(model.Id);
		SpecialPurchaseManager.Instance.HandlePurchased(ref model);
	}

	/// <summary>
	/// Pays a store package: its contents, then the VIP, timed-sale, scratch card and club extras.
	/// Coupons pay through CouponsHandler instead of package contents.
	/// </summary>
	private void DeliverPackage(ref PurchaseModel model)
	{
		if (model.Id.Contains(DefaultHandler.COUPONS))
		{
			model.PurchaseType = Consumable.coupons;
			CouponsHandler.Instance.ProcessPurchase(ref model);
		}
		else
		{
			JsonDictionary package = PackagesManager.GetPackageById(model.Id);
			if (package != null)
				model.Load(package);
			else
				model.PurchaseType = PurchaseModel.KindOf(model.Id);
			// Paid currency: not counted as free currency.
			Player player = App.Player;
			if (model.Credits > 0) player.AddCredits(model.Credits, false);
			if (model.Keys > 0) player.AddKeys(model.Keys, false);
			if (model.Powerups > 0) player.AddPowerups(model.Powerups, false);
			if (model.Alternate_Credits > 0) player.AddCoins(model.Alternate_Credits, false);
		}
		VipHandler.Instance.ProcessPurchase(ref model);
		if (SalesController.Instance != null)
			TimedSalesHandler.Instance.ProcessPurchase(ref model);
		ScratchCardHandler.Instance.ProcessPurchase(ref model);
		ClubsBonusHandler.Instance.ProcessPurchase(ref model);
	}

	private void RecordOnPlayer(PurchaseModel model)
	{
		Player player = App.Player;
		if (player == null)
			return;
		player.TotalPurchase += model.SalePrice;
		player.NumPurchase++;
		player.LastPurchasePrice = model.SalePrice;
		if (model.SalePrice > player.MaxPurchasePrice)
			player.MaxPurchasePrice = model.SalePrice;
		player.MaxItemPurchased = model.Id;
		player.last_purchase = DateTime.UtcNow;
		player.SaveState();
	}

	private void Log(string message)
	{
		if (Logging)
			Debug.Log("InAppPurchasesManager: " + message);
	}
}
