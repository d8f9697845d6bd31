/*
 * Tracks the timed sales (limited-time perks) a player has bought or been given, how long each
 * lasts, and how many of each type were granted. The active list and the per-type counters live in
 * memory and are loaded lazily from PlayerPrefs. GrantSale, GiveFreePerk and UnlockAllPerks each
 * sort the list, write both values back as JSON, save, and post an LTORefresh message through
 * NotificationCenter. ProcessPurchase links the store to this class: a qualifying timed-sale
 * purchase adds bonus credits and calls GrantSale. The handler is a persistent Unity component
 * created on first use of Instance, and when the app pauses it posts a local reminder for the
 * first active perk.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.plugins;
using UnityEngine;

public class TimedSalesHandler : DefaultHandler
{
	/// <summary>
	/// Null until LoadPresentState runs. Most readers load on demand, and expired entries are
	/// dropped when state is loaded and left out when it is saved.
	/// </summary>
	private List<TimedSale> activeTimedSales;
	//	Counter for how much per each time sale type has been purchased
	private Dictionary<string, int> counterTimedSales;
	/// <summary>
	/// A process-wide flag, so only the first Awake loads saved state.
	/// </summary>
	private static bool _initialized = false;
	private static TimedSalesHandler _instance;
	/// <summary>
	/// The bonus share: 0.3 means 30% extra credits.
	/// </summary>
	public const decimal extraCredits = 0.3m;
	public const string LTORefresh = "LTORefresh";
	/// <summary>
	/// The sales key holds a JSON list of individually encoded TimedSale strings, and the counter
	/// key holds a JSON object mapping type names to counts.
	/// </summary>
	private static string timedSalesKey = "saved_time_sales";
	private static string timedSalesCounterKey = "saved_time_counter";

	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale sale = SalesController.Instance.PurchaseIntentSale;
		if (sale == null)
		{
			return;
		}
		if (!sale.IsTimedSale)
		{
			return;
		}
		// Purchases cheaper than the sale's price point are ignored; equal or higher ones go on to
		// grant the perk.
		if (sale.pricePoint > currentPurchase.SalePrice)
		{
			return;
		}
		// Extra credits are given only when the price matches exactly. A 10,000-credit pack gives
		// Math.Round(10000 × 0.3) = 3,000 more, which is added to the balance and recorded on the
		// purchase.
		if (currentPurchase.PurchaseType == PurchaseModel.TYPE.CREDITS && currentPurchase.SalePrice == sale.pricePoint)
		{
			decimal additionalCredits = Math.Round(currentPurchase.Credits * TimedSalesHandler.extraCredits);
			App.Player.AddCredits(additionalCredits, true);
			currentPurchase.AddReward(ResourceDefinition.CREDITS, (int)additionalCredits);
		}
		SaleType saleType = sale.saleType;
		// The type's default duration is granted. The price is set on the returned sale
		// afterwards, so it applies whether GrantSale created a new sale or extended an existing
		// one.
		TimedSale newTimedSale = this.GrantSale(saleType, ChooseDurationForSaleType(saleType), 0f);
		newTimedSale.pricePoint = currentPurchase.SalePrice;
		ConnectionlessPopupManager.EnableWindow<LimitedTimePerksWindow>(128, true);
		SalesController.Instance.Reset();
	}

	public TimedSale GrantSale(SaleType type, int minutesToGrant = 0, float salePrice = 0f)
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		List<TimedSale> list = new List<TimedSale>();
		for (int i = 0; i < this.activeTimedSales.Count; i++)
		{
			if (this.activeTimedSales[i].saleType == type)
			{
				list.Add(this.activeTimedSales[i]);
			}
		}
		TimedSale timedSale = null;
		// Only the first still-active sale of this type is extended. Expired ones are left
		// untouched and a new sale is added beside them.
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].LimitedTimeActive())
			{
				timedSale = list[j];
				break;
			}
		}
		if (timedSale != null)
		{
			// minutesToGrant 0 means use the type's default, so TimedSale3_UnlockRooms adds 120
			// minutes.
			if (minutesToGrant == 0)
			{
				timedSale.durationInMinutes += ChooseDurationForSaleType(type);
			}
			else
			{
				timedSale.durationInMinutes += minutesToGrant;
			}
		}
		else
		{
			timedSale = new TimedSale(type);
			if (minutesToGrant == 0)
			{
				timedSale.durationInMinutes = ChooseDurationForSaleType(type);
			}
			else
			{
				timedSale.durationInMinutes = minutesToGrant;
			}
			// salePrice is applied only to a newly created sale; an extended sale keeps its price.
			if (salePrice > 0f)
			{
				timedSale.pricePoint = salePrice;
			}
			this.activeTimedSales.Add(timedSale);
		}
		this.activeTimedSales.Sort();
		string key = type.ToString();
		// Counters are keyed by the enum name string and count every grant, extensions included.
		if (this.counterTimedSales.ContainsKey(key))
		{
			this.counterTimedSales[key]++;
		}
		else
		{
			this.counterTimedSales[key] = 1;
		}
		this.SaveTimedSales();
		PlayerPrefs.Save();
		this.BroadcastLTORefresh();
		// Three seconds later the sales controller is reset again.
		base.StartCoroutine(this.DelayedCreateNew());
		return timedSale;
	}

	private IEnumerator DelayedCreateNew()
	{
		yield return new WaitForSeconds(3f);
		SalesController.Instance.Reset();
		yield break;
	}

	public void GiveFreePerk(SaleType type, int minutes)
	{
		if (this.IsTimedSaleActive(type))
		{
			// Integer division turns minutes into whole hours: 90 minutes extends the sale by 60,
			// and anything under 60 extends it by nothing.
			this.ExtendLTO(minutes / 60, type, 0f);
		}
		else
		{
			// A new free perk starts now and gets a price from SalesController for a 9.99 base.
			// Unlike GrantSale, no counter is incremented.
			this.activeTimedSales.Add(new TimedSale
			{
				saleType = type,
				startDate = DateTime.UtcNow,
				pricePoint = SalesController.ChoosePriceForTimedSale(9.99f),
				durationInMinutes = minutes
			});
		}
		this.activeTimedSales.Sort();
		this.SaveTimedSales();
		PlayerPrefs.Save();
		this.BroadcastLTORefresh();
	}

	public void UnlockAllPerks(float salePricePoint = 99.99f)
	{
		int[] gameTimeSales = SalesController.GameTimeSales;
		for (int i = 0; i < gameTimeSales.Length; i++)
		{
			int saleEnumKey = gameTimeSales[i];
			TimedSale timedSale = new TimedSale
			{
				saleType = (SaleType)saleEnumKey,
				startDate = DateTime.UtcNow,
				pricePoint = salePricePoint,
				durationInMinutes = 60
			};
			// flag records whether the type was already listed. Every entry of that type is
			// replaced by the new sale.
			bool flag = false;
			for (int j = 0; j < this.activeTimedSales.Count; j++)
			{
				if (this.activeTimedSales[j].saleType == timedSale.saleType)
				{
					flag = true;
					if (this.activeTimedSales[j].LimitedTimeActive())
					{
						// An active perk keeps its remaining time plus one hour and 3 more
						// minutes, so 20 minutes left gives 83 minutes from now. An expired one
						// just gets 60.
						timedSale.durationInMinutes = this.activeTimedSales[j].GetRemainingTimeInMinutes() + 60 + 3;
					}
					this.activeTimedSales[j] = timedSale;
				}
			}
			if (!flag)
			{
				this.activeTimedSales.Add(timedSale);
			}
		}
		this.activeTimedSales.Sort();
		this.SaveTimedSales();
		PlayerPrefs.Save();
		this.BroadcastLTORefresh();
	}

	public float GetPricePointForLTO(SaleType saleType)
	{
		// Returns the price of the first entry of this type, whether or not it is still active,
		// and 1.99 when there is none.
		foreach (TimedSale current in this.activeTimedSales)
		{
			if (current.saleType == saleType)
			{
				return current.pricePoint;
			}
		}
		return 1.99f;
	}

	public TimedSale[] GetTimedSalesByType(SaleType saleType)
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		List<TimedSale> list = new List<TimedSale>();
		// Walking backwards returns the matches in the reverse of the list's sorted order.
		for (int i = this.activeTimedSales.Count - 1; i >= 0; i--)
		{
			if (this.activeTimedSales[i].saleType == saleType)
			{
				list.Add(this.activeTimedSales[i]);
			}
		}
		return list.ToArray();
	}

	public SaleType[] GetAllNonActiveAvailableSales(int[] allowedTimeSales)
	{
		List<SaleType> list = new List<SaleType>();
		for (int i = 0; i < allowedTimeSales.Length; i++)
		{
			bool flag = false;
			// A type counts as present even when its entry has expired but has not yet been
			// purged.
			for (int j = 0; j < this.activeTimedSales.Count; j++)
			{
				if (allowedTimeSales[i] == (int)this.activeTimedSales[j].saleType)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				list.Add((SaleType)allowedTimeSales[i]);
			}
		}
		return list.ToArray();
	}

	public TimedSale[] GetAllTimedSales()
	{
		return this.activeTimedSales.ToArray();
	}

	public int[] GetActiveTimedSalesIdOrderByRemainTime()
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		List<int> list = new List<int>();
		// Active sales only, in the reverse of the list's sorted order. That ordering comes from
		// TimedSale's comparison.
		for (int i = this.activeTimedSales.Count - 1; i >= 0; i--)
		{
			if (this.activeTimedSales[i].LimitedTimeActive())
			{
				list.Add((int)this.activeTimedSales[i].saleType);
			}
		}
		int[] array = new int[list.Count];
		list.CopyTo(array);
		return array;
	}

	public TimedSale[] GetActiveTimedSalesOrderByRemainTime()
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		List<TimedSale> list = new List<TimedSale>();
		for (int i = this.activeTimedSales.Count - 1; i >= 0; i--)
		{
			if (this.activeTimedSales[i].LimitedTimeActive())
			{
				list.Add(this.activeTimedSales[i]);
			}
		}
		return list.ToArray();
	}

	public int GetCreditsFromPricePointPackage(Sale sale)
	{
		decimal num = (decimal)PackagesManager.GetCreditsAmountByIndex(ResourceDefinition.CREDITS, sale.packageIndex);
		// The result is the package amount plus the VIP bonus, then 30% more, truncated. A 1,000
		// base with a 200 VIP bonus gives 1,200 + 360 = 1,560.
		int credits = (int)(num + (int)VipHandler.Instance.GetAdditionalAmountByAmount(num));
		return credits + (int)(credits * TimedSalesHandler.extraCredits);
	}

	public TimedSale GetFirstActiveLTO()
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		foreach (TimedSale current in this.activeTimedSales)
		{
			if (current.LimitedTimeActive())
			{
				return current;
			}
		}
		return null;
	}

	public TimeSpan GetRemainingTimeForLTO(TimedSale targetActivesale)
	{
		foreach (TimedSale current in this.activeTimedSales)
		{
			// Sales are matched with ==, and a sale not found in the list gives a zero span.
			if (current == targetActivesale)
			{
				return current.GetRemainingActiveTime();
			}
		}
		return new TimeSpan(0, 0, 0);
	}

	public void ExtendLTO(int hours, SaleType saleType, float pricePoint = 0f)
	{
		// Changes the first entry of this type, whether or not it is active.
		foreach (TimedSale current in this.activeTimedSales)
		{
			if (current.saleType == saleType)
			{
				current.durationInMinutes += hours * 60;
				if (pricePoint > 0f)
				{
					current.pricePoint = pricePoint;
				}
				break;
			}
		}
		// This only sets the PlayerPrefs keys. It neither calls PlayerPrefs.Save nor broadcasts;
		// callers such as GiveFreePerk do both.
		this.SaveTimedSales();
	}

	public bool IsAnyTimedSaleActive()
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		foreach (TimedSale current in this.activeTimedSales)
		{
			if (current.LimitedTimeActive())
			{
				return true;
			}
		}
		return false;
	}

	public int GetTimeSalesPurchasedCount(string type)
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		// Keys are SaleType names, as written by GrantSale.
		if (this.counterTimedSales.ContainsKey(type))
		{
			return this.counterTimedSales[type];
		}
		return 0;
	}

	private void BroadcastLTORefresh()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, TimedSalesHandler.LTORefresh);
	}

	public bool IsFeatureEnabled
	{
		get
		{
			return App.Player.level > 1;
		}
	}

	public bool IsTimedSaleActive(SaleType leType)
	{
		if (this.activeTimedSales == null)
		{
			this.LoadPresentState();
		}
		using (List<TimedSale>.Enumerator enumerator = this.activeTimedSales.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				TimedSale current = enumerator.Current;
				if (current.saleType == leType && current.LimitedTimeActive())
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsTimedSaleActive(TimedSale timedSale)
	{
		return timedSale.LimitedTimeActive();
	}

	private void LoadPresentState()
	{
		this.activeTimedSales = this.DecodeSavedActiveTimedSales();
		this.counterTimedSales = this.DecodeSavedCounterTimedSales();
		// Sorting on load gives order-dependent readers the same order they would see after a
		// grant.
		this.activeTimedSales.Sort();
	}

	private List<TimedSale> DecodeSavedActiveTimedSales()
	{
		List<TimedSale> list = new List<TimedSale>();
		if (!PlayerPrefs.HasKey(TimedSalesHandler.timedSalesKey))
		{
			return list;
		}
		// Each list element is itself a JSON string, which is decoded a second time into a
		// TimedSale. Expired sales are dropped here.
		List<object> list2 = Json.Deserialize(PlayerPrefs.GetString(TimedSalesHandler.timedSalesKey, "[]")) as List<object>;
		using (List<object>.Enumerator enumerator = list2.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				TimedSale timedSale = new TimedSale();
				timedSale.Decode(Json.Deserialize(current as string) as Dictionary<string, object>);
				if (timedSale.LimitedTimeActive())
				{
					list.Add(timedSale);
				}
			}
		}
		return list;
	}

	private Dictionary<string, int> DecodeSavedCounterTimedSales()
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		if (!PlayerPrefs.HasKey(TimedSalesHandler.timedSalesCounterKey))
		{
			return dictionary;
		}
		Dictionary<string, object> dictionary2 = Json.Deserialize(PlayerPrefs.GetString(TimedSalesHandler.timedSalesCounterKey, "{}")) as Dictionary<string, object>;
		if (dictionary2.Count <= 0)
		{
			return dictionary;
		}
		try
		{
			using (Dictionary<string, object>.Enumerator enumerator = dictionary2.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, object> current = enumerator.Current;
					// MiniJSON yields integers as long, so each value is unboxed to long before
					// narrowing to int. A value of any other type throws and is caught below.
					dictionary.Add(current.Key, (int)((long)current.Value));
				}
			}
		}
		catch (Exception)
		{
			// After a parse failure, the counts read before the bad value are kept and the rest
			// are lost.
			Debug.LogError("TimedSalesHandler.DecodeSavedCounterTimedSales()::Problem parsing saved counter for value: " + PlayerPrefs.GetString(TimedSalesHandler.timedSalesCounterKey, "{}"));
		}
		return dictionary;
	}

	public static int ChooseDurationForSaleType(SaleType saleType)
	{
		// num is a divisor of 1, so the durations are 30, 60 and 120 minutes. Unlisted types get
		// 0, which GrantSale reads as "use the default", so they stay at 0.
		int num = 1;
		switch (saleType)
		{
		case SaleType.TimedSale1_extraBalls:
			return 30 / num;
		case SaleType.TimedSale2_2xXP:
		case SaleType.TimedSale4_OpenChest:
		case SaleType.TimedSale5_3xFreeDaubs:
		case SaleType.TimedSale6_2xCollectionChance:
			return 60 / num;
		case SaleType.TimedSale3_UnlockRooms:
		case SaleType.TimedSale7_2xCollectionReward:
			return 120 / num;
		default:
			return 0;
		}
	}

	private void SaveTimedSales()
	{
		List<string> list = new List<string>();
		foreach (TimedSale timedSale in this.activeTimedSales)
		{
			// Expired sales are not written, so they disappear from storage on the next save even
			// while still in memory.
			if (timedSale.LimitedTimeActive())
			{
				list.Add(timedSale.Encode());
			}
		}
		PlayerPrefs.SetString(TimedSalesHandler.timedSalesKey, Json.Serialize(list));
		// There is no PlayerPrefs.Save here; callers that need the data on disk call it
		// afterwards.
		PlayerPrefs.SetString(TimedSalesHandler.timedSalesCounterKey, Json.Serialize(this.counterTimedSales));
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		// Unity calls this with true when the app goes to the background. Resuming does nothing
		// here.
		if (pauseStatus)
		{
			this.ScheduleReminderNotification();
		}
	}

	private void ScheduleReminderNotification()
	{
		TimedSale firstActiveLTO = this.GetFirstActiveLTO();
		if (firstActiveLTO == null)
		{
			return;
		}
		// The notification fires 5 seconds after the pause, so the minutes shown are the remaining
		// time less those 5 seconds. With 12 min 30 s left, "12" is shown.
		TimeSpan time = firstActiveLTO.GetRemainingActiveTime().Subtract(TimeSpan.FromSeconds(5.0));
		string perkName = LimitedTimePerksDisplay.getPerkName(firstActiveLTO.saleType);
		string message = string.Format(Localization.Localize("LN_PERK_REMINDER", "You still have {0} min left to use your {1}!"), time.TotalMinutes.ToString("##,##0"), perkName);
		DateTime time2 = DateTime.UtcNow.AddSeconds(5.0);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("monolith", "LimitedTimePerksWindow");
		dictionary.Add("notification_type", "19");
		dictionary.Add("onetimekey", time2.ToString() + "_LN_P");
		LocalNotificationsPlugin.PostNotification(NotificationType.HAPPY_HOUR, time2, message, dictionary);
	}

	public void QAHACK_resetAllLTO()
	{
		// Counters are left as they are; only the perk list is cleared and saved.
		this.activeTimedSales = new List<TimedSale>();
		this.SaveTimedSales();
		PlayerPrefs.Save();
		this.BroadcastLTORefresh();
	}

	public void purgeExpired()
	{
		// Removing from the end keeps RemoveAt from shifting entries not yet checked. Nothing is
		// saved here.
		for (int i = this.activeTimedSales.Count - 1; i >= 0; i--)
		{
			if (!this.activeTimedSales[i].LimitedTimeActive())
			{
				this.activeTimedSales.RemoveAt(i);
			}
		}
		this.BroadcastLTORefresh();
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// Only the first handler to wake loads saved state; any later one relies on the lazy loads
		// in the readers.
		if (TimedSalesHandler._initialized)
		{
			return;
		}
		this.LoadPresentState();
		TimedSalesHandler._initialized = true;
	}

	public static TimedSalesHandler Instance
	{
		get
		{
			// Created on first use as a new GameObject. Awake runs during AddComponent on the new
			// active object.
			if (TimedSalesHandler._instance == null)
			{
				GameObject gameObject = new GameObject("TimedSalesHandler");
				TimedSalesHandler._instance = gameObject.AddComponent<TimedSalesHandler>();
			}
			return TimedSalesHandler._instance;
		}
	}
}
