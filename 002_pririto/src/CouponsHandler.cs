/*
 * Decides when and which coin coupon a player gets, stores it on the player, and turns a finished
 * coupon purchase into a coin reward. AwardCoupon gates on a 4-in-10 roll, with at most three
 * refusals in a row. DetermineTypeOfCoupon picks a type: first-time offers until the player has
 * paid, then a weighted roll, or a fixed sequence when forced. GetNextIndexOfCoupon picks the
 * tier, and AddCoupon builds the coupon from the in-code definition table and links it to a store
 * package. On purchase, ProcessPurchase parses type and tier back out of the package id, pays
 * amount plus bonus coins and removes the coupon. First-time progress and the refusal counter live
 * in PlayerPrefs, while the forced sequence counter lives only on the singleton instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pririto.storage;
using pririto.storage.utils;

public class CouponsHandler : DefaultHandler
{
	/// <summary>
	/// Values 0–3 with the weights set in SetupWeights; DetermineTypeOfCoupon maps each roll to
	/// bogo, bonus, discount or special.
	/// </summary>
	private RandomSet weights = new RandomSet();
	/// <summary>
	/// Position in the forced coupon cycle used by DetermineTypeOfCoupon(true); it is kept per
	/// instance and not persisted, so it starts again at first_time whenever a new instance is
	/// created.
	/// </summary>
	private int sequence = 0;

	/// <summary>
	/// PlayerPrefs keys marking whether each of the three first-time coupons was granted;
	/// GetNextIndexOfCoupon checks them from third to first to choose the next first-time tier, and
	/// HasExpiredAllFTBCoupons uses the third.
	/// </summary>
	private static string first_ftb_granted_key = "ftb_granted1";
	private static string second_ftb_granted_key = "ftb_granted2";
	private static string third_ftb_granted_key = "ftb_granted3";


	static int CouponRefreshTime = 24; 										// Hours before the Coupons refresh, once each coupon has been purchased.
	static int REQUIRED_LEVEL_FOR_COUPONS = 1; 										// The required level to start getting Coupons.
	static int MAX_QUANTITY_COUPONS = 6;// The maximum amount of Coupons available.


	// Types of coupons displayed in Hud
 	static Dictionary<CouponType, string> TypeNameKeys = new Dictionary<CouponType, string>
	{
		{ CouponType.bogo, "Buy One Get One Free!" },
		{ CouponType.bonus, "Special Bonus!" },
		{ CouponType.discount, "Discount!" },
		{ CouponType.first_time, "First Time Buyer Only!" },
		{ CouponType.special, "Super Special!" }
	};


	// Types of coupons descriptions displayed in LTO
	static Dictionary<CouponType, string> TypeDescriptionKeys = new Dictionary<CouponType, string>
	{
		{ CouponType.bogo, "Buy {0} Coins and get another {1} for Free!" },
		{ CouponType.bonus, "Buy {0} Coins get {1} Coins for Free!" },
		{ CouponType.discount, "Get {0}% off of ${1} worth of Coins!" },
		{ CouponType.first_time, "Get ${0} worth of Coins for ${1}!" },
		{ CouponType.special, "Special {0} discount on {1} somethings!" }
	};


	static Dictionary<CouponType, string> TypeUiKeys = new Dictionary<CouponType, string>
	{
		{ CouponType.bogo, COUPON_BOGO },
		{ CouponType.bonus, COUPON_BONUS },
		{ CouponType.discount, COUPON_DISCOUNT },
		{ CouponType.first_time, "firstTime" },
		{ CouponType.special, "special" }
	};


	/// <summary>
	/// Checked first by AwardCoupon, ForceCoupon, ForceGetAllCoupons and AddCoupon, which return
	/// null when the store config has coupons off; the two expiry checks return true instead.
	/// </summary>
	public static bool GameHasCoupons
	{
		get
		{
			return App.StoreConfig.awardsCoupons;
		}
	}

	/// <summary>
	/// Buys the first store package whose name contains the coupon's PurchaseId; AddCoupon stores a
	/// full package name there, so that package matches itself unless an earlier one also contains
	/// it. Does nothing when no package matches.
	/// </summary>
	public void PurchaseCoupon(Coupon coupon)
	{
		foreach (string package in App.StoreConfig.PurchasePackages)
		{
			if (package.IndexOf(coupon.PurchaseId) >= 0)
			{
				App.Purchases.Purchase(package);
				return;
			}
		}
	}

	/// <summary>
	/// Flags the purchase as a coupon before SetPurchaseValues fills in type, reward and sale price
	/// from the purchase id.
	/// </summary>
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		currentPurchase.IsCoupon = true;
		SetPurchaseValues(ref currentPurchase);
	}

	// Process coin awards for coupon
	private void SetPurchaseValues(ref PurchaseModel currentPurchase)
	{
		string type = string.Empty;
		int tierIndex = 0;

		// Element 0 is the CouponType, element 1 its id string, element 2 the tier digit taken
		// from the id's last character.
		object[] parameters = GetParamsFromPurchase(currentPurchase.Id);

		currentPurchase.TypeOfCoupon = (CouponType)parameters[0];
		tierIndex = (int) parameters[2];

		// Rebuilds the coupon id in the "<type>_coupon<tier>" form used by the definition table
		// and DetermineTypeOfCoupon, so both the definition and the player's coupon can be found
		// by it.
		type = ((string)parameters[1]) + "_coupon" + tierIndex;
		
		JsonDictionary couponDef = GetCouponDefinitionById(type);
		// The total is amount plus bonus from the definition; for the bogo tier-3 entry that is
		// 108 + 52 = 160 coins, all credited in one call.
		int totalCoins = GetTotalAmountByCoupon(currentPurchase.TypeOfCoupon, couponDef);
		
		RewardPlayer(Consumable.credits, totalCoins);

		currentPurchase.AddReward(CREDITS, totalCoins);

		// Falls back to 1 when the definition has no sale_price; every built-in definition carries
		// one.
		currentPurchase.SalePrice = couponDef.getFloat("sale_price", 1f);

		// Runs last, after the coins are credited; it removes only the first coupon with this id
		// and then saves player state.
		RemoveCouponFromPlayer (type);
	}

	private void RemoveCouponFromPlayer (string couponId)
	{
		foreach (Coupon c in Player.coupons)
		{
			if(c.Id == couponId)
			{
				Player.coupons.Remove(c);
				// Leaving the loop right after Remove keeps the enumerator from advancing over the
				// changed list, which would throw; it also limits removal to one coupon.
				break;
			}
		}

		// Saves even when no coupon matched.
		Player.SaveState();
	}

	// Pulls the information from the id of the purchase
	public static object[] GetParamsFromPurchase(string purchaseId)
	{
		// Slots 0 and 1 stay null when no type name is found in the id.
		object[] responseArray = new object[3];
		
		// Every check runs, so when several type names occur in the id the last match in the order
		// bogo, bonus, discount, first_time, special wins; the test is > 0, so a name found only
		// at position 0 does not count.
		if (purchaseId.IndexOf(COUPON_BOGO) > 0)
		{
			responseArray[0] = CouponType.bogo;
			responseArray[1] = COUPON_BOGO;
		}

		if (purchaseId.IndexOf(COUPON_BONUS) > 0)
		{
			responseArray[0] = CouponType.bonus;
			responseArray[1] = COUPON_BONUS;
		}

		if (purchaseId.IndexOf(COUPON_DISCOUNT) > 0)
		{
			responseArray[0] = CouponType.discount;
			responseArray[1] = COUPON_DISCOUNT;
		}

		if (purchaseId.IndexOf(COUPON_FIRST_TIME) > 0)
		{
			responseArray[0] = CouponType.first_time;
			responseArray[1] = COUPON_FIRST_TIME;
		}

		if (purchaseId.IndexOf("special") > 0)
		{
			responseArray[0] = CouponType.special;
			responseArray[1] = "special";
		}

		// The tier is the id's final character, so only tiers 0–9 can be expressed and a non-digit
		// ending makes int.Parse throw; an id ending in "discount_coupon4" gives 4.
		int tierIndex = int.Parse(purchaseId.Substring(purchaseId.Length - 1, 1));
		responseArray[2] = tierIndex;

		return responseArray;
	}

	// retuns the total amount of coins depending type of coupon
	public static int GetTotalAmountByCouponId(string couponId)
	{
		JsonDictionary couponDef = GetCouponDefinitionById(couponId);
		// Maps the definition's couponType string back to the enum through StringToEnum, then
		// totals it with GetTotalAmountByCoupon.
		return GetTotalAmountByCoupon(StringToEnum(couponDef.getString("couponType", string.Empty)), couponDef);
	}

	public static string GetCouponDescriptionById(string theId)
	{
		// Reads the description key from the definition, empty when absent, and passes it through
		// Localization.
		return Localization.Localize(GetCouponDefinitionById(theId).getString("description", string.Empty), string.Empty);
	}

	// Returns the total amount of coins by the type of coupon
	public static int GetTotalAmountByCoupon(CouponType couponType, JsonDictionary couponDefinition)
	{
		// Every listed type uses one formula: amount (default 100) plus the value under the
		// COUPON_BONUS key (default -1). Discount tier 4 gives 580 + 0 = 580 and special gives
		// 1240 + 1240 = 2480; only values outside the listed members get 0.
		switch (couponType)
		{
			case CouponType.first_time:
			case CouponType.bogo:
			case CouponType.discount:
			case CouponType.bonus:
			case CouponType.special:
				return couponDefinition.getInt("amount", 100) + couponDefinition.getInt(COUPON_BONUS, -1);
			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns the coupon
	/// </summary>
	/// <returns>The best coupon.</returns>
	public Coupon GetBestCoupon()
	{
		// Returns the first active coupon in the player's list order, not ranked by value; null
		// when none has more than 10 seconds left.
		foreach (Coupon coup in Player.coupons)
		{
			if (IsActiveCoupon(coup))
			{
				return coup;
			}
		}

		return null;
	}

	public static bool IsActiveCoupon(Coupon coup)
	{
		// A coupon counts as active only while more than 10 seconds remain, so one about to expire
		// is already treated as gone.
		if ((coup.ExpirationDate - DateTime.UtcNow).TotalSeconds > 10)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Awards and returns a random coupon.
	/// </summary>
	/// <returns>The coupon.</returns>
	public Coupon AwardCoupon()
	{
		if (GameHasCoupons == false) return null;

		// Counts refused awards in a row, kept across sessions in PlayerPrefs.
		int snubs = PlayerPrefs.GetInt("sequential_snubs", 0);
		// Three misses take snubs 0→1→2→3; the next call sees 3, fails snubs <= 2, resets the
		// counter and awards regardless of the roll. A successful roll resets it as well.
		if (!CanGetCouponByOdds() && snubs <= 2)
		{
			snubs++;
			PlayerPrefs.SetInt("sequential_snubs", snubs);
			PlayerPrefs.Save();
			return null;
		}
		else
		{
			PlayerPrefs.SetInt("sequential_snubs", 0);
		}

		string id = DetermineTypeOfCoupon();
		// Null only when a player with no purchases has used up the first-time tiers (index 0);
		// the refusal counter has already been reset by then.
		if (id == null) return null;
		Coupon coupon = AddCoupon(CouponsHandler.GetCouponDefinitionById(id));

		Debug.LogWarning(coupon);

		// Persists the reset counter together with the first-time granted keys written inside
		// DetermineTypeOfCoupon.
		PlayerPrefs.Save();
		
		return coupon;
	}

	/// <summary>
	/// Awards the coupon.
	/// </summary>
	/// <returns>The coupon.</returns>
	public Coupon ForceCoupon(string forcedId = "")
	{
		if (GameHasCoupons == false)
		{
			Debug.LogError("Attempting to hack force coupon in a game that has coupons disabled.");
			return null;
		}

		if (string.IsNullOrEmpty(forcedId))
		{
			// Without an explicit id, takes the next type in the forced sequence and advances it;
			// unlike AwardCoupon this skips the odds and the refusal counter and does not save
			// PlayerPrefs.
			forcedId = DetermineTypeOfCoupon(true);
		}
		if (forcedId == null) return null;
		Coupon coupon = AddCoupon(CouponsHandler.GetCouponDefinitionById(forcedId));

		Debug.LogWarning(coupon);

		return coupon;
	}

	public List<Coupon> ForceGetAllCoupons()
	{
		if (GameHasCoupons == false)
		{
			Debug.LogError("Attempting to hack force get all coupons in a game that has coupons disabled.");
			return null;
		}

		// Builds one Coupon per store package whose name contains COUPONS, looking up the
		// definition by package name; these coupons are only returned, never added to the player,
		// and get no PurchaseId.
		List<Coupon> coupons = new List<Coupon>();

		foreach (string package in App.StoreConfig.PurchasePackages)
		{
			if (package.Contains(COUPONS))
			{
				JsonDictionary couponDefinition = GetCouponDefinitionById(package);
				Dictionary<string, object> didc = couponDefinition.getData() as Dictionary<string, object>;
				Coupon coupon = new Coupon(didc);
				coupons.Add(coupon);
			}
		}

		return coupons;
	}

	/// <summary>
	/// Adds the coupon to the player.
	/// </summary>
	/// <param name="couponDefinition">The coupon to be added.</param>
	private Coupon AddCoupon(JsonDictionary couponDefinition)
	{
		if (GameHasCoupons == false) return null;

		Dictionary<string, object> cdd = couponDefinition.getData() as Dictionary<string, object>;
		Coupon coupon = new Coupon(cdd);

		// Links the coupon to the first store package whose name contains the definition id;
		// PurchaseCoupon later buys by this value.
		coupon.PurchaseId = FindCouponInPurchases(couponDefinition.getString("id", string.Empty));
		
		// First Time Coupon stores its expiration time when awarded
		if (coupon.Id.Contains(COUPON_FIRST_TIME))
		{
			// Writes "<id>_expiration"; for a first-time id this is the key HasExpiredFTBCoupon
			// parses back with DateTime.Parse, so both sides depend on the same date string
			// format.
			PlayerPrefs.SetString(coupon.Id + "_expiration", coupon.ExpirationDate.ToString());
		}

		Player.AddCoupon(coupon);

		return coupon;
	}

	private static string FindCouponInPurchases(string couponId)
	{
		foreach (string package in App.StoreConfig.PurchasePackages)
		{
			if(package.IndexOf(couponId) > -1)
			{
				return package;
			}
		}

		Debug.LogError("CouponsHandler :: Couldn't find a matching purchase for coupon \"" + couponId + "\"");
		// After logging, falls back to the bare coupon id, so the coupon still gets a PurchaseId
		// without a store package.
		return couponId;
	}

	/// <summary>
	/// Determines the type of the coupon according to the state of the app.
	/// </summary>
	/// <returns>The type of coupon.</returns>
	/// <param name="force">Force the next type of coupon in the sequence.</param>
	public string DetermineTypeOfCoupon(bool force = false)
	{
		CouponType couponType = CouponType.bogo;
		// Forcing ignores purchase history; otherwise a player with no purchases always gets
		// first_time and a paying player gets a weighted roll.
		if(Player.TotalPurchase > 0 || force)
		{
			if(force)
			{
				// Sequence 0–4 maps to first_time, bogo, bonus, discount, special; any higher
				// value keeps the bogo default.
				switch (sequence)
				{
				case 0: couponType = CouponType.first_time; break;
				case 1: couponType = CouponType.bogo; break;
				case 2: couponType = CouponType.bonus; break;
				case 3: couponType = CouponType.discount; break;
				case 4: couponType = CouponType.special; break;
				default: break;
				}

				Debug.Log("seq: " + sequence + " ( " + couponType.ToString() + " )");
			}
			else
			{
				// Rolls over the values registered in SetupWeights, 0–3 weighted 30/30/30/10; any
				// other result keeps bogo.
				int roll = weights.roll();

				switch (roll)
				{
					case 0: couponType = CouponType.bogo; break;
					case 1: couponType = CouponType.bonus; break;
					case 2: couponType = CouponType.discount; break;
					case 3: couponType = CouponType.special; break;
					default: break;
				}
			}
		}
		else
		{
			couponType = CouponType.first_time;
		}

		int index = GetNextIndexOfCoupon(couponType);

		if(force)
		{
			// Only forced picks move the sequence, and only after the tier is known, because
			// SetNextSequence looks at the granted tier.
			SetNextSequence(couponType, index);
		}

		Debug.LogWarning("nextCouponIndex:" + index);

		// Index 0 means the FTB offers are used up and no coupon is given, forced or not.
		if(index > 0)
		{
			// Produces ids such as "first_time_coupon2" that must match a definition id; granting
			// a first-time tier records its key, so the next first_time call moves on to the
			// following tier.
			string id = EnumToString(couponType) + "_coupon" + index;
			if (id == "first_time_coupon1")
				PlayerPrefs.SetString(first_ftb_granted_key, id);
			else if (id == "first_time_coupon2")
				PlayerPrefs.SetString(second_ftb_granted_key, id);
			else if (id == "first_time_coupon3")
				PlayerPrefs.SetString(third_ftb_granted_key, id);
			return id;
		}

		return null;
	}

	/// <summary>
	/// Holds the forced cycle on first_time until the third first-time tier (or index 0) has been
	/// handed out, then moves it on. Forced calls from 0 give first-time tiers 1, 2, 3 and leave
	/// sequence at 0, 0, then 1.
	/// </summary>
	private void SetNextSequence(CouponType grantedType, int grantedIndex)
	{
		// Don't advance the sequence while awarding the first two FTB coupon choices
		if (grantedType == CouponType.first_time && grantedIndex >= 1 && grantedIndex < 3)
			return;

		// fresh_player_coupon is only tested for containing "3"; when it does, a granted special
		// sends the cycle back to 1 (bogo), skipping first_time. Otherwise special moves sequence
		// to 5, which the switch then maps to bogo every time.
		string ftb = App.Player.fresh_player_coupon;
		bool firstTimeOfferExhausted = ftb.IndexOf("3") > -1;
		if (grantedType == CouponType.special && firstTimeOfferExhausted)
		{
			if (UnityEngine.Application.isEditor)
				UnityEngine.Debug.LogError("sequence = 1");
			sequence = 1;
			return;
		}

		if (UnityEngine.Application.isEditor)
			UnityEngine.Debug.LogError("...sequence++");

		sequence++;
	}

	private bool CanGetCouponByOdds()
	{
		System.Random randGenerator = new System.Random();
		// Next(1, 11) yields 1–10, so 4 of the 10 values pass.
		int odd = randGenerator.Next(1, 11);

		return odd <= 4;	// 40% de probabilidad
	}

	/// <summary>
	/// Depends on each type's definitions being in rising sale_price order, because the first one
	/// at or above the price sets the tier. For bogo at 12.00, 4.99 and 9.99 fail and 19.99 passes,
	/// giving tier 4 from "bogo_coupon4"; a price above 99.99 falls through to the last entry, tier
	/// 6.
	/// </summary>
	private int GetTierIndexFromPrice(CouponType couponType, float price)
	{
		int tierIndex = -1;

		foreach (Dictionary<string, object> couponDef in CouponsDefinition[couponType])
		{
			if (couponDef.ContainsKey("sale_price"))
			{
				string couponTypeId = (string)couponDef["id"];

				// The unboxing cast needs the stored value to be a float, as the table's float
				// literals are; any other numeric type throws InvalidCastException.
				if ((float)couponDef["sale_price"] >= price)
				{
					string theIndex = couponTypeId.Substring(couponTypeId.Length - 1, 1);
					tierIndex = int.Parse(theIndex);
					return tierIndex;
				}
			}
		}

		int lastCoupLine = CouponsDefinition[couponType].Count - 1;
		Dictionary<string, object> lastCoup = CouponsDefinition[couponType][lastCoupLine];
		string lastIndex = (string)lastCoup["id"];
		string indexString = lastIndex.Substring(lastIndex.Length - 1, 1);
		tierIndex = int.Parse(indexString);

		return tierIndex;
	}

	/// <summary>
	/// Retrieves the index of the nextCoupon of the specified coupon type.
	/// </summary>
	/// <returns>The index of the next coupon.</returns>
	/// <param name="couponType">The coupon type.</param>
	private int GetNextIndexOfCoupon(CouponType couponType)
	{
		// FTB or Special coupon will always be the next sequence tier
		switch (couponType)
		{
			// First-time tiers come from the granted keys, checked newest first, so a player steps
			// 1 → 2 → 3 and then gets 0.
			case CouponType.first_time:
				if (PlayerPrefs.HasKey(third_ftb_granted_key))
					return 0;	// Exhausted the FTB loop, no FTB coupon awarded

				if (PlayerPrefs.HasKey(second_ftb_granted_key))
					return 3;	// 3rd FTB dialog choice

				if (PlayerPrefs.HasKey(first_ftb_granted_key))
					return 2;	// 2nd FTB dialog choice

				return 1; // First FTB dialog choice
			case CouponType.special:
				// The table has one special definition, special_coupon1.
				return 1;
		}

		// Get lowest tier index for purchased amount
		int tierIndex = GetTierIndexFromPrice(couponType, Player.LastPurchasePrice);

		/// if the player is awarded a discount, bump the tier up one
		if (couponType == CouponType.discount)
			tierIndex++;

		// Caps at 6, the highest tier in the table; this matters after the discount bump, where a
		// 99.99 purchase gives 6 + 1 = 7, capped to 6.
		if (tierIndex > 6)
			tierIndex = 6;

		//if last purchase was more than a week ago, make the coupon a lower level, to stimulate purchase. but don't go under 2.
		if ((DateTime.UtcNow - Player.last_purchase).TotalDays >= 7)
		{
			tierIndex--;
		}
		// Floor of 2, the lowest paid tier in the table. For bogo after a 4.99 purchase: tier 2,
		// dropped to 1 if a week or more old, then raised back to 2. For discount after 9.99: 3,
		// bumped to 4, back to 3 if stale.
		if (tierIndex < 2)
		{
			tierIndex = 2;
		}
			

		return tierIndex;
	}

	/// <summary>
	/// True when coupons are off or AdsWrapper reports a purchaser; once the third first-time
	/// coupon is granted, the answer follows that coupon's stored expiration.
	/// </summary>
	public bool HasExpiredAllFTBCoupons 
	{
		get
		{
			if (!GameHasCoupons || AdsWrapper.IsPurchaser())
				return true;

			if (PlayerPrefs.HasKey(third_ftb_granted_key))
				return HasExpiredFTBCoupon(3);

			// The mere presence of this key counts as expired, whatever date it holds.
			if (PlayerPrefs.HasKey(LastCouponOnEarthKey))
				return true;
				
			return System.DateTime.UtcNow > LastFirstTimeBuyerCouponExpiration;
		}
	}

	public bool HasExpiredFTBCoupon(int index)
	{
		if (!GameHasCoupons)
			return true;

		// Key written by AddCoupon for first-time coupons; the stored string is parsed with
		// DateTime.Parse and compared with UTC now.
		string expires = string.Format("first_time_coupon{0}_expiration", index);
		if (PlayerPrefs.HasKey(expires))
			return System.DateTime.UtcNow > System.DateTime.Parse(PlayerPrefs.GetString(expires));
		return false; // if no expiration key, coupon not awarded, so not expired
	}

	public System.DateTime LastFirstTimeBuyerCouponExpiration
	{
		get
		{
			// When the key is missing, the fallback is 200 days from now, so an unset value reads
			// as not yet expired.
			return System.DateTime.Parse(PlayerPrefs.GetString(LastCouponOnEarthKey, System.DateTime.UtcNow.AddDays(200).ToString()));
		}
		set
		{
			PlayerPrefs.SetString(LastCouponOnEarthKey, value.ToString());
		}
	}

	/// <summary>
	/// PlayerPrefs key shared by HasExpiredAllFTBCoupons and LastFirstTimeBuyerCouponExpiration.
	/// </summary>
	private static string LastCouponOnEarthKey = "last_coupon_ever";

	#region Handle Strings

	static CouponType StringToEnum(string couponType)
	{
		Debug.LogWarning("couponType = " + couponType);
		// Checks run in order and the first hit wins; the test is > 0, so a type name found only
		// at position 0 does not match and the result falls through to bogo.
		if (couponType.LastIndexOf(COUPON_BOGO) > 0)
			return CouponType.bogo;
		if (couponType.LastIndexOf(COUPON_BONUS) > 0)
			return CouponType.bonus;
		if (couponType.LastIndexOf(COUPON_DISCOUNT) > 0)
			return CouponType.discount;
		if (couponType.LastIndexOf(COUPON_FIRST_TIME) > 0)
			return CouponType.first_time;
		if (couponType.LastIndexOf("special") > 0)
			return CouponType.special;

		// Should never happen but
		return CouponType.bogo;
	}

	/// <summary>
	/// These string forms are what the definition ids start with and what GetCouponDefinitionById
	/// searches for within an id.
	/// </summary>
	static string EnumToString(CouponType couponType)
	{
		switch (couponType)
		{
			case CouponType.bogo:
				return COUPON_BOGO;
			case CouponType.bonus:
				return COUPON_BONUS;
			case CouponType.discount:
				return COUPON_DISCOUNT;
			case CouponType.first_time:
				return COUPON_FIRST_TIME;
			case CouponType.special:
				return "special";
		}

		// this will never happen
		return COUPON_BOGO;
	}

	#endregion

	/// <summary>
	/// Returns the definition of the coupon at the given index of a coupon type
	/// </summary>
	/// <returns>The coupon definition.</returns>
	/// <param name="coupType">The type of coupon</param>
	/// <param name="index">The index of the coupon</param>
	private static JsonDictionary GetCouponByIndex(CouponType coupType, int index)
	{
		// index is a list position, not the tier digit: bogo position 0 is bogo_coupon2.
		return new JsonDictionary(CouponsDefinition[coupType][index]);
	}

	/// <summary>
	/// Returns last index of a particular coupon type
	/// </summary>
	/// <returns>The max index of coupon.</returns>
	/// <param name="couponType">Coupon type.</param>
	private static int GetMaxIndexOfCoupon(CouponType couponType)
	{
		// For example 4 for bogo and 0 for special.
		return CouponsDefinition[couponType].Count - 1;
	}

	/// <summary>
	/// Finds a coupon.
	/// </summary>
	/// <returns>The coupon.</returns>
	/// <param name="id">Identifier.</param>
	public Coupon findCoupon(string id)
	{
		// Exact id match; returns the first coupon with that id, or null.
		foreach (Coupon coup in Player.Coupons)
		{
			if(id == coup.Id)
			{
				return coup;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets the coupon by Id
	/// </summary>
	/// <returns>The coupon definition by identifier.</returns>
	/// <param name="id">Identifier.</param>
	public static JsonDictionary GetCouponDefinitionById(string id)
	{
		
		// Accepts any string that contains a definition id, such as a package name. Types whose
		// string is absent are skipped, and within a type the first definition whose id occurs in
		// the string wins, so "bonus_coupon5" resolves to list position 3 of bonus.
		foreach (KeyValuePair<CouponType, List<Dictionary<string, object>>> coup in CouponsDefinition)
		{
			if(id.LastIndexOf(CouponsHandler.EnumToString(coup.Key)) < 0) continue;

			foreach (Dictionary<string, object> couponDef in coup.Value)
			{
				if(id.LastIndexOf(couponDef["id"].ToString()) > -1)
				{
					return new JsonDictionary(couponDef);
				}
			}
		}
		
		// Reached when no definition id occurs in the string; the caller then gets null.
		Debug.LogWarning("No coupon found for id " + id);
		
		return null;
	}



	/// <summary>
	/// Retrieves the coupon information by coupon type for display in the Hud.
	/// </summary>
	/// <returns>The coupon information by type.</returns>
	/// <param name="type">The type of coupon.</param>
	public static string GetNameKeyFromType(string type)
	{
		Debug.Log("Parsing Coupon " + type + " for name");

		// Enum.Parse takes a member name such as "bogo" and throws ArgumentException for unknown
		// names; the dictionary then yields the HUD title.
		return CouponsHandler.TypeNameKeys[(CouponType)(int)Enum.Parse(typeof(CouponType), type)];
	}

	/// <summary>
	/// Retrieves the coupon descriptions by coupon type for display in the HUD.
	/// </summary>
	/// <returns>The coupon descriptions by type.</returns>
	/// <param name="type">The type of coupon.</param>
	public static string GetDescriptionKeyFromType(string type)
	{
		Debug.Log("Parsing Coupon " + type + " for description");

		return CouponsHandler.TypeDescriptionKeys[(CouponType)(int)Enum.Parse(typeof(CouponType), type)];
	}

	public static string GetUiKeysFromType(string type)
	{
		Debug.Log("Parsing Coupon " + type + " for ui");

		return CouponsHandler.TypeUiKeys[(CouponType)(int)Enum.Parse(typeof(CouponType), type)];
	}

	/// <summary>
	/// Each id ends in its tier digit, and each list is in rising sale_price order, which
	/// GetTierIndexFromPrice depends on. Paid types use tiers 2–6, first_time uses 1–3 with falling
	/// prices, and special has a single tier. The value under COUPON_BONUS is added to amount at
	/// payout.
	/// </summary>
	private static Dictionary<CouponType, List<Dictionary<string, object>>> GeneralCouponsDefinition = new Dictionary<CouponType, List<Dictionary<string, object>>>{
		{ CouponType.first_time, new List<Dictionary<string, object>> { 
				new Dictionary<string, object>{
					{ "id", "first_time_coupon1" },
					{ "sale_price", 9.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_FIRST_TIME}
				},
				new Dictionary<string, object>{
					{ "id", "first_time_coupon2" },
					{ "sale_price", 4.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_FIRST_TIME}
				},
				new Dictionary<string, object>{
					{ "id", "first_time_coupon3" },
					{ "sale_price", 1.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_FIRST_TIME}
				}
			}
		},
		{ CouponType.bogo, new List<Dictionary<string, object>> { 
				new Dictionary<string, object>{
					{ "id", "bogo_coupon2" },
					{ "sale_price", 4.99f },
					{ "expiration", 0.25f },
					{ "amount", 52 },
					{ COUPON_BONUS, 25 },
					{ "couponType", COUPON_BOGO}
				},
				new Dictionary<string, object>{
					{ "id", "bogo_coupon3" },
					{ "sale_price", 9.99f },
					{ "expiration", 0.25f },
					{ "amount", 108 },
					{ COUPON_BONUS, 52 },
					{ "couponType", COUPON_BOGO}
				},
				new Dictionary<string, object>{
					{ "id", "bogo_coupon4" },
					{ "sale_price", 19.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 108 },
					{ "couponType", COUPON_BOGO}
				},
				new Dictionary<string, object>{
					{ "id", "bogo_coupon5" },
					{ "sale_price", 49.99f },
					{ "expiration", 0.25f },
					{ "amount", 580 },
					{ COUPON_BONUS, 224 },
					{ "couponType", COUPON_BOGO}
				},
				new Dictionary<string, object>{
					{ "id", "bogo_coupon6" },
					{ "sale_price", 99.99f },
					{ "expiration", 0.25f },
					{ "amount", 1200 },
					{ COUPON_BONUS, 580 },
					{ "couponType", COUPON_BOGO}
				}
			}
		},
		{ CouponType.bonus, new List<Dictionary<string, object>> (){
				new Dictionary<string, object>{
					{ "id", "bonus_coupon2" },
					{ "sale_price", 4.99f },
					{ "expiration", 0.25f },
					{ "amount", 52 },
					{ COUPON_BONUS, 25 },
					{ "couponType", COUPON_BONUS}
				},
				new Dictionary<string, object>{
					{ "id", "bonus_coupon3" },
					{ "sale_price", 9.99f },
					{ "expiration", 0.25f },
					{ "amount", 108 },
					{ COUPON_BONUS, 52 },
					{ "couponType", COUPON_BONUS}
				},
				new Dictionary<string, object>{
					{ "id", "bonus_coupon4" },
					{ "sale_price", 19.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 108 },
					{ "couponType", COUPON_BONUS}
				},
				new Dictionary<string, object>{
					{ "id", "bonus_coupon5" },
					{ "sale_price", 49.99f },
					{ "expiration", 0.25f },
					{ "amount", 580 },
					{ COUPON_BONUS, 224 },
					{ "couponType", COUPON_BONUS}
				},
				new Dictionary<string, object>{
					{ "id", "bonus_coupon6" },
					{ "sale_price", 99.99f },
					{ "expiration", 0.25f },
					{ "amount", 1200 },
					{ COUPON_BONUS, 580 },
					{ "couponType", COUPON_BONUS}
				}
			}
		},
		{ CouponType.discount, new List<Dictionary<string, object>> (){
				new Dictionary<string, object>{
					{ "id", "discount_coupon2" },
					{ "sale_price", 4.99f },
					{ "expiration", 0.25f },
					{ "amount", 108 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_DISCOUNT}
				},
				new Dictionary<string, object>{
					{ "id", "discount_coupon3" },
					{ "sale_price", 9.99f },
					{ "expiration", 0.25f },
					{ "amount", 224 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_DISCOUNT}
				},
				new Dictionary<string, object>{
					{ "id", "discount_coupon4" },
					{ "sale_price", 19.99f },
					{ "expiration", 0.25f },
					{ "amount", 580 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_DISCOUNT}
				},
				new Dictionary<string, object>{
					{ "id", "discount_coupon5" },
					{ "sale_price", 49.99f },
					{ "expiration", 0.25f },
					{ "amount", 1200 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_DISCOUNT}
				},
				new Dictionary<string, object>{
					{ "id", "discount_coupon6" },
					{ "sale_price", 99.99f },
					{ "expiration", 0.25f },
					{ "amount", 2480 },
					{ COUPON_BONUS, 0 },
					{ "couponType", COUPON_DISCOUNT}
				}
			}
		},
		{ CouponType.special, new List<Dictionary<string, object>> (){
				new Dictionary<string, object>{
					{ "id", "special_coupon1" },
					{ "sale_price", 99.99f },
					{ "expiration", 0.25f },
					{ "amount", 1240 },
					{ COUPON_BONUS, 1240 },
					{ "couponType", "special"}
				}
			}
		}
	};

	/// <summary>
	/// Every definition lookup in this class goes through this property.
	/// </summary>
	static Dictionary<CouponType, List<Dictionary<string, object>>> CouponsDefinition
	{
		get
		{
			return GeneralCouponsDefinition;
		}
	}

	static bool _initialized = false;
	static CouponsHandler _instance;

	/// <summary>
	/// Detaches from any parent before DontDestroyOnLoad, which only applies to root objects, then
	/// registers as the singleton and fills the weights.
	/// </summary>
	void Awake()
	{
		gameObject.transform.parent = null;
		_instance = this;
		DontDestroyOnLoad(gameObject);
		SetupWeights();
		_initialized = true;
	}

	void SetupWeights()
	{
		weights.replacement = true;
		
		// Clearing first means a repeated SetupWeights call does not add the entries twice.
		weights.clear();
		weights.add(0, 30);
		weights.add(1, 30);
		weights.add(2, 30);
		weights.add(3, 10);
	}

	void Start()
	{
		
	}

	/// <summary>
	/// On first access, creates a GameObject with this component; AddComponent runs Awake, which
	/// also assigns _instance and sets up the weights.
	/// </summary>
	public static CouponsHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject singleton = new GameObject("CouponsHandler");
				_instance = singleton.AddComponent(typeof(CouponsHandler)) as CouponsHandler;
			}

			return _instance;
		}
	}
}
