// Stand-in for the Google Play billing plugin: the billing service connects and lists no owned purchases; every purchase answers unpaid (cancelled) unless a test has set NextPurchasePays.
using System.Collections.Generic;

public class GooglePurchasesBridge : PurchasesBridge
{
	/// <summary>
	/// Cleared when the server rejects one of this user's purchases; later purchases are then refused
	/// as unverified.
	/// </summary>
	public static bool TrustUser = true;

	/// <summary>
	/// Set only by a test: the next purchase is paid (without a store signature), then the flag clears.
	/// </summary>
	public static bool NextPurchasePays;

	private bool connected;
	private int orders;

	public GooglePurchasesBridge(InAppPurchasesManager manager) : base(manager)
	{
	}

	protected override string StoreName
	{
		get { return "google"; }
	}

	public override void init(string key)
	{
		connected = true;
		Log("GooglePurchasesBridge: billing service connected");
	}

	public override void QueryInventory(IEnumerable<string> skus)
	{
		if (!connected)
		{
			InventoryQueried(false);
			return;
		}
		InventoryQueried(true);
	}

	public override void Purchase(string sku)
	{
		if (!connected)
		{
			PurchaseFailed(sku, "Billing service not connected");
			return;
		}
		if (!TrustUser)
		{
			PurchaseFailed(sku, "Purchase verification failed");
			return;
		}
		if (!NextPurchasePays)
		{
			PurchaseCancelled(sku);
			return;
		}
		NextPurchasePays = false;
		orders++;
		NativePurchase purchase = BuildPurchase(sku);
		purchase.OrderId = "GPA.0000-0000-0000-" + orders.ToString("00000");
		purchase.Receipt = "{\"orderId\":\"" + purchase.OrderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		purchase.Signature = string.Empty;
		PurchaseSucceeded(purchase);
	}
}
