using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreViewUI : MonoSingleton<StoreViewUI>
{	
	#region INSPECTOR FIELDS
	[SerializeField] private StoreReceiptQueue storeReceiptQueue;

	[SerializeField] private StoreClubReceiptDisplay clubPointsReceipt;
	
	[SerializeField] private BonusImpulseWindow vipUpsell;
	
	[SerializeField] private GameObject purchaseFailedMessage;
	
    [SerializeField] private GameObject OutOfCreditsMessageWindow;
    
	
	[SerializeField] private GameObject WatchVideosWindow;

	[SerializeField] private CouponDisplay couponWindow;

	[SerializeField] private GeneralStoreMessagePopup MessagePopup;
	
	[SerializeField] private Camera StoreCamera;
	
	[SerializeField] private StoreTabs storeTabs;
	
	[SerializeField] private GameObject storeWindow;
	
	[SerializeField] private ExternalStoreWindowControl externalWindowControl;

	[SerializeField] private CameraOperator camOperator;

	#endregion
	#region private vars
	public static bool ShowStoreWindowAfterReceipts = true;

	public static Consumable CurrentTab
	{
		get
		{
			return Instance.storeTabs.CurrentTab;
		}
	}


    private CameraOperator _StoreCameraOperator;
    private CameraOperator StoreCameraOperator {
        get {
            if(null == this._StoreCameraOperator) {
                this._StoreCameraOperator = this.StoreCamera.GetComponent<CameraOperator>();
            }
            return this._StoreCameraOperator;
        }
    }

	/// <summary>
	/// The store starts hidden, with its camera operator and camera both turned off.
	/// </summary>
	void Start()
	{
		this.StoreCameraOperator.TurnOffImmediate();
		
		this.ShowStoreWindowUI(false);
		
		NGUITools.SetActive(this.StoreCamera.gameObject, false);
	}
	#endregion
	
	public void UpdatePackages()
	{
	}
	
	 #region PUBLIC API - TVM
	public bool StoreCameraActive()
	{
		return this.StoreCamera.gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Turns the camera on only once and forces a landscape layout out of portrait. The opened
	/// notification goes out on every call.
	/// </summary>
	private void EnableStoreCamera()
	{	
		if(!this.StoreCameraActive())
		{
			camOperator.TurnOn();
			
			NGUITools.SetActive(this.StoreCamera.gameObject, true);
			
			if(UISavedLayoutsManager.Instance != null)
			{
				if(UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Landscape);
				}
				else if (Screen.orientation == ScreenOrientation.LandscapeLeft)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				else if (Screen.orientation == ScreenOrientation.LandscapeRight)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
			}
		}
		
		this.NotifyStoreOpened();
	}
	
	/// <summary>
	/// The single method to use to open the Store, though the individual ShowX methods are different
	/// to handle the concrete purchase flow, they use this call to present the Store.
	/// </summary>
	/// <param name="tab">User selects which tab to be on when store opens</param>
	public void OpenStore(Consumable tab = Consumable.credits)
	{
		this.EnableStoreCamera();
		
		if( MonoSingleton<SoundManagerLocal>.Instance )
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound( SoundType.WIN_TINY03 );
		}
		
		NGUITools.SetActive(this.storeWindow, true); 
		
		storeTabs.SwitchToTab(tab);
	}

	private void NotifyStoreOpened()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnStoreOpened");
	}
	
	/// <summary>
	/// Closes the store.
	/// This is triggered by the Close Button react on STORE CAMERA HIDDEN Lock in the Invoke chain
	/// </summary>
	public void CloseStore()
	{
		// Stops at once if the camera operator refuses to turn off, so no close notification is
		// posted and the orientation is left as is.
		if (!StoreCameraOperator.TurnOff()) 
		{
			return;
		}

        NotificationCenter.DefaultCenter.PostNotification(this, "OnStoreClose");

        if(UISavedLayoutsManager.Instance != null)
        {
            // Orientation is handed back to auto-rotate only when a layout manager exists.
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
	}
	#endregion
	#region QUEUE	
	/// <summary>
	/// Queues an external window so that the Store Camera is in front of it. 
	/// </summary>
	/// <param name='originalWindow'>
	/// The window to be queued into the Store window manager
	/// </param>
	public void QueueWindow(GameObject originalWindow)
	{
		// an imperfect solution but one that will work for closeout
		var temp = this.externalWindowControl.GetDuplicateWindow(originalWindow);
		
		this.EnableStoreCamera();
		
		StoreWindowManager.Instance.Add(temp);
	}		
	#endregion
	#region UI VIEWS
	public void ShowStoreWindowUI(bool isActive)
	{
		// Does nothing when the state already matches, so the stat view is hidden only on a real
		// change.
		if(storeWindow.activeSelf == isActive)
		{
			return;
		}
		
        MonoSingleton<StatViewDisplay>.Instance.ShowStatView(false);

		NGUITools.SetActive(storeWindow, isActive);
	}

	public void ShowNotification(string message, PromptType prompt = PromptType.OK, bool messageIsLocalizationKey = false)
	{
		this.EnableStoreCamera();

		MessagePopup.Setup(message, prompt, messageIsLocalizationKey);
		StoreWindowManager.Instance.Add(this.MessagePopup.gameObject);
	}
	
	public void ShowWatchVideosWindow()
	{
		this.EnableStoreCamera();
		
		StoreWindowManager.Instance.Add(this.WatchVideosWindow);
	}
	
	public GameObject GetCouponWindow()
	{
		return couponWindow.gameObject;
	}

	public void ShowCoupon(pririto.storage.utils.Coupon coupon)
	{
		this.EnableStoreCamera();
		couponWindow.Show(coupon);
	}

	/// <summary>
	/// Opens the coupon window on the player's first coupon.
	/// </summary>
	public void OpenCoupon()
	{
		ShowCoupon(App.Player.Coupons[0]);
	}

	public void ShowOutOfCredits()
	{
		this.EnableStoreCamera();		
		StoreWindowManager.Instance.Add(this.OutOfCreditsMessageWindow);
	}
	
	public void ShowPurchaseFailed()
	{
		// The store window comes back after the failure popup only if the store was open when the
		// purchase failed.
		ShowStoreWindowAfterReceipts = this.StoreCameraActive();

		this.EnableStoreCamera();
		
		if (MonoSingleton<SoundManagerLocal>.Instance) 
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.FAILED_PURCHASE);
		} 
		else 
		{
			Debug.LogError("SoundManagerLocal instance is missing");
		}
		
		if(StoreWindowManager.Instance)
		{
			StoreWindowManager.Instance.Add(purchaseFailedMessage);
		}
		else
		{
			Debug.LogError("StoreWindowManager instance is missing");
		}
		
		
	}
	
	public void ShowReceipts(PurchaseModel purchased, bool showStoreAfter = true)
	{
		this.ShowReceipts(purchased.EasyAmountsList, showStoreAfter);
	}

	public void ShowReceipts(List<ConsumableAmountPair> ezAmounts, bool showStoreAfter = true)
	{		
		// An empty list shows nothing and leaves ShowStoreWindowAfterReceipts unchanged.
		if(ezAmounts.Count <= 0 )
		{
			return;
		}
		
        ShowStoreWindowAfterReceipts = showStoreAfter;
		this.EnableStoreCamera();
		storeReceiptQueue.ShowStoreReceipts(ezAmounts);
	}

	public void ShowClubPointsGained(int amount)
	{
		// Players new to clubs get no club points receipt.
		if( UIClub.UserIsClubsNoob)
		{
			return;
		}
		
		this.clubPointsReceipt.ShowPointsGained(amount);
	}
	
	public void ShowScratchCard(PurchaseModel purchase, ScratchCardType scratchCardType)
    {
		this.scratchCard.SetUpScratcher(purchase, scratchCardType);
		StoreWindowManager.Instance.Add(this.scratchCard.gameObject);
    }
	
	public void ShowVipWindow()
	{		
		this.EnableStoreCamera();
		
		StoreWindowManager.Instance.Add(this.vipUpsell.gameObject);
	}
	#endregion	
	#region UTILITY METHODS TVM	

	public ConsumableAmountPair[] testStoreReceipts;
	public ScratchCard scratchCard;
	
	//temporary function to test out multiple store receipts in the queue
	public void OpenStoreReceiptTest()
	{
		List<ConsumableAmountPair> eazyAmounts = new List<ConsumableAmountPair>();
		for(int i = 0; i < this.testStoreReceipts.Length; ++i)
		{
			var consAmount = this.testStoreReceipts[i];
			consAmount.Value = (decimal) i*1000;
			eazyAmounts.Add(consAmount);
		}
		storeReceiptQueue.ShowStoreReceipts(eazyAmounts);
	}
	
	/// <summary>
	/// Updates the UIGrid part of the prefab scrollview, because of a
	/// and issue in NGUI 
	/// </summary>
	public void RefreshTabs()
	{
		this.storeTabs.RefreshTabContents();
	}
	#endregion
}
