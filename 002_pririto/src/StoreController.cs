using System.Collections.Generic;
using System;
using System.Linq;
using pririto.storage;
using System.Collections;
using UnityEngine;

public class StoreController : MonoSingleton<StoreController>
{	
	private bool ShowBuyWindowAfterOOC = false;
	
	public const string FREE_PACKAGE_ID = "FREE_PACKAGE_1";
	
	/// <summary>
	/// Reports true while no controller instance is found, so logging stays on before the singleton
	/// exists.
	/// </summary>
	public static bool LogDebug
	{
		get
		{
			if( Instance == null )
			{
				return true;
			}
			return Instance.debug;
		}
	}
	
	[SerializeField]
	[Tooltip("Turn on extended debug log information, and enable the many hotkeys (Q W E R T Y U I O P)")]
	protected bool debug = false;

    // Should generally remain the most expensive minimum amount
	private static float minimumPreferredPurchase = 19.99f;
	
	/// <summary>
	/// True only for a player with no purchase total above zero who has not yet been flagged as
	/// given the free item.
	/// </summary>
	public static bool ShouldShowFreeItem
	{
		get
		{
			return App.Player.TotalPurchase <= 0 
					&& PlayerPrefs.GetInt("player_got_free_item", 0) < 1;
		}
	}

	#region API
    // for hitting on the button, no force refresh
#region LOBBY_ENTRY
    public void UpdateStore()
	{
		MonoSingleton<StoreViewUI>.Instance.RefreshTabs();
	}    
	
	public void ShowBuyWindow(Consumable tab = Consumable.credits)
	{
		StoreViewUI.Instance.OpenStore( tab );
	}    
#endregion

	/// <summary>
	/// Both parameters are ignored; the buy window is always set to follow once
	/// ResumeAfterOutOfCredits is called.
	/// </summary>
	public void ShowOutOfCreditsMessage(bool showCouponAfter = false,  bool showBuyWindowAfter = false)
	{
		StoreViewUI.Instance.ShowOutOfCredits();
        this.ShowBuyWindowAfterOOC = true;
	}
    
    /// <summary>
    /// Clears the flag either way, so one out-of-credits message opens the buy window at most once.
    /// </summary>
    public void ResumeAfterOutOfCredits()
    {
        if(this.ShowBuyWindowAfterOOC)
        {
            this.ShowBuyWindow(Consumable.credits);
        }
        this.ShowBuyWindowAfterOOC = false;
    }
	
	public void ShowNotification(string message, PromptType prompt = PromptType.OK, bool messageIsLocalizationKey = false)
	{
		StoreViewUI.Instance.ShowNotification(message, prompt, messageIsLocalizationKey);
	}

	public void ShowCoupon(pririto.storage.utils.Coupon coupon)
	{
		StoreViewUI.Instance.ShowCoupon(coupon);
	}

	public void ShowWatchVideosWindow()
	{
		StoreViewUI.Instance.ShowWatchVideosWindow();		
	}
	
	public void ShowVipWindow()
	{
		StoreViewUI.Instance.ShowVipWindow();		
	}
    #endregion

#region HANDLE PURCHASE
    public static void HandlePurchaseFailed(NativePurchase p)
    {
        StoreViewUI.Instance.ShowPurchaseFailed();
    }

    public static void HandlePurchased(PurchaseModel p)
    {
        if( StoreController.LogDebug )
        {
            Debug.Log("StoreController.HandlePurchased: " + p);
        }

        // In the editor the purchase is handled one second later through a coroutine; on devices
        // it is handled at once.
        if( Application.isEditor )
        {
            Instance.StartCoroutine(Instance.WaitAndDoHandlePurchase(p));
        }
        else
        {
            Instance.DoHandlePurchase(p);
        }
    }

    private IEnumerator WaitAndDoHandlePurchase(PurchaseModel p)
    {

        yield return new WaitForSeconds(1f);

        DoHandlePurchase(p);
    }
    
	/*
	 * This method is Pivotal in the purchase Flow
	 */
	private void DoHandlePurchase(PurchaseModel p)
	{
		// refresh everything that might have changed.
		StoreViewUI.Instance.RefreshTabs();
		
		// send out a Notification first for the stuff that throwing UI wrenches in the works
		NotifyPurchaseCompleted();
		
		// Everything onwards relates to concrete purchasing flow, which is not relevant for methods
		if(p.PurchaseType == Consumable.special)
		{
			// Special purchases stop after the refresh and notification, so they never get
			// receipts, VIP upsell or scratch cards.
			return;
		}
		
		// Create the receipts and load them for display
		DisplayReceipts(p);
	}
	
    private void NotifyPurchaseCompleted()
	{
		NotificationCenter.DefaultCenter.PostNotification(Instance, "OnPurchaseCompleted");
	}
#endregion
	
	#region MODELS
    public PurchaseModel FindLastPurchase()
	{
		string lastId = App.Player.MaxItemPurchased;

		// Only a single space counts as no purchase; any other id falls through to the package
		// lookup.
		if( lastId == " " )
		{
			return null;
		}
		
		JsonDictionary jPayload = PackagesManager.GetPackageById( lastId );
		if( jPayload != null )
		{
			return new PurchaseModel( jPayload );
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Takes the first credits package, prices it at zero and renames it to FREE_PACKAGE_ID. An
	/// empty package list throws here.
	/// </summary>
	public PurchaseModel GetFreeNewUserPackage()
	{
		var firstPackage = TranslatePackages(Consumable.credits)[0];
		
		firstPackage.SalePrice = 0.0f;
		firstPackage.Id = FREE_PACKAGE_ID;

		return firstPackage;
	}

	/// <summary>
	/// The flag is saved before the receipts show, so ShouldShowFreeItem turns false even if later
	/// steps fail.
	/// </summary>
	public void RedeemFreePackage(PurchaseModel freebie)
	{
		App.Player.AddCredits(freebie.Credits, true);
		
		PlayerPrefs.SetInt("player_got_free_item", 1);
		PlayerPrefs.Save();
		
		ScratchCardHandler.Instance.ProcessPurchase(ref freebie);
        this.DisplayReceipts(freebie);
        ServerHandler.Instance.RequestDataFlush(false);
		
		StoreController.Instance.UpdateStore();
	}
	
	#endregion
	
	#region DISPLAY PACKAGES
	
	/// <summary>
	/// The main call to get the IAP price points for the GUI.  This call will filter and return a list
	/// to display. You *shouldn't* use this method. Please see GetNearestPackagesToPrice and
	/// GetNearestPackageToAmount
	/// </summary>
	/// <returns>The display packages</returns>
	/// <param name="con">The Consumable type requested</param>
	/// <param name="numPackagesToGet">a Count</param>
	/// <param name="preference">Filter by preference</param>
	public List<PurchaseModel> GetDisplayPurchases (Consumable con, int numPackagesToGet, PackagePreference preference = PackagePreference.DEFAULT)
	{	
		var allPackagesList = TranslatePackages(con);
		
		var currentPackages = new List<PurchaseModel>();

		switch(preference)
		{
			case PackagePreference.LAST_PURCHASE:
				// Never centres below minimumPreferredPurchase; a last purchase of 4.99 is treated
				// as 19.99.
				currentPackages = PullNearestPackagesFromList(allPackagesList, 
					Mathf.Max(App.Player.LastPurchasePrice, StoreController.minimumPreferredPurchase), 
					numPackagesToGet);
			
				break;
			
			case PackagePreference.NEXT_VIP_LEVEL:
				// The target is floored and then lowered by 0.01 so a package priced just under
				// the next VIP amount counts; 25.00 gives 24.99.
				if(!VipHandler.Instance.IsMaxLevel())
				{
					currentPackages = PullNearestPackagesFromList(allPackagesList, 
																	Mathf.Floor(VipHandler.Instance.AmountNeededForNextVIPLevel()) - 0.01f, 
																	numPackagesToGet, true);
				}
				else
				{
					currentPackages = PullNearestPackagesFromList(allPackagesList, 
						App.Player.LastPurchasePrice, 
						numPackagesToGet);
			
				}

				break;
		}
		
		if(LogDebug)
		{
        	var debugString = string.Format("GetDisplayPackages({0}, {1}, {2}) returning [", con, numPackagesToGet, preference);
		    foreach(var p in currentPackages)
			{
        		debugString += p.ToString();
			}
		    debugString += "]";
			Debug.Log(debugString);
		}
		
        return currentPackages;
	}
	
	public PurchaseModel GetNearestPackageToAmount(int credits)
	{
		var allPackagesList = TranslatePackages(Consumable.credits);
		
		// Takes the first package with at least the wanted credits, so the result depends on list
		// order. If none reaches the amount, the closest one is used; an empty list throws in
		// Aggregate.
		var retVal =  allPackagesList.FirstOrDefault<PurchaseModel>(p=>(p.Credits >= credits));

		if( retVal == null )
		{
			retVal = allPackagesList.Aggregate((x, y) => Math.Abs((x.Credits-credits))
                < Math.Abs((y.Credits-credits)) ? x : y);
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Gets the package based on a target price (the next best price for purchase)
	/// </summary>
	public PurchaseModel GetTargetPackageToPrice( Consumable consumable, float priceTarget )
	{
		var allPackagesList = TranslatePackages(consumable);
		
		foreach( var p in allPackagesList )
		{
			// A zero TargetSalePrice excludes a package. When none qualifies, the last one is
			// returned, and an empty list throws.
			if( p.TargetSalePrice != 0 && priceTarget < p.TargetSalePrice )
			{
				return p;
			}
		}

		return allPackagesList[allPackagesList.Count - 1];
	}
	
	public static List<PurchaseModel> GetNearestPackagesToPrice( Consumable consumable, float priceTarget, int numToReturn )
	{
		var allPackagesList = TranslatePackages(consumable);

        return PullNearestPackagesFromList(allPackagesList, priceTarget, numToReturn);
	}
	
	/*
	 * This is an all purpose filter for ranked IAP packages.  The problem is 
	 * that if everything was named perfectly and we could rely on apple's packages
	 * all the time, this would be much more simple. But having complications with
	 * project management and given the variety of ways in which IAP can be presented,
	 * we need some specific filters to enable and disable offers
	 */
	private static List<PurchaseModel> PullNearestPackagesFromList(
		List<PurchaseModel> packageCollection, float priceTarget, int numToDisplay, bool preferredIsCheapestPackage = false )
	{	
		// Takes the first package priced at or above the target, so the list is taken to be in
		// ascending price order. Otherwise the closest price wins, and an empty list throws.
		var nearestPackage = packageCollection.FirstOrDefault(p => p.SalePrice >= priceTarget);
		
		
		if( nearestPackage == null )
		{
			nearestPackage = packageCollection.Aggregate((x, y) => Mathf.Abs(x.SalePrice-priceTarget)
                < Mathf.Abs(y.SalePrice-priceTarget) ? x : y);
		}

	    if(LogDebug)
		{
	        Debug.Log("GetNearestPackagesToPrice( " + nearestPackage.ToString() + " )");		
		}
		//Index of the nearest package
		var nearestIndex = packageCollection.IndexOf(nearestPackage);
		
		//From the nearest index get the other n in the collection centered on the above.
		var indexStart = nearestIndex + (numToDisplay/2);


        var indexEnd = nearestIndex- (numToDisplay/2);	
									
		
		//If the target index is at the very end of the list at the very beginning re-calculate
		//the start and end to ensure we get n items.
		if(preferredIsCheapestPackage)
		{
			// Makes the nearest package the first of the window instead of its centre.
			indexStart = nearestIndex + numToDisplay -1;
			indexEnd = nearestIndex;
		    if(LogDebug)
			{
				Debug.Log("preferredIsCheapestPackage run");	
			}
		}
		
		// The window slides back inside the list bounds. With 10 packages, nearest 9 and 3 to
		// show, it ends at 7 to 9.
		if(numToDisplay < packageCollection.Count)
		{
			while(indexEnd < 0)
			{
				indexEnd++;
				indexStart++;
			}

			while(indexStart >= packageCollection.Count)
			{
				indexEnd--;
				indexStart--;
			}
		    if(LogDebug)
			{
		        Debug.Log("numToDisplay(" + numToDisplay + ") < packageCollection.Count(" + packageCollection.Count + ") run");	
			}
			
			var newPackages = packageCollection.GetRange(indexEnd, numToDisplay);
			
			if(newPackages.Contains(nearestPackage))
			{
				//Ensure that the nearest package will be laid down last, covering the visible part of 
				//surrounding pack art.
				newPackages.RemoveAt(newPackages.IndexOf(nearestPackage));
				newPackages.Add(nearestPackage);
			}
				
			return newPackages;
		}
		else
		{
		    if(LogDebug)
			{
				Debug.Log("numToDisplay(" + numToDisplay + ") >= packageCollection.Count(" + packageCollection.Count + ") run");
			}
			
			// When there are no more packages than requested, the whole list comes back in its own
			// order.
			return packageCollection;
		}
	}
#endregion

    #region POSTPURCHASE FLOW

    protected void DisplayReceipts(PurchaseModel purchased)
    {
		if(LogDebug)
			Debug.Log(string.Format("DisplayReceipts -called- {0}", purchased.PurchaseType));
		
		// Receipts reopen the store window afterwards only if the store camera was already
		// showing.
		StoreViewUI.Instance.ShowReceipts(purchased, StoreViewUI.Instance.StoreCameraActive());
				
		if(LogDebug)
			Debug.Log(string.Format("DisplayReceipts -done- {0}", purchased.PurchaseType));

        if(purchased.ClubsApplied)
        {
			StoreViewUI.Instance.ShowClubPointsGained(purchased.ClubsContribution);
        }
		
		if(LogDebug)
			Debug.Log(string.Format("DisplayReceipts2 -done- {0}", purchased.PurchaseType));
		
		// Always queued after the receipts, so the VIP upsell follows every non-special purchase.
		StoreViewUI.Instance.ShowVipWindow();
		
        if( purchased.ScratchCardAmount > 0 )
        {
           StoreViewUI.Instance.ShowScratchCard(purchased, purchased.TypeOfScratchcard);
        }
    }

    #endregion
	
	#region UTILITY

    /// <summary>
    /// Builds fresh models from PackagesManager on every call. A null result gives an empty list,
    /// not null.
    /// </summary>
    public static List<PurchaseModel> TranslatePackages(Consumable c)
    {
        if(LogDebug)
            Debug.Log("TranslatePackages:enter for tab " + c);

        var sqlPackages = PackagesManager.GetPackages(c.ToString());

        if(sqlPackages == null)
        {
                Debug.Log("TranslatePackages: no packages available:exit");

        	return new List<PurchaseModel>();
        }

        List<PurchaseModel> acc = new List<PurchaseModel>();

        foreach(JsonDictionary d in sqlPackages)
        {
            var pm = new PurchaseModel(d);
            acc.Add(pm);
        }

        return acc;
    }
	
	/// <summary>
	/// Returns the IAP Price points, this is a hangover from befor we specifically 
	/// filled IAP packages.
	/// </summary>
	/// <returns>The available credit package price points.</returns>
	public static float[] GetAvailablePricePoints(Consumable consumable)
	{
		var allPackagesList = TranslatePackages(consumable);
		
		List<float> points = new List<float>();
		
		foreach(var p in allPackagesList)
		{
			// Free packages, those priced at zero, are left out of the price points.
			if(p.SalePrice > 0.0f)
			{
				points.Add(p.SalePrice);
			}
		}
		
		return points.ToArray();
	}
	
	#endregion
}
