using UnityEngine;

/// <summary>
/// Bridge to the web page hosting the game (Facebook canvas payments). On a device build there is
/// no hosting page, so a purchase stays unanswered (unpaid).
/// </summary>
public static class UnityBridge
{
	public static void Purchase(string sku, FacebookPurchaseBridge bridge)
	{
		Debug.Log("UnityBridge: purchase " + sku + " sent to the hosting page");
	}
}
