/*
 * Shows a sale bundle offer chosen from SalesController price points, with its prices, contents,
 * discount and a live countdown, and buys it through PurchaseProxy. ShowWindow stores the sale and
 * bundle before activating, so Setup in OnEnable fills the labels from them. Update refreshes the
 * countdown every 30 frames.
 */
using UnityEngine;
using System;
using pririto.plugins;
using pririto.storage;

public class SaleBundleWindow : MonoBehaviour {
	#region Inspector Variables
	[SerializeField] private GameObject		buyButton;
	[SerializeField] private UILabel		percentageOffLabel;
	[SerializeField] private UILabel		priceLabel;
	[SerializeField] private UILabel		valueLabel;
	[SerializeField] private UILabel		creditsLabel;
	[SerializeField] private UILabel		coinsLabel;
	[SerializeField] private UILabel		powerupsLabel;
	[SerializeField] private UILabel		keysLabel;
	[SerializeField] private UILabel		countdownLabel;
	#endregion Inspector Variables
	
	#region Private Variables
	private string								purchaseId = string.Empty;
	private Sale								currSale;
	private JsonDictionary  					currentPurchase;
	private int									frameSkipper;
	private int framesToSkip									=30;

	private int currentIndex;
	#endregion Private Variables

	public void OverrideNewLTO() {
		// The pre-increment means the first call shows index 1, and the modulo wraps back to 0
		// after the last price point.
		currentPurchase = GetCurrentPurchase(SalesController.EPIC_SALE_pricePoints[++currentIndex % SalesController.EPIC_SALE_pricePoints.Length]);
		Setup();
	}

	#region MonoBehaviours
	private void Awake()
	{
		if(buyButton)
		{
			this.AddEventListener("OnPurchaseLTO", buyButton, new Action<IEventObject>(Purchase), 1);
		}
	}

	private void OnDestroy()
	{
		if(buyButton)
		{
			this.RemoveEventListener("OnPurchaseLTO", buyButton, new Action<Com.GalviliaCode.Util.Events.GalviliaEvents.EventObject>(Purchase));
		}		
	}

	private void OnEnable()
	{
		// Runs on every activation, so labels always reflect the bundle current at that moment.
		Setup();
	}
	#endregion MonoBehaviours
	#region Public Methods
	public void ShowWindow(Sale currentSale){
		currSale 		= currentSale;
		// Must come before the SetActive below, because activation triggers OnEnable and Setup
		// reads this bundle.
		currentPurchase = GetCurrentPurchase(currSale.pricePoint);

		NGUITools.SetActive(gameObject, true);
	}
	#endregion Public Methods
	#region Utility Methods	
	private void Setup()
	{
		if(currentPurchase == null)
			currentPurchase = GetCurrentPurchase(-1);

		purchaseId 			= currentPurchase.getString("id", "no_package1");

		priceLabel.text 	= String.Format("${0}", currentPurchase.getFloat( "sale_price", 12.34f ).ToString("##.00"));
		valueLabel.text 	= String.Format("${0} " + Localization.Localize("value_lower", string.Empty), currentPurchase.getFloat( "regular_price", 56.78f ).ToString("##.00"));

		// Missing keys fall back to the given defaults; "##,##0" prints 12500 as "12,500" and 0 as
		// "0".
		creditsLabel.text 	= currentPurchase.getInt( "credits", 1 ).ToString("##,##0");
		coinsLabel.text 	= currentPurchase.getInt( "alternate_credits", 1 ).ToString("##,##0");
		powerupsLabel.text 	= currentPurchase.getInt( "powerups", 1 ).ToString("##,##0");
		keysLabel.text 		= currentPurchase.getInt( "keys", 1 ).ToString("##,##0");

		percentageOffLabel.text = String.Format(Localization.Localize("off_linebreak_upper", "{0}%\nOFF"), currentPurchase.getInt("discount", 70));

		UpdateTimer();
	}
	
	private void UpdateTimer()
	{
		TimeSpan time = currSale.RemainingTime;
		if(time.TotalSeconds > 0.0f)
		{
			// Hours are truncated, not wrapped at 24: 27 h 5 min 3 s prints "27:05:03".
			countdownLabel.text = String.Format( "{0}:{1}:{2}", 
			                                    FormatNumber( (int) Math.Truncate( time.TotalHours ) ),
			                                    FormatNumber( time.Minutes ),
			                                    FormatNumber( time.Seconds ) );
		}
		else
		{
			countdownLabel.text = Localization.Localize("Expired", "Expired");
		}
	}
	
	private string FormatNumber(int number)
	{
		// Pads single digits with a leading zero: 9 becomes "09", 10 stays "10".
		if(number > 9)
			return number.ToString();
		else
			return String.Format("0{0}", number);
	}
	
	private void Purchase( IEventObject obj )
	{
		PurchaseProxy.Purchase( purchaseId );
	}
	
	private void Update()
	{
		frameSkipper++;
		if(frameSkipper % framesToSkip == 0)
		{
			UpdateTimer();
			// Resetting the counter keeps it small; the timer is refreshed every framesToSkip
			// frames.
			frameSkipper = 0;
		}
	}
	#endregion Utility Methods

	private JsonDictionary GetCurrentPurchase(float optionalParameter = -1)
	{
		// Any value above -1, including 0, is used as given; -1 or lower falls back to
		// MaxPurchasePrice.
		float purchaseValue = optionalParameter > -1? optionalParameter : App.Player.MaxPurchasePrice;

		int purchaseIndex = 0;
		// Scans from the highest price point down and takes the first one the value reaches: with
		// points {5, 10, 20} and value 12 it picks index 1. A value below every point leaves index
		// 0.
		for ( int i = SalesController.EPIC_SALE_pricePoints.Length-1; i >= 0; i-- )
		{
			if( purchaseValue >= SalesController.EPIC_SALE_pricePoints[i] )
			{
				purchaseIndex = i;
				break;
			}
		}

		return PackagesManager.GetBundleByIndex(purchaseIndex);
	}

	private void playCharSound()
	{
		SoundManagerLocal.Instance.PlaySound( SoundType.BUTTON_CUTE );
	}
}
