/*
 * Store package button: Setup copies a PurchaseModel into its labels, sale marker and icons, and
 * names the GameObject after the package type and scale. Single-currency packages use one
 * ItemDisplay; bundles hide it and show up to four slot displays, one per content type with a
 * positive amount. A package with the id FREE_PACKAGE_1 swaps the price area for a free display,
 * and a click on it redeems through StoreController instead of buying through PurchaseProxy.
 */
using UnityEngine;

// For tweaking values on init.
public class StoreItemButton : MonoBehaviour
{
	public IconSize iconSize;
	public ItemDisplay itemDisplay;

	public UICenterableGrid bundleItemGrid;
	public Transform bundleItemRoot;
	public ItemDisplay[] bundleItemDisplay;

	public UILabel costLabel;

	public UILabel regLabel;
	public UILabel regPriceLabel;

	public Transform saleDisplayRoot;
	public UILabel saleLabel;
	public UILabel salePriceLabel;
	
	public UICheckbox selectedBox;
	
	public bool isFreeItem;
	public GameObject freeDisplay;
	public GameObject priceAndSale;

	private string textureName;

	public enum IconSize {
		Default,
		Small,
		Large
	}

	private string packageId = string.Empty;
	private Consumable consumableType;

	private PurchaseModel purchaseItem;

	public void Setup(PurchaseModel purchase)
	{
		this.purchaseItem = purchase;
		this.packageId = purchase.Id;
		this.consumableType = purchase.PurchaseType;

		// Prices print as dollars with separators, so 1234.5 shows as "$1,234.50".
		string priceFormat = "$#,##0.00";

		// FalsePrice fills the regular price label and SalePrice the sale label; the sale root is
		// shown only when IsSale is true.
		regPriceLabel.text = purchase.FalsePrice.ToString(priceFormat);
		salePriceLabel.text = purchase.SalePrice.ToString(priceFormat);

		NGUITools.SetActive(saleDisplayRoot.gameObject, purchase.IsSale);

		string iconSuffix = string.Empty;

		// A non-default size gives a lowercase suffix such as "_small".
		if(iconSize != IconSize.Default)
		{
			iconSuffix = "_" + iconSize.ToString().ToLower();
		}

		// Example: credits at scale 3 rename the object "store_item_credits_3".
		this.gameObject.name = "store_item_" + purchase.PurchaseType + "_" + purchase.PurchaseScale;

		if(consumableType != Consumable.bundles)
		{
			NGUITools.SetActive(bundleItemRoot.gameObject, false);

			itemDisplay.SetSprite(consumableType, purchase.PurchaseScale);
			itemDisplay.SetValue(purchase.Credits.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));

			// Each later positive amount overwrites the label, so the number shown is the last
			// positive one in the order Credits, Keys, Powerups, Eggs, Alternate_Credits; 500
			// credits and 2 keys show 2.
			if(purchase.Keys > 0)
			{
				itemDisplay.SetValue(purchase.Keys.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));
			}

			if(purchase.Powerups > 0)
			{
				itemDisplay.SetValue(purchase.Powerups.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));
			}

			if(purchase.Eggs > 0)
			{
				itemDisplay.SetValue(purchase.Eggs.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));
			}

			if(purchase.Alternate_Credits > 0)
			{
				itemDisplay.SetValue(purchase.Alternate_Credits.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));
			}
		}
		else if(consumableType == Consumable.bundles)
		{
			// Slot indices are fixed (0 credits, 1 keys, 2 powerups, 3 eggs), so bundleItemDisplay
			// needs at least four entries.
			NGUITools.SetActive(bundleItemRoot.gameObject, true);
			NGUITools.SetActive(itemDisplay.gameObject, false);

			// Display Base Game coins
			if(purchase.Credits > 0)
			{
				bundleItemDisplay[0].Show();
				bundleItemDisplay[0].SetValue(purchase.Credits.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));

				// Every slot's art uses the bundle's PurchaseScale rather than a scale of its own.
				bundleItemDisplay[0].SetSprite(Consumable.credits, purchase.PurchaseScale);
			}
			else
			{
				bundleItemDisplay[0].Hide();
			}

			// Area for display of current theme currency
			if(purchase.Keys > 0)
			{
				bundleItemDisplay[1].Show();
				bundleItemDisplay[1].SetValue(purchase.Keys.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));

				bundleItemDisplay[1].SetSprite(Consumable.keys, purchase.PurchaseScale);
			}
			else
			{
				bundleItemDisplay[1].Hide();
			}
			
			// Powerups
			if(purchase.Powerups > 0)
			{
				bundleItemDisplay[2].Show();
				bundleItemDisplay[2].SetValue(purchase.Powerups.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));

				bundleItemDisplay[2].SetSprite(Consumable.powerups, purchase.PurchaseScale);
			}
			else
			{
				bundleItemDisplay[2].Hide();
			}
			
			if(purchase.Eggs > 0)
			{
				bundleItemDisplay[3].Show();
				bundleItemDisplay[3].SetValue(purchase.Eggs.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));
				
				bundleItemDisplay[3].SetSprite(Consumable.eggs, purchase.PurchaseScale);
			}
			else
			{
				bundleItemDisplay[3].Hide();
			}

			// Repositions after slots are shown or hidden, so the grid lays out the current set.
			bundleItemGrid.Reposition();
		}

		// The free state rests only on this exact id, the same test ClickedItem uses.
		DisplayFree(purchase.Id == "FREE_PACKAGE_1");
	}

	/// <summary>
	/// Both views are optional references; a null one is skipped.
	/// </summary>
	private void DisplayFree(bool isFree)
	{
		isFreeItem = isFree;

		if(null != priceAndSale)
		{
			NGUITools.SetActive(priceAndSale, !isFree);
		}

		if(null != freeDisplay)
		{
			NGUITools.SetActive(freeDisplay, isFree);
		}
	}

	/// <summary>
	/// A free package is redeemed through StoreController with the whole model; any other is bought
	/// by its packageId.
	/// </summary>
	private void ClickedItem() 
	{
		if(purchaseItem.Id == "FREE_PACKAGE_1")
		{
			MonoSingleton<StoreController>.Instance.RedeemFreePackage(purchaseItem);
		}
		else
		{
			PurchaseProxy.Purchase(packageId);
		}
	}

	public string GetCurrencyTextureName()
	{
		return textureName;
	}

	private void LoadScene() {
		SceneTransitionManager.LoadLevel ("ClubsScene");
	}
}
