/*
 * Drives one store row that sells keys or powerups, either for real money or for in-game currency.
 * One of the two setupItem overloads must run first. The PurchaseModel overload fills the cash
 * price group and keeps only the package id. The other overload fills the coin price group and
 * stores the type, amount, price and currency for a local purchase. ClickedItem then branches on
 * purchaseByCoins: cash buys go to PurchaseProxy, and coin buys go to the player's properties,
 * whose return code either shows the insufficient-funds overlay or posts stat notifications and
 * saves.
 */
using UnityEngine;
using System.Collections;

public class PurchaseItem : MonoBehaviour
{
	public UILabel amountAddedLabel;
	public GameObject coinsGroup;
	public UILabel coinsPriceLabel;
	public GameObject priceGroup;
	public UILabel priceLabel;
	public UISprite purchasedItemSprite;
	public GameObject feedbackOverlay;
	
	private string packageId = string.Empty;
	private bool purchaseByCoins;
	private Consumable consumableType;
	private string purchaseType = string.Empty;
	private string purchaseCurrency = string.Empty;
	private int purchaseAmount;
	private int purchasePrice;
	

	/// <summary>
	/// Resets the row to cash mode and hides the feedback overlay so nothing from an earlier
	/// attempt stays visible.
	/// </summary>
	public void setupItem(PurchaseModel purchase)
	{
		purchaseByCoins = false;
		coinsGroup.SetActive(false);
		priceGroup.SetActive(true);
		feedbackOverlay.SetActive(false);
		packageId = purchase.Id;
		consumableType = purchase.PurchaseType;
		setPurchaseSprite();
		
		// Fixed dollar format, so a SalePrice of 1234.5 shows as $1,234.50.
		string decimalFormat = "$#,##0.00";
		priceLabel.text = purchase.SalePrice.ToString(decimalFormat);
		if(purchase.Keys > 0)
		{
			amountAddedLabel.text = "+" + purchase.Keys.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat());
		}
		if(purchase.Powerups > 0)
		{
			amountAddedLabel.text = "+" + purchase.Powerups.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat());
		}
	}
	
	/// <summary>
	/// Coin mode keeps every argument in a field because ClickedItem later passes them to BuyItem.
	/// </summary>
	public void setupItem(Consumable c, string type, string daubId, int count, int price, string currency)
	{
		purchaseByCoins = true;
		coinsGroup.SetActive(true);
		priceGroup.SetActive(false);
		feedbackOverlay.SetActive(false);
		packageId = daubId;
		purchaseType = type;
		consumableType = c;
		purchaseAmount = count;
		purchasePrice = price;
		purchaseCurrency = currency;
		setPurchaseSprite();
		
		coinsPriceLabel.text = purchasePrice.ToString();
		amountAddedLabel.text = "+" + purchaseAmount.ToString();
	}
	
	#region private methods
	
	void ClickedItem()
	{
		if(!purchaseByCoins)
		{
			
			PurchaseProxy.Purchase(packageId);
		}
		else //coin buy
		{
			// The int result is matched against App.Data.Responses values in handleReturnCode.
			int returnCode = App.Player.Properties.BuyItem(purchaseType, packageId, purchaseAmount, purchasePrice, purchaseCurrency);
			
			handleReturnCode(returnCode);
		}
	}
	
	/// <summary>
	/// Only NotEnoughFunds and DaubBought are handled; any other code leaves the UI unchanged.
	/// </summary>
	void handleReturnCode(int returnCode)
	{
		switch(returnCode)
		{
			case (int)App.Data.Responses.NotEnoughFunds:
				NGUITools.SetActive(feedbackOverlay, true);
				break;
			case (int)App.Data.Responses.DaubBought:
				// Powerup buys send the bought amount with GetPowerupEffect, while key buys only
				// ask for a stats refresh; both then refresh grabber data and save the player.
				if(consumableType == Consumable.powerups)
				{
					NotificationCenter.DefaultCenter.PostNotification(null, "GetPowerupEffect", new System.Collections.Hashtable{{"powerupsNum", purchaseAmount}});
				}
				else if(consumableType == Consumable.keys)
				{
					NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
				}
				NotificationCenter.DefaultCenter.PostNotification(this, "UpdateGrabberData");
				App.Player.SaveState();
				break;
		}
	}
	
	void feedbackFadeOutComplete()
	{
		// The Unity object check skips the hide once the overlay has been destroyed.
		if(feedbackOverlay)
		{
			NGUITools.SetActive(feedbackOverlay, false);
		}
	}
	
	void setPurchaseSprite()
	{
		switch(consumableType)
		{
			case Consumable.keys:
				purchasedItemSprite.spriteName = "key_icon";
				break;
			case Consumable.powerups:
				purchasedItemSprite.spriteName = "powerup_icon";
				break;
		}
		// Resizes the sprite to the chosen icon's native size; for a consumable other than keys or
		// powerups, the previous sprite name stays.
		purchasedItemSprite.MakePixelPerfect();
	}
	
	#endregion
}
