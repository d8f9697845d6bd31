using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Link between InAppPurchasesManager and one platform's billing plugin. The plugin answers through
/// PurchaseSucceeded, PurchaseCancelled, PurchaseFailed and InventoryQueried. This base has no plugin
/// behind it: it never connects and answers every purchase as failed.
/// </summary>
public class PurchasesBridge
{
	protected InAppPurchasesManager manager;

	/// <summary>
	/// Paid purchases not yet consumed (non-consumables stay here), for restores.
	/// </summary>
	private List<NativePurchase> owned = new List<NativePurchase>();

	public PurchasesBridge(InAppPurchasesManager manager)
	{
		this.manager = manager;
	}

	protected virtual string StoreName
	{
		get { return GetType().Name; }
	}

	public virtual void init(string key)
	{
		Log(StoreName + ": no billing service on this platform");
		manager.Initialized = false;
	}

	public virtual void QueryInventory(IEnumerable<string> skus)
	{
		InventoryQueried(false);
	}

	public virtual void Purchase(string sku)
	{
		PurchaseFailed(sku, "Billing not available");
	}

	/// <summary>
	/// Hands each owned purchase back as restored.
	/// </summary>
	public virtual void RestorePurchases()
	{
		foreach (NativePurchase p in owned.ToArray())
		{
			p.State = NativePurchase.PurchaseState.Restored;
			manager.OnPurchaseSucceeded(p);
		}
	}

	public virtual void Consume(NativePurchase nativePurchase)
	{
		Log(StoreName + ": consumed " + nativePurchase.Sku);
		owned.RemoveAll(p => p.Sku == nativePurchase.Sku);
	}

	public NativePurchase BuildPurchase(string sku)
	{
		return new NativePurchase(sku, StoreName);
	}

	public void PurchaseSucceeded(NativePurchase purchase)
	{
		Log(StoreName + ": purchased " + purchase.Sku);
		purchase.State = NativePurchase.PurchaseState.Purchased;
		owned.RemoveAll(p => p.Sku == purchase.Sku);
		owned.Add(purchase);
		manager.OnPurchaseSucceeded(purchase);
	}

	public void PurchaseCancelled(string sku)
	{
		Log(StoreName + ": cancelled " + sku);
		NativePurchase purchase = BuildPurchase(sku);
		purchase.State = NativePurchase.PurchaseState.Cancelled;
		purchase.Error = "Cancelled";
		manager.OnPurchaseFailed(purchase);
	}

	public void PurchaseFailed(string sku, string error)
	{
		Log(StoreName + ": failed " + sku + ": " + error);
		NativePurchase purchase = BuildPurchase(sku);
		purchase.State = NativePurchase.PurchaseState.Failed;
		purchase.Error = error;
		manager.OnPurchaseFailed(purchase);
	}

	/// <summary>
	/// The store answered the inventory query; the manager counts as initialized only after a
	/// successful one.
	/// </summary>
	public void InventoryQueried(bool success)
	{
		Log(StoreName + ": inventory " + (success ? "received" : "query failed"));
		manager.Initialized = success;
	}

	public void Log(string message)
	{
		if (manager == null || manager.Logging)
			Debug.Log(message);
	}
}
