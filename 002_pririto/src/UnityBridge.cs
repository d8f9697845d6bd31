using UnityEngine;

/// <summary>
/// Bridge to the web page hosting the game (Facebook canvas payments). The page answers a
/// purchase through OnPurchaseResult; a paid answer is consumed through the bridge that asked.
/// On a device build there is no hosting page, so a purchase stays unanswered (unpaid).
/// </summary>
public static class UnityBridge
{
	private static string pendingSku;
	private static FacebookPurchaseBridge pendingBridge;

	public static void Purchase(string sku, FacebookPurchaseBridge bridge)
	{
		pendingSku = sku;
		pendingBridge = bridge;
		Debug.Log("UnityBridge: purchase " + sku + " sent to the hosting page");
	}

	/// <summary>
	/// The page's answer for the pending purchase.
	/// </summary>
	public static void OnPurchaseResult(string purchasedId, bool paid)
	{
		FacebookPurchaseBridge bridge = pendingBridge;
		if (bridge == null || purchasedId != pendingSku) return;
		pendingSku = null;
		pendingBridge = null;
		if (paid) bridge.Consume(purchasedId);
		else Debug.Log("UnityBridge: purchase " + purchasedId + " cancelled");
	}
}
