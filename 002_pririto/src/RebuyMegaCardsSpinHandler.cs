/*
 * Handles the mega cards rebuy spin purchase. It accepts ids found among the "mcSpin" package
 * entries, and on a purchase with a non-empty id it tells the mega cards wheel window that the
 * spin was bought. When a purchase fails, it clears the store's after-receipts flag and then shows
 * the store's failure message.
 */
using System.Collections.Generic;

public class RebuyMegaCardsSpinHandler : SpecialPurchaseHandler
{
	public override string PackageId
	{
		get { return "bingo_buyMC"; }
	}
	
	public override bool CanHandlePurchase(string id)
	{
		foreach (Dictionary<string, object> package in PackagesManager.GetSpecificPackages("mcSpin"))
		{
			if (package.ContainsValue(id))
			{
				return true;
			}
		}
		return false;
	}
	
	public override void HandlePurchase(ref PurchaseModel currentPurchase)
	{
		string id = currentPurchase.Id;

		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		ConnectionlessPopupManager.GetWindow<MegaCardsWheelsController>().rebuySpinPurchased();
	}

	public override void HandlePurchaseFailed()
	{
		StoreViewUI.ShowStoreWindowAfterReceipts = false;
		StoreViewUI.Instance.ShowPurchaseFailed();
	}
}
