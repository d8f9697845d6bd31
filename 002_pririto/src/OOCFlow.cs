using UnityEngine;


/// <summary>
/// Manages the flow of commands after a player runs out of coins.
/// </summary>

public class OOCFlow : MonoBehaviour
{
	
	[SerializeField]
	private bool logDebug = false;
	
	public const string WhaleFlow = "WhaleFlow";
	public const string PurchaserFlow = "PurchaserFlow";
	public const string NonPurchaserFlow = "NonPurchaserFlow";
	
	/// <summary>
	/// Found lazily in the scene and may be null, which Show checks.
	/// </summary>
	private static OOCFlow instance;
	
	public static OOCFlow Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<OOCFlow>();
			}
			return instance;
		}
	}
	
	//Whether we are showing the flow. We don't want to surface it if we are already showing it.
	private bool showing = false;
	
	private bool ShowAd = false;
	private bool showDisplayAd = false;
	public bool ShowDisplayAd { get { return showDisplayAd; } }
	
	//Whether the out of credits flow was just flagged to be shown, and is waiting to surface all the window once the store is closed
	private bool OOCFlowWaitingForStoreClose = false;
	
	//The amount of money the player had on the store opening, used to know if the payer has bought
	private decimal initialPlayerAmount;
	
	private void Awake()
	{
		// Receives "OnStoreClose" by message name, so the method name must not change.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}
	
	/// <summary>
	/// Displays the chain of messages to the player after they have exhausted their original amount of money.
	/// </summary>
	public static void Show()
	{
		if (Instance == null)
			return;
		
		if(Instance.showing)
			return;
		
		// A consolation award, when shown, takes the place of this whole flow.
		Instance.showing = !ConsolationAward.TryShowConsolation();
		
		if ( !Instance.showing )
			return;
		
		MonoSingleton<StoreController>.Instance.ShowOutOfCreditsMessage(false, true);
		
		// Starting credits, so that a purchase can be detected when the store closes.
		Instance.initialPlayerAmount = App.Player.credits;
		
		Instance.showDisplayAd = true;
		
		Instance.OOCFlowWaitingForStoreClose = true;
	}
	
	///
	///Waits for the store to be closed to know whether the state machine should continue.
	///
	private void OnStoreClose()
	{
		// Any credit gain while the store was open ends the flow without an ad or popups.
		if ( App.Player.credits > initialPlayerAmount )
		{
			CancelFlow();
			return;
		}
		
		if (OOCFlowWaitingForStoreClose)
		{
			
			
			// Runs once per flow, since DisplayAd clears its own flag.
			DisplayAd();
			
			if ( logDebug ) Debug.Log("OOCFlow - OnStoreClose");

			if (MoreGamesBonusManager.CanShowMoreGames)
			{
				MoreGamesBonusManager.Instance.OpportuneRefresh();
				ConnectionlessPopupManager.EnableWindow<MoreGamesPopup>(ThrottlingChannel.POPUP,true );
			}
			
			if ( logDebug ) Debug.Log("OOCFlow - Show bonus collect countdown in OOC flow");
			ConnectionlessPopupManager.EnableWindow<BonusCollectCountdown>(ThrottlingChannel.HIGHEST_POPUP, true);
			
			OOCFlowWaitingForStoreClose = false;
		}

		// Reset on every store close, so a store opened outside the flow also clears showing.
		showing = false;
	}
	
	public void DisplayAd()
	{
		if ( !Instance.showDisplayAd )
			return;
		
		AdsWrapper.ShowInterstitial(InterstitialContext.OOCFLOW);
		
		Instance.showDisplayAd = false;
	}
	
	public void CancelFlow()
	{
		this.showDisplayAd = false;
		this.OOCFlowWaitingForStoreClose = false;
		this.showing = false;
	}

	/// <summary>
	/// Never returns WhaleFlow.
	/// </summary>
	public static string FlowToShow()
	{
		if ( !AdsWrapper.IsPurchaser() )
			return NonPurchaserFlow;
		else
			return PurchaserFlow;
	}
	
	private bool justOOC = false;
	
	/// <summary>
	/// Not called here. The first call stores 1 but returns 0; later calls add one only while
	/// justOOC is set.
	/// </summary>
	private int IncrementTimesOOC()
	{
		int times = 0;
		
		if ( PlayerPrefs.HasKey("times_ooc") )
		{
			times = PlayerPrefs.GetInt("times_ooc");
			
			if ( justOOC )
				times++;
			
			PlayerPrefs.SetInt("times_ooc", times);
		}
		else
		{
			PlayerPrefs.SetInt("times_ooc", 1);
		}
		
		PlayerPrefs.Save();
		
		return times;
	}
}
