using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.plugins;

public class VipRecognitionFriday : MonoBehaviour {
	#region Private Data Structures
	private enum TypeOfUser {
		NonBuyer,
		Buyer,
		Whale
	}
	#endregion

	#region Public Exposed
	[SerializeField]
	private bool debug;

	[SerializeField]
	private bool cheat;

	[SerializeField]
	private float updateIntervalSeconds = 30;
	#endregion
	#region Private Members
	private bool isInitialized;
	/// <summary>
	/// Starts negative so the first Update after the 5 s warm-up checks at once.
	/// </summary>
	private float LastCheckTime = -600f;
	#endregion

	#region Private properties

	static string futureGiftKey = "player_scheduled_friday_gift";

	/// <summary>
	/// Nearest credit package to 4.5, indexed at [0], so that lookup must return at least one
	/// package.
	/// </summary>
	private PurchaseModel FiveDollarPackage {
		get {
			return StoreController.GetNearestPackagesToPrice (Consumable.credits, 4.5f, 1)[0];
		}
	}

	private int FiveDollarCredits {
		get {
			return (int) System.Math.Min (FiveDollarPackage.Credits, int.MaxValue);
		}
	}

	private bool PlayerIsPurchaser {
		get {
			return AdsWrapper.IsPurchaser ();
		}
	}

	/// <summary>
	/// Local time, Friday between 07:00 and 17:59, since the check is Hour &lt;= 17.
	/// </summary>
	public static bool IsFridayMorning {
		get {
			return DateTime.Now.DayOfWeek == DayOfWeek.Friday && DateTime.Now.Hour >= 7 && DateTime.Now.Hour <= 17;
		}
	}

	private DateTime LastFridayGranted {
		get {
			string storedGrantDate = PlayerPrefs.GetString("last_friday_reward", string.Empty);
			if ( string.IsNullOrEmpty (storedGrantDate) )
			{
				// With no record the last grant is treated as 15 days ago, so the 6-day gap is
				// already met.
				return DateTime.UtcNow.AddDays(-15);
			}

			// Stored with the current culture's ToString and read back with it; one a change of
			// device locale leaves unreadable counts as missing.
			DateTime grantDate;
			if (!DateTime.TryParse(storedGrantDate, out grantDate)) return DateTime.UtcNow.AddDays(-15);
			return grantDate;
		}
		set {
			PlayerPrefs.SetString ("last_friday_reward", value.ToString ());
		}
	}

	private TimeSpan TimeSinceLastGranted {
		get {
			// The write stores UtcNow, so this difference is in UTC on both sides.
			return DateTime.UtcNow - LastFridayGranted;
		}
	}	
	#endregion
	#region Monobehaviour Methods

	void OnBonusCollected() {
		FridayGiftLogic ();
	}
	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnBonusCollected");
	}
	#endregion

	#region Initialization
	/// <summary>
	/// Raises the data ready event.
	/// </summary>
	void OnDataReady() {
		Initialize();
	}

	/// <summary>
	/// Initialize this game object.
	/// </summary>
	private void Initialize() {
		// Later data-ready events rerun the gift logic and do not register the listener again.
		if (isInitialized) {
			FridayGiftLogic ();
			return;
		}

		App.Purchases.addPurchaseListener (OnPurchaseCompleted, OnPurchaseFailed);
		isInitialized = true;
	}
	#endregion

	#region Purchasing
	/// <summary>
	/// Raises the purchase completed event.
	/// </summary>
	/// <param name="purchased">Purchased data</param>
	private void OnPurchaseCompleted(NativePurchase purchased) {
		string sku = purchased.Sku;
		FridayGiftLogic ();
	}
	
	/// <summary>
	/// Raises the purchase failed event.
	/// </summary>
	/// <param name="purchaseFailed">Purchase details</param>
	public void OnPurchaseFailed(NativePurchase purchaseFailed) {
	}
	#endregion

	#region Friday logic executables

	/// <summary>
	/// Shows the gift if appropriate.
	/// </summary>
	private void DoCheckFridayReward() {
		// && binds before ||, so cheat alone is enough.
		if (IsFridayMorning && VipRecognitionManager.PlayerIsWhale || cheat ) {
			if (TimeSinceLastGranted.Days >= 6 || cheat) {
				GrantFridayAward ();
			}
		}
	}

	/// <summary>
	/// Shows the friday gift and stores when it was granted
	/// </summary>
	private void GrantFridayAward() {
		StartCoroutine (WaitAndAward ());
		// The grant time is saved before the coroutine shows the popup a frame later.
		LastFridayGranted = DateTime.UtcNow;
	}

	private IEnumerator WaitAndAward() {
		yield return new WaitForEndOfFrame ();

		ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetAllData(FiveDollarCredits);
		ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(110,true);
	}


	#endregion

	#region Monobehaviour Methods
	void Update() {
		// Skips the first 5 seconds after start, then checks every updateIntervalSeconds.
		if (!isInitialized || Time.time < 5) {
			return;
		}
		if (Time.time > LastCheckTime + updateIntervalSeconds) {
			LastCheckTime = Time.time;
			FridayGiftLogic();
		}
	}


	/// <remarks>
	/// On Android this will be triggered at least on game pause
	/// and on application quit. On Apple it's both on pause and quit
	/// </remarks>
	/// <param name="pauseStatus">If set to <c>true</c> pending.</param>
	void OnApplicationPause(bool pauseStatus) {
		// Acts only when resuming from a pause.
		if( pauseStatus )
			return;

		if ((Time.time > 5) && App.Player != null) {
			FridayGiftLogic();
		}
	}
	#endregion

	private void PostNotification(DateTime targetTime, NotificationInterval interval, string description, string title)
	{
		// Keeps the date of targetTime and fires at 09:00 local time.
		DateTime targetDate = new DateTime (targetTime.Year, targetTime.Month, targetTime.Day, 9, 0, 0, System.DateTimeKind.Local);
		LocalNotificationsPlugin.PostNotification (NotificationType.HAPPY_HOUR, targetDate, interval, title, description);
	}

	#region Cheat Methods
	public void DebugHackShowFridayAward() {
		debug = true;
		cheat = true;

		GrantFridayAward ();
	}
	#endregion Cheat Methods
	#region Gift Scheduling
	/// <summary>
	/// Checks to see if we a gift is on file, and is in effect. If so
	/// give the player the gift. Otherwise, clear any stored
	/// gifts and notifications, and schedule a new potential gift.
	/// </summary>
	/// <returns><c>true</c>, if a new gift was scheduled. <c>false</c> otherwise</returns>
	bool FridayGiftLogic() {
		Dictionary<string, object> savedGift = ReadCurrentGift ();
		if (savedGift == null) {
			//No gift stored to read, leave
			return ScheduleFutureGiftAndNotification ();
		} else if (SameDate ( DateTime.Now, DateTime.Parse((string) savedGift ["target_date"]))) {//Have a gift, see if it's for today
			// A gift due today is granted only if the player's type and timing still match. A new
			// week is then scheduled either way.
			if (this.GiftStillApplies (savedGift)) {
				GrantFridayAward ();
			}
			return ScheduleFutureGiftAndNotification();
		} else if (DateTime.Parse((string) savedGift ["target_date"]) > DateTime.Now && this.GiftStillApplies (savedGift)) {
			return false;
		} else {			
			return ScheduleFutureGiftAndNotification ();
		}
	}

	bool GiftStillApplies(Dictionary<string, object> scheduledGift) {
		// Throws if the stored type no longer names a TypeOfUser member.
		TypeOfUser userTypeFromLogic = (TypeOfUser) System.Enum.Parse(typeof (TypeOfUser), scheduledGift ["type"].ToString());
		TypeOfUser playerType = FindOutTypeOfUser ();
		if (playerType != userTypeFromLogic) {
			return false;
		}

		DateTime targetDate = DateTime.Parse ( (string)scheduledGift ["target_date"] );

		if (playerType == TypeOfUser.NonBuyer) {
			// Non-buyers qualify only when their last daily credits were 14 or more days before
			// the target.
			if ((targetDate - App.Player.last_daily_credits.ToLocalTime()).TotalDays >= 14) {
				return true;
			}
		}

		if (playerType == TypeOfUser.Buyer) {
			if ((targetDate - App.Player.last_purchase.ToLocalTime ()).TotalDays >= 7) {
				return true;
			} 
		}

		if (playerType == TypeOfUser.Whale) {
			return true;
		}

		return false;
	}

	bool SameDate(DateTime dateOne, DateTime dateTwo) {
		return dateOne.Day == dateTwo.Day && dateOne.Month == dateTwo.Month && dateOne.Year == dateTwo.Year;
	}
	private Dictionary<string, object> ReadCurrentGift() {
		if (!PlayerPrefs.HasKey (futureGiftKey)) {
			return null;
		}
		return MiniJSON.Json.Deserialize (PlayerPrefs.GetString (futureGiftKey)) as Dictionary<string, object>;

	}

	/// <summary>
	/// Schedules a future gift, if applicable, and a notification to match
	/// </summary>
	/// <returns><c>true</c> once the gift has been scheduled.</returns>
	bool ScheduleFutureGiftAndNotification() {
		// Clears the old notification and gift before writing new ones, so only one HAPPY_HOUR is
		// ever pending.
		CleanupFutureGifts ();

		Dictionary<string, object> bundleToSave = new Dictionary<string, object> ();
		TypeOfUser userType = FindOutTypeOfUser ();
		switch (userType) {
		case TypeOfUser.NonBuyer:
			bundleToSave.Add ("target_date", GetNextDateWhenGiftWillApply(userType));
			bundleToSave.Add ("amount", FiveDollarCredits);
			bundleToSave.Add ("type", userType.ToString ());
			break;
		case TypeOfUser.Whale:
			bundleToSave.Add ("target_date", GetNextDateWhenGiftWillApply(userType));
			bundleToSave.Add ("amount", FiveDollarCredits);
			bundleToSave.Add ("type", userType.ToString ());
			break;
		case TypeOfUser.Buyer:
			bundleToSave.Add ("target_date", GetNextDateWhenGiftWillApply(userType));
			bundleToSave.Add ("amount", FiveDollarCredits);
			bundleToSave.Add ("type", userType.ToString ());
			break;
		}

		int TotalSeconds = 604800;

		// Repeats weekly from the first target date.
		PostNotification ((DateTime)bundleToSave ["target_date"], NotificationInterval.WEEKLY, "Thank You Gift Waiting for You!",  "HAPPY FRIDAY!");

		PlayerPrefs.SetString (futureGiftKey, MiniJSON.Json.Serialize (bundleToSave));
		PlayerPrefs.Save ();

		return true;
	}

	private DateTime GetNextDateWhenGiftWillApply(TypeOfUser userType) {
		DateTime nextFriday;
		switch (userType) {
		case TypeOfUser.NonBuyer:
			nextFriday = DateTime.Now.AddDays (DaysUntilNextFriday(7));			
			// last_daily_credits is not converted to local time here, unlike in GiftStillApplies.
			TimeSpan daysSinceLastDaily = nextFriday - App.Player.last_daily_credits;
			if (daysSinceLastDaily.TotalDays >= 14) {
				return nextFriday;
			} else {
				// Otherwise pushes the date out by two weeks, so Monday gives 4 + 14 = 18 days.
				return DateTime.Now.AddDays (DaysUntilNextFriday(14));
			}			
		case TypeOfUser.Buyer:
			int dayDifference = DaysUntilNextFriday ();
			TimeSpan daysSincePurchase = DateTime.Now - App.Player.last_purchase.ToLocalTime();
			// Buyers are skipped ahead a week when their last purchase would be under 7 days old
			// by Friday.
			if (daysSincePurchase.TotalDays + dayDifference < 7) {
				dayDifference = DaysUntilNextFriday (7);
			}
			return DateTime.Now.AddDays (dayDifference);

		case TypeOfUser.Whale:
			return DateTime.Now.AddDays (DaysUntilNextFriday ());
		default:
			return DateTime.Now.AddDays (DaysUntilNextFriday (7));
		}		 
	}

	bool IsFriday() {
		return DateTime.Now.DayOfWeek == DayOfWeek.Friday;
	}

	private int DaysUntilNextFriday(int minimumDays = 0) {
		switch (DateTime.Now.DayOfWeek) {
		case DayOfWeek.Friday:
			// On a Friday the next Friday is 7 days on, never today.
			return 7 + minimumDays;
		case DayOfWeek.Saturday:
			return 6 + minimumDays;
		case DayOfWeek.Sunday:			
			return 5 + minimumDays;
		case DayOfWeek.Monday:
			return 4 + minimumDays;
		case DayOfWeek.Tuesday:
			return 3 + minimumDays;
		case DayOfWeek.Wednesday:
			return 2 + minimumDays;
		case DayOfWeek.Thursday:
			return 1 + minimumDays; 
		default:
			return 7;
		}
	}

	/// <summary>
	/// Kills pending notifications and saved gifts
	/// </summary>
	private void CleanupFutureGifts() {
		LocalNotificationsPlugin.KillNotification (NotificationType.HAPPY_HOUR);
		PlayerPrefs.DeleteKey (futureGiftKey);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Any purchase above 0 makes a Buyer. Over 90 makes a Whale.
	/// </summary>
	private TypeOfUser FindOutTypeOfUser() {
		if (App.Player.TotalPurchase <= 0) {
			return TypeOfUser.NonBuyer;
		}

		if (VipRecognitionManager.PlayerIsWhale) {			
			return TypeOfUser.Whale;
		}

		return TypeOfUser.Buyer;
	}
	#endregion
}
