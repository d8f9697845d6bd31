/*
 * On click, starts a purchase through the purchase proxy for the serialized package name.
 */
using UnityEngine;

public class SpecialPurchaseButton : MonoBehaviour 
{
	[SerializeField]
	private string PackageName = "jewel_crush_no_ads";

	private void OnClick()
	{
		doPurchase();
	}

	private void doPurchase()
	{
		PurchaseProxy.Purchase(PackageName);
	}
}
