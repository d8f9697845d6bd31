/*
 * Displays one timed offer. SetCurrentSale fills the description, credits and price labels, hooks
 * both purchase buttons once and activates the window. After that, Update refreshes the countdown
 * every 30th frame. When the sale stops being valid, the window hides itself and reports the
 * expiry to the sales controller. One button opens the credits store; the other buys the product
 * tied to the current sale.
 */
using System;
using UnityEngine;


using Com.EpixCode.Util.Events.EpixEvents;

public class LimitedTimeOfferWindow : MonoBehaviour
{
	public const string PurchaseSaleEvent = "OnPurchaseClicked";
	public const string PurchasePricePointEvent = "OnPurchasePointClicked";
	[SerializeField]
	private UILabel saleDescriptionLabel;
	[SerializeField]
	private UILabel countDownLabel;
	[SerializeField]
	private UILabel creditsAmountLabel;
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private GameObject purchaseButtonOne;
	[SerializeField]
	private GameObject purchaseButtonTwo;
	
	// Variables for the Handling of Count Down
	private Sale currentSale;
	private int currentFrame = 0;
	/// <summary>
	/// Shared by every instance; at 60 frames per second this gives a countdown update every half
	/// second.
	/// </summary>
	private static int framesToSkip = 30; // skip so many frames until the next update	
	
	private bool registered;
	
	private void OnDestroy()
	{
		UnregisterListeners();
	}
		
	void Update()
	{
		currentFrame++;
		if(currentFrame%framesToSkip == 0)
		{
			// Resetting keeps the counter small; the modulo check still fires on every 30th call.
			currentFrame = 0;
			RefreshTimer();
		}
		
	}
		
	public void SetCurrentSale(Sale sale)
	{
		currentSale = sale;		
		Refresh();
		// Guarded by the registered flag, so repeated SetCurrentSale calls do not add duplicate
		// handlers.
		RegisterListeners();
		NGUITools.SetActive(gameObject,true);
		
	}
	private void Refresh()
	{   
		if(currentSale == null || !currentSale.IsTimedSale)
			return;
		if(saleDescriptionLabel)
		{
			// The localized template's {0} receives the price point, so a price point of 4.99
			// yields text such as "Make any $4.99+ purchase ...".
			saleDescriptionLabel.text = string.Format(GetDescriptionForLimitedTimeOffer(currentSale.saleType), currentSale.pricePoint);
		}
		if(creditsAmountLabel)
		{
			// The "##,###" format adds group separators and no decimals, so 12500 prints as
			// 12,500, while zero prints as an empty string.
			creditsAmountLabel.text = TimedSalesHandler.Instance.GetCreditsFromPricePointPackage(currentSale).ToString("##,###");
		}
		if(priceLabel)
		{
			priceLabel.text = string.Format("{0} ${1}",Localization.Localize("for_upper", string.Empty),currentSale.pricePoint.ToString("##,##.##"));
		}
		RefreshTimer();
	}
	
	private void RefreshTimer()
	{
		if(currentSale == null)
			return;
		// An invalid sale hides the window and notifies the controller before any label is
		// touched; the return stops the countdown from being written afterwards.
		if(!currentSale.Valid)
		{
			NGUITools.SetActive(gameObject,false);
			SalesController.Instance.SaleExpired();
            return;
		}
		if(countDownLabel)
		{
			TimeSpan remainingTime = currentSale.RemainingTime; 
			
			if(remainingTime.TotalSeconds > 0)
			{
				// Minutes and seconds are zero-padded by hand, so 4 minutes 7 seconds reads 04:07.
				var remainingMinutes = remainingTime.Minutes > 9 ? remainingTime.Minutes.ToString() : string.Format("0{0}", remainingTime.Minutes);
				var remainingSeconds = remainingTime.Seconds > 9 ? remainingTime.Seconds.ToString() : string.Format("0{0}", remainingTime.Seconds);
				countDownLabel.text = string.Format("{0}:{1}", remainingMinutes, remainingSeconds);		
			}
			else
			{
				// timer expires
				countDownLabel.text = Localization.Localize("Expired", "Expired");

			}
		}
		
	}
	
	void RegisterListeners()
	{
		// Handlers are added at most once per instance.
		if(registered)
			return;
		this.AddEventListener(PurchaseSaleEvent, purchaseButtonOne, OnPurchaseSale, 1);
		this.AddEventListener(PurchasePricePointEvent, purchaseButtonTwo, OnPurchasePointSale, 1);
		registered = true;
	}
	private void UnregisterListeners()
	{
		if(purchaseButtonOne != null )
		{
			this.RemoveEventListener(PurchaseSaleEvent, purchaseButtonOne, OnPurchaseSale);
		}
		if(purchaseButtonTwo != null )
		{
			this.RemoveEventListener(PurchasePricePointEvent, purchaseButtonTwo, OnPurchasePointSale);
		}
	}
	void OnPurchaseSale(IEventObject clickedObject)
	{
		StoreController.Instance.ShowBuyWindow(Consumable.credits);
	}
	void OnPurchasePointSale(IEventObject clickedObject)
	{
		// Buys the product id that the sales controller maps from the current sale.
		PurchaseProxy.Purchase(SalesController.GetPurchaseIdBySale(currentSale));
	}
    
	private string GetDescriptionForLimitedTimeOffer(SaleType saleType)
	{
		// Returns a localized template keyed by sale type, with the English text as fallback;
		// unlisted types get a not-implemented text.
		switch(saleType)		
		{
			case SaleType.TimedSale1_extraBalls:			
				return Localization.Localize("lto_5balls_desc","Make any ${0}+ purchase\nand unlock FREE +5 Balls\nfor 30 minutes.");
			case SaleType.TimedSale2_2xXP:			
				return Localization.Localize("lto_2xXP_desc","Make any ${0}+ purchase\nand unlock 2X XP for 1 hour.\nLevel Up 2X quicker!");
			case SaleType.TimedSale3_UnlockRooms:			
				return Localization.Localize("lto_unlockAllRooms_desc","Make any ${0}+ purchase and\nunlock all rooms for 2 hours.");
			case SaleType.TimedSale4_OpenChest:			
				return Localization.Localize("lto_openChestsForFree_desc","Make any ${0}+ purchase and open\nchests for FREE for one hour");
			case SaleType.TimedSale5_3xFreeDaubs:			
				return Localization.Localize("lto_3xFreeSpace_desc","Make any ${0}+ purchase\nand get 3X FREE SPACE at\nthe start of every game.");
			case SaleType.TimedSale6_2xCollectionChance:			
				return Localization.Localize("lto_2xCollectionChance_desc","Make any ${0}+ purchase to get 2X\nchance to get Collection Items in Chests");
			case SaleType.TimedSale7_2xCollectionReward:			
				return Localization.Localize("lto_2xCollectionReward_desc","Make any ${0}+ purchase and get\n2X Collection Rewards for 2 hours.");									
			default:				
				return Localization.Localize("not_implemented_lower","Not implemented");
				
		}
	}
}
