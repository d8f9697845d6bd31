/*
 * Holds one player's profile and balances, stores them field by field in PlayerPrefs, and
 * reconciles them with server data. Initialize runs Load, which either restores saved values or
 * creates a fresh player. Load then builds the PlayerProperties object that carries keys, coins,
 * powerups and other extended data, and saves everything once. Server responses enter through
 * UpdateData, which fills a few fields directly and hands level, experience, credits and purchase
 * data to ProcessRemainingAttributes, where the side with the higher level, then the higher
 * experience, wins. Currency grants go through the Add methods, which record the prior balance in
 * shared state, then label the grant by scanning the current stack trace for known caller names
 * before sending analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage.utils;
using UnityEngine;

/// <summary>
/// ScriptableObject holding the live player state. Most fields are mirrored under
/// "player_"-prefixed PlayerPrefs keys, written by Save and read back by LoadFromLocal. A new
/// persisted field therefore needs an entry in both, plus a starting value in CreateNewPlayer.
/// </summary>
public class Player : ScriptableObject
{

	/// <summary>
	/// Written by AddCredits, AddKeys, AddCoins, AddPowerups and AddMultipleFreeCurrency just
	/// before a balance changes, and read when the "Free Currency" event is built. It holds the
	/// balance of whichever currency was touched last, so it must be set before tracking runs.
	/// </summary>
	private decimal prevBalance;			// previous balance


	// basic information
	public string id;
	/// <summary>
	/// Set from the device id on creation and reloaded from "player_uuid" on later launches.
	/// </summary>
	public string uuid;
	public string support;

	/// <summary>
	/// Changed only inside this class. SetCredits and AddCredits floor it at zero through
	/// boundValue, while TrustServerData and LoadFromLocal assign parsed values directly.
	/// </summary>
	private decimal _credits;
	[SerializeField] private decimal _experience;
	public DateTime created_at;
	public string playerBucket;
	public int clientCreated;

	/// <summary>
	/// Passed to Economy.setLevel whenever it is loaded, created or taken over from the server.
	/// </summary>
	public int level;
	/// <summary>
	/// Starts at 1 for a new player; TrustServerData only takes server values above 1.
	/// </summary>
	public int no_ads;
	[SerializeField] private int lifetimePlays;
	public int bonuses_collected;
	public string linkCode;
	private string email;
	

	/// <summary>
	/// DateTime.MinValue marks "never set". UpdateData fills it once, from the server or with the
	/// current UTC time, and leaves it alone afterwards.
	/// </summary>
	public DateTime last_daily_credits = DateTime.MinValue;
	/// <summary>
	/// Defaults to 172800 seconds (48 hours) before the object was created; CreateNewPlayer resets
	/// it the same way.
	/// </summary>
	public DateTime last_purchase = DateTime.UtcNow.AddSeconds(-172800);
	public string max_item_purchased = " ";
	private Dictionary<string, string> network_promo;

	public string firstClientVersion;
	public int legacyBonus;

	/// <summary>
	/// Maps stat name to value; saved as JSON under "player_stats" and rebuilt by ParsePlayerStats
	/// on load.
	/// </summary>
	public Dictionary<string, decimal> playerStats = new Dictionary<string, decimal>();

	public float total_purchased;
	private float transactionsAverageAmount;
	private int num_purchase;
	private float lastPurchasePrice;
	private float maxPurchasePrice;

	private int adsCount;
	private bool receivedHDAward;


	public bool isNew = true;
	/// <summary>
	/// Taken from the server only when positive; SetGift raises a value of 0 or 1 to 2.
	/// </summary>
	public int levelGift = 0;
	// The player's coupons; CouponsHandler awards them and the store spends them.
	public List<Coupon> coupons = new List<Coupon>();
	// The first-time-buyer coupons granted so far.
	public string fresh_player_coupon = string.Empty;


	/// <summary>
	/// Created by CreateCustomProperties during Load. SaveState, UpdateData, Encode and the key,
	/// coin and powerup methods all dereference it, so Initialize must run first.
	/// </summary>
	[SerializeField]
	private PlayerProperties properties;

	/// <summary>
	/// Names that suppress the free-currency event and aggregates when found anywhere in a grant's
	/// stack trace. The check is a plain substring match, so an entry also matches any class or
	/// method whose name contains it.
	/// </summary>
	private List<string> invalidFreeCurrencyTrackPoints = new List<string>()
	{
		"PurchasesHandler",	// Purchase handler just updates the balance according to the store data
		"Reel",				// Spin spend may use the balance elsewhere, but not the popup, and not in its own flow
		"ChainBonus",		// Chains always have a secondary cause
		"GameEvent",		// GameEvents spend credits, plus if they give them, they will have a secondary
		"QuickBuy",			// QuickBuys spend credits, plus if they give them, they will have a secondary
		"RolledItem",		// RolledItems spend credits, plus if they give them, they will have a secondary
	};

	/// <summary>
	/// The last ten credit-gain lines for the debug HUD, oldest first. TraceAddedCredits fills it
	/// only on company devices, and DebugTracedCreditGains exposes it.
	/// </summary>
	private Queue<string> tracedCreditsStrings = new Queue<string>();
	/// <summary>
	/// Scratch buffer that TraceAddedCredits clears and rebuilds on each call.
	/// </summary>
	private string translated = string.Empty;
	/// <summary>
	/// An int value of 1 or more under this key tells Load that a saved player exists; Save writes
	/// it from clientCreated.
	/// </summary>
	private string key_created = "player_client_created";
	public Player() { }

	private void OnEnable()
	{
	}


	/// <summary>
	/// Must run before any member that touches properties, since Load is what creates that object.
	/// </summary>
	public void Initialize()
	{
		Load();
	}

	public List<Coupon> Coupons { get { return coupons; } }

	/// <summary>
	/// Each coupon change is saved straight away through SaveState, so the stored list matches
	/// memory.
	/// </summary>
	public void AddCoupon(Coupon coupon)
	{
		coupons.Add(coupon);
		SaveState();
	}

	public void DeleteCoupon(string couponId)
	{
		// Removes every coupon with that id, so duplicates all go. An unknown id removes nothing
		// but still saves.
		coupons.RemoveAll(c => c.Id == couponId);
		SaveState();
	}

	/// <summary>
	/// Save(false) only stages the player fields, properties stage theirs, and one PlayerPrefs.Save
	/// flushes both. An exception from the properties save is swallowed, so the player fields still
	/// reach disk.
	/// </summary>
	public void SaveState()
	{
		Save(false);
		try {
			properties.Save(false);
		} catch(System.Exception) {
		}
		
		PlayerPrefs.Save();
	}

	public void UpdateData(IDictionary diff)
	{
		// " " is the placeholder id set by CreateNewPlayer, so the server id is taken only once.
		// An id already in place is never replaced.
		if (diff.Contains("id") && this.id == " ") 		// prevent id = null
		{
			id = diff["id"].ToString();
		}

		if (diff.Contains("support"))
		{
			support = diff["support"].ToString();
		}

		if (diff.Contains("link_code"))
		{
			linkCode = diff["link_code"].ToString();
		}

		if(diff.Contains("first_client_version"))
		{
			// A dot is inserted after the first character, so "123" becomes "1.23". The value must
			// be at least one character long.
			firstClientVersion = diff["first_client_version"].ToString().Insert(1, ".");
		}


		if (this.last_daily_credits == DateTime.MinValue)
		{
			if (diff.Contains("last_daily_credits"))
			{
				this.last_daily_credits = DateTime.Parse(diff["last_daily_credits"].ToString());
			}
			else
			{
				this.last_daily_credits = DateTime.UtcNow;
			}
		}

		// Properties see the raw diff before the reconciliation below, which may itself call
		// properties.Update and SaveState.
		properties.UpdateData(diff);

		this.ProcessRemainingAttributes(diff);

		// Flushes the player fields to disk. Properties are saved here only if TrustServerData ran
		// and called SaveState.
		Save(true);
	}

	/// <summary>
	/// Replaces the balance without touching prevBalance or free-currency tracking. A negative
	/// amount is stored as 0, and a balance below the minimum bet raises the out-of-credits event.
	/// </summary>
	public void SetCredits(decimal amount)
	{
		_credits = boundValue(amount);
		if (_credits < GetMinimumBet())
		{
			TrackOOC();
		}
	}

	/// <summary>
	/// Negative amounts deduct and the result is floored at zero; for example, 300 plus -500 stores
	/// 0. AddFreeCurrency ignores non-positive amounts, so deductions are never tracked as gains.
	/// </summary>
	public void AddCredits(decimal amount, bool trackAsFreeCurrency = true)
	{
		prevBalance = _credits; // store previous balance before adding
		_credits = boundValue(_credits + amount);
		if (_credits < GetMinimumBet())
		{
			TrackOOC();
		}
		if (trackAsFreeCurrency)
		{
			AddFreeCurrency(amount, Consumable.credits);
		}
	}

	public void AddKeys(decimal amount, bool trackAsFreeCurrency = true)
	{
		prevBalance = properties.keys; // store previous balance before adding
		// The sum is floored at zero before being stored back as an int.
		properties.keys = Mathf.Min(int.MaxValue, (int)boundValue(properties.keys + amount));
		if (trackAsFreeCurrency)
		{
			AddFreeCurrency(amount, Consumable.keys);
		}
	}

	/// <summary>
	/// The sum is stored as is, with no floor at zero.
	/// </summary>
	public void AddCoins(decimal amount, bool trackAsFreeCurrency = true) {
		prevBalance = properties.coins; // store previous balance before adding
		properties.coins = properties.coins + amount;
		if (trackAsFreeCurrency) {
			AddFreeCurrency(amount, Consumable.alternate_credits);
		}
	}

	public void AddPowerups(decimal amount, bool trackAsFreeCurrency = true)
	{
		prevBalance = properties.powerups_count; // store previous balance before adding
		properties.powerups_count = Mathf.Min(int.MaxValue, (int)boundValue(properties.powerups_count + amount));
		if (trackAsFreeCurrency)
		{
			AddFreeCurrency(amount, Consumable.powerups);
		}
	}

	/*!
	\brief We're keeping track of all the credits that are gained throughout the game.

	The implementation is not perfect that we're just tracking every credits that flows into the player object.
	However, the credits gained can be also counted as the pc gets deducted by game mechanism, but those deductions are not being counted
	as "gained".

	Ultimately we should get stack back track and find out the origin where the credits is gained from, so that we can enumerately track
	all the credits gained as per match the game description.
	*/
	private void AddFreeCurrency(decimal amount, Consumable currency)
	{
		// Labelling rests entirely on class and method names in this trace, so renaming a caller
		// changes how its grants are labelled.
		string stackTrace = StackTraceUtility.ExtractStackTrace();
		if (string.IsNullOrEmpty(stackTrace))
		{
			return;
		}
		// Zero or negative amounts are never counted as free currency.
		if(amount <= 0)
		{
			return;
		}

		// Only tracing plain credits, and only on company devices.
		if (AllowedDevices.CompanyDevice() && currency == Consumable.credits)
		{
			TraceAddedCredits(amount, stackTrace);
		}

		foreach (string trackPoint in invalidFreeCurrencyTrackPoints)
		{
			if (stackTrace.Contains(trackPoint))
			{
				return;
			}
		}

		// For example, a trace containing "LoginBonusPopup" yields "BonusCollect".
		string source = PickSourceForStack(stackTrace);

		// We expect all credits to be tagged with one of the above if statements
		if (source == "Unknown")
		{
			// An unknown source is only logged; the grant is still accumulated and tracked with
			// Source "Unknown".
			Debug.LogError("Unknown source of free credits - not helpful for tracking. Please bring to an engineer's attention so they can add a source of free credits. :)\nStack:\n" + stackTrace);
		}

		AccumulateFreeCurrency(amount, currency, source);

		string consumable = "default";
		switch (currency)
		{
			case Consumable.alternate_credits:
				consumable = "coins";
				break;
			default:
				consumable = currency.ToString();
				break;
		}

		Dictionary<string, object> trackData = new Dictionary<string, object>();
		trackData.Add("Currency Type", consumable);
		// A negative previous balance is reported as 0.
		trackData.Add("Previous Balance", Math.Max(0, prevBalance));
		trackData.Add("Amount Collected", amount);
		trackData.Add("timestamp", DateTime.UtcNow.ToString());
		trackData.Add("Source", source);
		trackData.Add("current_level", level);
		trackData.Add("vip_level", VipHandler.Instance.GetVIPLevel());

		App.Tracker.track("Free Currency", trackData, false);
	}

	/*!
	\brief Adds free currency to the player.

	Useful for if you want to add more than one currency type at a time and will have one track event.
	Dictionary takes in a Consumable enum where key is the consumable type, and the value is the amount.
	Example call:
	Dictionary<Consumable, decimal> dict = new Dictionary<Consumable, decimal>();
	dict.Add(Consumable.credits, 10000);
	dict.Add(Consumable.alternate_credits, 250);
	AddMultipleFreeCurrency(dict);
	*/
	public void AddMultipleFreeCurrencyAndTrack(Dictionary<Consumable, decimal> data)
	{
		// Does not change any balance itself, so the caller must also add the amounts. All checks
		// and tracking happen in AddMultipleFreeCurrency.
		AddMultipleFreeCurrency(data);
	}

	private void AddMultipleFreeCurrency(Dictionary<Consumable, decimal> data)
	{
		string stackTrace = StackTraceUtility.ExtractStackTrace();
		if (string.IsNullOrEmpty(stackTrace))
		{
			return;
		}
		// Uses the same exclusion list as AddFreeCurrency, so a grant from an excluded caller
		// sends nothing for any currency in the dictionary.
		foreach (string trackPoint in invalidFreeCurrencyTrackPoints)
		{
			if (stackTrace.Contains(trackPoint))
			{
				return;
			}
		}

		string source = PickSourceForStack(stackTrace);

		// We expect all credits to be tagged with one of the above if statements
		if (source == "Unknown")
		{
			Debug.LogError("Unknown source of free credits - not good for tracking. Please bring to an engineer's attention so they can add a source of free credits. :)");
		}
		// A single event holds every currency, with keys suffixed by the currency label, such as
		// "Amount Collected: credits".
		Dictionary<string, object> trackData = new Dictionary<string, object>();

		foreach (KeyValuePair<Consumable, decimal> datum in data)
		{
			Consumable currency = datum.Key;
			decimal amount = datum.Value;


			Debug.LogError("added " + amount + " " + currency);
			if (amount <= 0)
			{
				// The loop stops at the first entry with a non-positive amount. Entries after it
				// in enumeration order are neither accumulated nor tracked, while those before it
				// are.
				break;
			}
				// Only tracing plain credits, and only on company devices.
				if (AllowedDevices.CompanyDevice() && (currency == Consumable.credits))
				{
					TraceAddedCredits(amount, stackTrace);
				}
			AccumulateFreeCurrency(amount, currency, source);

			string consumable = "default";
			decimal balance = 0;
			// Picks the label used in the event keys; alternate_credits is reported as "coins".
			switch (currency)
			{
				case Consumable.alternate_credits:
					consumable = "coins";
					balance = properties.coins;
					break;
				case Consumable.powerups:
					consumable = currency.ToString();
					prevBalance = properties.powerups_count;
					break;
				case Consumable.credits:
					consumable = currency.ToString();
					prevBalance = _credits;
					break;
				default:
					Debug.LogError("Tried to add an unsupported currency type using AddMultipleFreeCurrency");
					break;
			}



			trackData.Add("Currency Type: " + consumable, consumable);
			trackData.Add("Previous Balance: " + consumable, Math.Max(0, prevBalance));
			trackData.Add("Amount Collected: " + consumable, amount);
		}

		// These shared fields are added once, after all per-currency entries.
		trackData.Add("timestamp", DateTime.UtcNow.ToString());
		trackData.Add("Source", source);
		trackData.Add("current_level", level);
		trackData.Add("vip_level", VipHandler.Instance.GetVIPLevel());

		App.Tracker.track("Free Currency", trackData, false);
	}

	public Queue<string> DebugTracedCreditGains
	{
		// Returns the live queue itself, so callers see new entries as they arrive.
		get { return tracedCreditsStrings; }
	}
	/// <summary>
	/// Builds a colour-tagged line for the debug HUD. Every matching name appends its label, and
	/// the colour of the last match wins. For example, a trace with both "VipHandler" and
	/// "VIPGiftPopup" gives " VIP Bonus VIP Gift (Friday)" in purple.
	/// </summary>
	private void TraceAddedCredits(decimal credits, string stack)
	{
		string color = "[ffffff]";		// white
		translated = string.Empty;
		if (stack.Contains("PurchasesHandler"))
		{
			translated += " Purchase";
			color = "[00ff00]";			// green
		}
		if (stack.Contains("SalesHandler"))
		{
			translated += " Sale";
			color = "[ffffaa]";			// cream
		}
		if (stack.Contains("ChainBonus"))
		{
			translated += " Chain/Pyramid Bonus";
		}
		if (stack.Contains("VipHandler"))
		{
			translated += " VIP Bonus";
			color = "[cc00ff]";			// purple
		}
		if (stack.Contains("PharaohsIdolBonusReceipt"))
		{
			translated += " Pharaohs Idol Bonus";
			color = "[ffff55]";			// gold
		}
		if (stack.Contains("ScratchCard"))
		{
			translated += " Scratch Card";
			color = "[5555cc]";			// blue
		}
		if (stack.Contains("Reel"))
		{
			translated += " Spin";
			color = "[aaaaaa]";			// grey
		}
		if (stack.Contains("LoginBonusPopup") || stack.Contains("CollectDailyBonus"))
		{
			translated += " Bonus Collect";
			color = "[cccc00]";			// dark yellow
		}
		if (stack.Contains("SecretGiftAnimation"))
		{
			translated += " Secret Gift";
			color = "[0000ff]";			// royal blue
		}
		if (stack.Contains("DailyGoal"))
		{
			translated += " Daily Goal";
			color = "[00ccff]";			// cyan
		}
		if (stack.Contains("UIClub"))
		{
			translated += " Clubs";
			color = "[0050cc]";			// hard dark blue green
		}
		if (stack.Contains("LevelupFrictionless"))
		{
			translated += " Level Up";
			color = "[0000ff]";			// royal blue
		}
		if (stack.Contains("VIPGiftPopup"))
		{
			translated += " VIP Gift (Friday)";
			color = "[cc00ff]";			// purple
		}
		if (stack.Contains("ConsolationAwardPopup"))
		{
			translated += " VIP Gift (OOC Consolation)";
			color = "[cc00ff]";			// purple
		}
		if (stack.Contains("GameOfTheWeek"))
		{
			translated += " GameOfTheWeek";
		}
		if (stack.Contains("Tournament"))
		{
			translated += " Tournaments";
		}
		if (stack.Contains("DoubleUpManager"))
		{
			translated += " DoubleUp";
		}
		if (stack.Contains("QueensFavorReward"))
		{
			translated += " QueensFavor";
		}
		if (stack.Contains("CashOutAward"))
		{
			translated += " Server Award";
		}
		if (stack.Contains("CreditsGainedFrictionless"))
		{
			translated += " (Frictionless) Tap";
		}
		if (stack.Contains("OnCollectJackpot"))
		{
			translated += " Seasonal Sale Jackpot";
		}
		if (stack.Contains("FastFortuneSuccess"))
		{
			translated += " Fast Fortune Collect";
		}
		if (stack.Contains("ScriptedDebugPanelContent"))
		{
			translated += "HACK MENU";
			color = "[ffcc00]";			// wild gold
		}
		if (stack.Contains("CollectWelcomeBonus"))
		{
			translated += "Welcome Bonus";
		}

		// Generic fail cases.
		if (string.IsNullOrEmpty(translated))
		{
			if (Application.isEditor)
			{
				Debug.LogError("Unknown stack trace for credit add trace debug HUD. (Non-Blocker)");
			}
			// A trace matching none of the names is shown in red as " UNTRACKED?", and the editor
			// also logs an error.
			translated = " UNTRACKED?";
			color = "[ff0000]";		// red
		}

		// The amount is formatted with group separators and no decimals, so 12500.4 becomes "+
		// 12,500"; "[-]" closes the colour tag.
		tracedCreditsStrings.Enqueue(color + "+ " + credits.ToString("#,##0") + " :" + translated + "[-]");
		// Keeps at most ten entries by dropping the oldest after each enqueue.
		if (tracedCreditsStrings.Count > 10)
		{
			tracedCreditsStrings.Dequeue();
		}
	}

	/// <summary>
	/// Every grant adds to a per-currency total, and some sources also add to a narrower total. The
	/// case labels must match strings returned by PickSourceForStack. For example, credits sourced
	/// "DailyGoals" add to both "total_free_credits" and "total_daily_goals"; keys only ever add to
	/// "total_free_keys".
	/// </summary>
	private void AccumulateFreeCurrency(decimal amount, Consumable currency, string source)
	{
		if (currency == Consumable.credits)
		{
			new AggregateEventCalculator("total_free_credits").Calculate(amount);
			switch (source)
			{
				case "ClubsWelcomeBonus":
				case "ClubsYesterdayMilestoneReward":
				case "ClubsRankReward":
				case "ClubsTodayMilestoneReward":
				case "ClubsMVPReward":
				case "ClubsReward":
					new AggregateEventCalculator("total_clubs").Calculate(amount);
					break;
				case "DailyGoals":
					new AggregateEventCalculator("total_daily_goals").Calculate(amount);
					break;
				case "LevelUpReward":
					new AggregateEventCalculator("total_level_up_credits").Calculate(amount);
					break;
				case "RatingFeedback":
					new AggregateEventCalculator("total_rating_flow").Calculate(amount);
					break;
				case "SecretGift":
					new AggregateEventCalculator("total_secret_gift_credits").Calculate(amount);
					break;
			}
		}
		if (currency == Consumable.alternate_credits)
		{
			new AggregateEventCalculator("total_free_coins").Calculate(amount);
			switch (source)
			{
				case "LevelUpReward":
					new AggregateEventCalculator("total_level_up_coins").Calculate(amount);
					break;
			}
		}
		if (currency == Consumable.keys)
		{
			new AggregateEventCalculator("total_free_keys").Calculate(amount);
		}
		if (currency == Consumable.powerups)
		{
			new AggregateEventCalculator("total_free_powerups").Calculate(amount);
			switch (source)
			{
				case "SecretGift":
					new AggregateEventCalculator("total_secret_gift_powerups").Calculate(amount);
					break;
			}
		}
	}

	/// <summary>
	/// Sends the out-of-credits event with the lifetime cards played count, read through App.Player
	/// rather than through this instance's own properties field.
	/// </summary>
	private void TrackOOC()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Lifetime Cards Played", App.Player.Properties.lifetime_cards_played);
		App.Tracker.track(Events.OUT_OF_CREDITS, data);
	}

	/// <summary>
	/// Returns the first matching label, so order matters: the specific club collect names are
	/// tested before the broader "UIClub". Matching is case-sensitive, so "Levelup" and "LevelUp"
	/// are separate checks, both giving "LevelUpReward". When nothing matches, the result is
	/// "Unknown".
	/// </summary>
	private static string PickSourceForStack(string stackTrace)
	{
		if (stackTrace.Contains("ClubsWelcomeBonusCollect"))
		{
			return "ClubsWelcomeBonus";
		}
		if (stackTrace.Contains("ClubsYesterdayMilestoneCollect"))
		{
			return "ClubsYesterdayMilestoneReward";
		}
		if (stackTrace.Contains("collectClubRankBonus"))
		{
			return "ClubsRankReward";
		}
		if (stackTrace.Contains("ClubsTodayMilestoneCollect"))
		{
			return "ClubsTodayMilestoneReward";
		}
		if (stackTrace.Contains("collectClubMvpBonus"))
		{
			return "ClubsMVPReward";
		}
		if (stackTrace.Contains("UIClub"))
		{
			return "ClubsReward";
		}
		if (stackTrace.Contains("collectDonations"))
		{
			return "DonationReceived";
		}
		if (stackTrace.Contains("VIPGift"))
		{
			return "FridayGift";
		}
		if (stackTrace.Contains("SecretGift"))
		{
			return "SecretGift";
		}
		if (stackTrace.Contains("CreditsGained"))
		{
			return "TapTapMinigame";
		}
		if (stackTrace.Contains("DoubleUpManager"))
		{
			return "DoubleUp";
		}
		if (stackTrace.Contains("ScratchCard"))
		{
			return "ScratchCard";
		}
		if (stackTrace.Contains("Easter"))
		{
			return "EasterSale";
		}
		if (stackTrace.Contains("QueensFavor"))
		{
			return "HousePrize";
		}
		if (stackTrace.Contains("Treasure"))
		{
			return "DailyTreasure";
		}
		if (stackTrace.Contains("Tournament"))
		{
			return "TournamentReward";
		}
		if (stackTrace.Contains("Levelup"))
		{
			return "LevelUpReward";
		}
		if (stackTrace.Contains("BonusWheel"))
		{
			return "BonusWheel";
		}
		if (stackTrace.Contains("LoginBonusPopup"))
		{
			return "BonusCollect";
		}
		if (stackTrace.Contains("RatingsFlow"))
		{
			return "RatingFeedback";
		}
		if (stackTrace.Contains("ServerHandler"))
		{
			return "Award";
		}
		if (stackTrace.Contains("ConsolationAward"))
		{
			return "ConsolationAward";
		}
		if (stackTrace.Contains("CollectWelcomeBonus"))
		{
			return "BonusCollect";
		}
		if (stackTrace.Contains("CollectDailyBonus"))
		{
			return "BonusCollect";
		}
		if (stackTrace.Contains("LevelUp"))
		{
			return "LevelUpReward";
		}
		if (stackTrace.Contains("RedeemFreePackage"))
		{
			return "FreeStorePack";
		}
		if (stackTrace.Contains("JackpotWheelPopup"))
		{
			return "JackpotWheel";
		}
		if (stackTrace.Contains("MegaCardsWheelUI"))
		{
			return "MegaCardsWheel";
		}
		if (stackTrace.Contains("DeeplinkComponent"))
		{
			return "Deeplink";
		}
		if (stackTrace.Contains("GiveFreePowerup"))
		{
			return "VideoAdIncentive";
		}
		if (stackTrace.Contains("endGame"))
		{
			return "PostgameWin";
		}
		if (stackTrace.Contains("DailyGoalHelper"))
		{
			return "DailyGoals";
		}
		if (stackTrace.Contains("PlayerProgressPopup"))
		{
			return "PostcardCollection";
		}
		if (stackTrace.Contains("CollectionsNewNormalPopup"))
		{
			return "PostcardCollection";
		}
		//Technically, this should never be reached by a real player
		if (stackTrace.Contains("ScriptedDebugPanelContent"))
		{
			return "!HackPanel!";
		}
		return "Unknown";
	}

	// Check the range is acceptable
	public decimal boundValue(decimal value)
	{
		// Floors negatives at zero and leaves any other value unchanged: -50 becomes 0 and 75
		// stays 75. There is no upper bound.
		return value < 0 ? 0 : value;
	}

	public decimal GetMinimumBet()
	{
		// Economy.getBet(0) serves as the threshold below which the out-of-credits event is
		// raised.
		return Economy.getBet(0);
	}

	// Encode the player for server call
	public Dictionary<string, object> Encode()
	{
		// Experience and total purchase are sent as strings, credits as a decimal. Country is
		// added only when the plugin returns a non-empty value, and free_item only when the local
		// flag exists. PlayerProperties then adds its own entries to the same dictionary.
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("level", level);							// level
		data.Add("experience_bind", "" + experience);			// exp
		data.Add("credits", credits);						// credits
		data.Add("no_ads", no_ads);						// no ads
		data.Add("total_purchase", "" + TotalPurchase);		// total_purchase
		data.Add("level_gift", levelGift);					// levelGift
		data.Add("lifetime_plays", lifetimePlays);
		data.Add("google_ad_id", DeviceIdPlugin.GetGoogleAdId());
		data.Add("client_version", DeviceIdPlugin.GetClientVersion());
		if (DeviceIdPlugin.GetCountry() != string.Empty)
		{
			data.Add("country", DeviceIdPlugin.GetCountry());
		}

		data.Add("email", Email);
		data.Add("last_daily_credits", last_daily_credits);

		if (PlayerPrefs.HasKey("player_got_free_item"))
		{
			data.Add("free_item", 1);
		}
		properties.Encode(ref data);
		return data;
	}

	/// <summary>
	/// Builds a fresh dictionary of device details on each call; notification_token is included
	/// only when non-empty.
	/// </summary>
	public object GetDeviceProperties()
	{
		Dictionary<string, object> data = new Dictionary<string, object>()
		{
			{"mac", DeviceProperties.MacAddress},
			{"model", DeviceProperties.DeviceModel},
			{"os", DeviceProperties.OSVersion},
			{"language", DeviceProperties.LanguageCode},
			{"platform", DeviceProperties.Platform},
			{"idfa", DeviceProperties.Idfa},
			{"client_version", DeviceIdPlugin.GetClientVersion()}
		};

		string notificationToken = DeviceProperties.notificationToken;
		if (!string.IsNullOrEmpty(notificationToken))
		{
			data.Add("notification_token", notificationToken);
		}

		return data;
	}

	private string createNewUserId()
	{
		return DeviceIdPlugin.GetDeviceId();
	}

	private string ParseUUID()
	{
		// PlayerPrefs.GetString returns an empty string when no uuid was saved.
		string uuid = PlayerPrefs.GetString("player_uuid");
		return uuid;
	}

	/// <summary>
	/// The string form is read first. If it is missing or not a number, the same key is read as an
	/// int, defaulting to 0. The string form keeps full decimal precision.
	/// </summary>
	private decimal ParseCredits()
	{
		decimal credits = 0;
		try
		{
			credits = decimal.Parse(PlayerPrefs.GetString("player_credits"));
		}
		catch (Exception)
		{
			credits = decimal.Parse(PlayerPrefs.GetInt("player_credits", 0).ToString());
		}
		return credits;
	}

	private decimal ParseExperience()
	{
		decimal exp = 0;
		try
		{
			exp = decimal.Parse(PlayerPrefs.GetString("player_experience"));
		}
		catch (Exception)
		{
			exp = decimal.Parse(PlayerPrefs.GetInt("player_experience", 0).ToString());
		}
		return exp;
	}

	/// <summary>
	/// Replaces the whole dictionary and converts each value through its text, so 12 and "12.5"
	/// become 12 and 12.5. The input is expected to be the Dictionary&lt;string, object&gt; that
	/// MiniJSON produces for a JSON object.
	/// </summary>
	private void ParsePlayerStats(IDictionary definition)
	{
		playerStats = new Dictionary<string, decimal>();
		foreach (KeyValuePair<string, object> k in (definition as Dictionary<string, object>))
		{
			playerStats.Add(k.Key, decimal.Parse(k.Value.ToString()));
		}
	}

	/// <summary>
	/// Rebuilt the same way as the stats, with every value kept as text; a missing saved value
	/// deserializes from "{}" to an empty map.
	/// </summary>
	private void ParseNetworkPromo(IDictionary objects)
	{
		network_promo = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> kp in (objects as Dictionary<string, object>))
		{
			network_promo.Add(kp.Key, kp.Value.ToString());
		}
	}

	/// <summary>
	/// A zero or negative server value leaves the current gift untouched.
	/// </summary>
	private void ProcessLevelUpGift(int serverValue)
	{
		if (serverValue > 0)
		{
			levelGift = serverValue;
		}
	}

	public void SetGift()
	{
		if (levelGift <= 1)
		{
			levelGift = 2;
			SaveState();
		}
	}

	/// <summary>
	/// Order matters: the player fields come first, then PlayerProperties is built with the
	/// new-player flag, then one save runs. For a new player that save writes player_client_created
	/// = 1, so the next launch takes the load branch.
	/// </summary>
	private void Load()
	{
		bool isPlayerNew = false;
		if (PlayerPrefs.GetInt(key_created, 0) >= 1)
		{
			LoadFromLocal();
		}
		else
		{
			CreateNewPlayer();
			isPlayerNew = true;
		}
		CreateCustomProperties(isPlayerNew);
		SaveState();
	}

	/// <summary>
	/// Reconciles only when the diff carries a level. With local level 5 and server level 6, the
	/// server wins. With both at 5, local experience 300 and server 250, the local values stay.
	/// With both at 5 and equal experience, nothing changes. A missing experience_bind counts as 0.
	/// </summary>
	private void ProcessRemainingAttributes(IDictionary diff)
	{
		if (!diff.Contains("level"))
		{
			return;
		}

		// A pending forced update skips the comparison once and is then cleared.
		if (forceUpdateFromServer)
		{
			forceUpdateFromServer = false;
			TrustServerData(diff);
			return;
		}
		int diffLevel = int.Parse(diff["level"].ToString());

		// Is our level higher than the servers?
		if (level > diffLevel)
		{	// If our data is more up to date, don't update.
			return;
		}
		// If the server has a higher level than what we have, trust server data
		if (level < diffLevel)
		{
			TrustServerData(diff);
			return;
		}
		// Do we have more experience from the correct level than the server?
		decimal diffExperience= decimal.Parse("0");
		if (diff.Contains("experience_bind"))
		{
			diffExperience = decimal.Parse(diff["experience_bind"].ToString());
		}
		if (experience > diffExperience)
		{	// If our data is more up to date, don't update
			return;
		}

		// If the server has more experience than what we have, trust server data
		if (experience < diffExperience)
		{
			TrustServerData(diff);
			return;
		}
	}

	/*This function doesn't care about time stamps.
	 * INSTEAD, you make sure nothing else can change what's in here and then we trust the server entirely
	 * if the level is SMALLER than the server's. Needs to be used for false positives.
	 */
	private void TrustServerData(IDictionary diff)
	{
		//First update server distrusted data
		level = diff["level"] == null ? level : int.Parse(diff["level"].ToString());
		// Economy is given the level right after it is taken over, so later lookups use the
		// server's level.
		Economy.setLevel(level);

		// A null credits value keeps the local balance. NumberStyles.Any accepts signs, separators
		// and currency symbols, and the result is not floored at zero.
		_credits = diff["credits"] == null ? _credits : decimal.Parse(diff["credits"].ToString(), System.Globalization.NumberStyles.Any);

		// Handles the case where experience is null or Empty
		decimal experience_local = 0;
		// Experience comes from experience_bind if present, otherwise from an integer experience
		// value, otherwise it stays as is.
		if (diff.Contains("experience_bind"))
		{
			experience_local = decimal.Parse(diff["experience_bind"].ToString(), System.Globalization.NumberStyles.Any);
		}
		else
		{
			experience_local = diff.Contains("experience") ? int.Parse(diff["experience"].ToString()) : experience;
		}
		experience = experience_local;

		// Purchase totals and lifetime plays only ever rise, so a lower server value is ignored. A
		// missing lifetime_plays counts as 0 and changes nothing.
		if (diff["total_purchase"] != null)
		{
			float servertotalPurchase = float.Parse(diff["total_purchase"].ToString());
			if (servertotalPurchase > TotalPurchase)
			{
				TotalPurchase = servertotalPurchase;
			}
		}

		int serverlifetimePlays = diff.Contains("lifetime_plays") ? int.Parse(diff["lifetime_plays"].ToString()) : 0;
		if (serverlifetimePlays > lifetimePlays)
		{
			lifetimePlays = serverlifetimePlays;
		}

		// Never overwrite a true with a false!
		if (diff.Contains("free_item"))
		{
			PlayerPrefs.SetInt("player_got_free_item", 1);
		}

		// Only server no_ads values above 1 are taken over.
		if (diff.Contains("no_ads"))
		{
			int diffNoAds = int.Parse(diff["no_ads"].ToString());
			if (diffNoAds > 1)
			{
				no_ads = diffNoAds;
			}
		}
		if (diff["level_gift"] != null)
		{
			ProcessLevelUpGift(int.Parse(diff["level_gift"].ToString()));
		}

		//Then update the extrapolations
		properties.Update(diff);
		// Stores player and properties together and flushes them to disk.
		SaveState();
	}

	/// <summary>
	/// Resets every persisted field to its starting value and sets Economy to level 1.
	/// PlayerProperties is built separately by CreateCustomProperties afterwards.
	/// </summary>
	private void CreateNewPlayer()
	{
		id = " ";
		Economy.setLevel(1);
		uuid = createNewUserId();
		support = "00-00-00";
		// Economy.initialCredits is converted to a whole number before being stored.
		_credits = Convert.ToInt64(Economy.initialCredits);
		experience = 0;
		created_at = DateTime.UtcNow;
		// Random.Range with int arguments excludes the upper bound, so it yields 1 to 10. Values 1
		// to 5 give "A", an even split.
		playerBucket = UnityEngine.Random.Range(1, 11) < 6 ? "A" : "B";

		// MinValue lets the first UpdateData fill this in.
		last_daily_credits = DateTime.MinValue;
		clientCreated = 1;
		level = 1;
		no_ads = 1;
		lifetimePlays = 0;
		bonuses_collected = 0;
		linkCode = "000000";
		email = string.Empty;

		last_purchase = DateTime.UtcNow.AddSeconds(-172800);
		max_item_purchased = " ";
		total_purchased = 0;
		transactionsAverageAmount = 0;
		num_purchase = 0;
		lastPurchasePrice = 0;
		maxPurchasePrice = 0;
		playerStats = new Dictionary<string, decimal>();
		levelGift = 0;
		firstClientVersion = string.Empty;
		legacyBonus = 0;
		isNew = true;
		network_promo = new Dictionary<string, string>();
	}

	private void CreateCustomProperties(bool isPlayerNew)
	{
		// Replaces any previous PlayerProperties instance.
		properties = new PlayerProperties(isPlayerNew);
	}

	private void LoadFromLocal()
	{
		id = PlayerPrefs.GetString("player_id");
		uuid = ParseUUID();
		support = PlayerPrefs.GetString("player_support", "00-00-00");
		_credits = ParseCredits();
		experience = ParseExperience();
		// On a missing or unparsable date, TryParse leaves DateTime.MinValue in the field.
		DateTime.TryParse(PlayerPrefs.GetString("player_created_at"), out created_at);
		// A new random bucket is drawn only when none was saved; the SaveState at the end of Load
		// then stores it.
		playerBucket = PlayerPrefs.GetString("player_bucket", UnityEngine.Random.Range(1, 11) < 6 ? "A" : "B");
		DateTime.TryParse(PlayerPrefs.GetString("player_last_daily_credits"), out last_daily_credits);
		clientCreated = PlayerPrefs.GetInt("player_client_created");
		level = PlayerPrefs.GetInt("player_level");
		no_ads = PlayerPrefs.GetInt("player_no_ads", 1);
		lifetimePlays = PlayerPrefs.GetInt("player_lifetime_plays", 0);
		bonuses_collected = PlayerPrefs.GetInt("player_bonuses_collected", 0);
		linkCode = PlayerPrefs.GetString("player_link_code", "000000");
		email = PlayerPrefs.GetString("player_email", string.Empty);
		DateTime.TryParse(PlayerPrefs.GetString("player_last_purchase"), out last_purchase);
		max_item_purchased = PlayerPrefs.GetString("player_max_item_purchased");
		total_purchased = PlayerPrefs.GetFloat("player_total_purchased", 0);
		transactionsAverageAmount = PlayerPrefs.GetFloat("player_transactions_average_amount", 0);
		num_purchase = PlayerPrefs.GetInt("player_num_purchase", 0);
		lastPurchasePrice = PlayerPrefs.GetFloat("player_last_purchase_price", 0);
		maxPurchasePrice = PlayerPrefs.GetFloat("player_max_purchase_price", 0);
		firstClientVersion = PlayerPrefs.GetString("first_client_version", string.Empty);
		legacyBonus = PlayerPrefs.GetInt("legacy_bonus", 0);

		ParsePlayerStats(Json.Deserialize(PlayerPrefs.GetString("player_stats")) as IDictionary);
		ParseNetworkPromo(Json.Deserialize(PlayerPrefs.GetString("player_network_promo", "{}")) as IDictionary);
		levelGift = PlayerPrefs.GetInt("player_levelGift");
		adsCount = PlayerPrefs.GetInt("player_ads_count", 0);
		coupons = new List<Coupon>();
		// Coupons are stored as a JSON list of encoded dictionaries; an absent key yields an empty
		// list.
		foreach (object saved in (List<object>)Json.Deserialize(PlayerPrefs.GetString("player_coupons", "[]")))
		{
			Coupon coupon = new Coupon();
			coupon.Decode((Dictionary<string, object>)saved);
			coupons.Add(coupon);
		}

		// Economy gets the loaded level last, after all fields are in place.
		Economy.setLevel(level);
	}

	/// <summary>
	/// Writes every field to PlayerPrefs. With write false nothing reaches disk until a later
	/// PlayerPrefs.Save, which SaveState supplies. Dates are stored in their default string form
	/// and read back with DateTime.TryParse.
	/// </summary>
	private void Save(bool write = true)
	{
		PlayerPrefs.SetString("player_id", id);
		PlayerPrefs.SetString("player_uuid", uuid);
		PlayerPrefs.SetString("player_support", support);
		// Credits and experience are stored as strings so decimals survive; ParseCredits and
		// ParseExperience read them back.
		PlayerPrefs.SetString("player_credits", "" + credits);
		PlayerPrefs.SetString("player_experience", "" + experience);
		PlayerPrefs.SetString("player_created_at", "" + created_at);
		PlayerPrefs.SetString("player_bucket", playerBucket);
		PlayerPrefs.SetString("player_last_daily_credits", "" + last_daily_credits);
		PlayerPrefs.SetString("player_link_code", linkCode);
		PlayerPrefs.SetString("player_email", email);
		PlayerPrefs.SetInt("player_client_created", clientCreated);
		PlayerPrefs.SetInt("player_level", level);
		PlayerPrefs.SetInt("player_no_ads", no_ads);
		PlayerPrefs.SetInt("player_lifetime_plays", lifetimePlays);
		PlayerPrefs.SetInt("player_bonuses_collected", bonuses_collected);
		PlayerPrefs.SetString("player_last_purchase", "" + last_purchase);
		PlayerPrefs.SetString("player_max_item_purchased", max_item_purchased);
		PlayerPrefs.SetFloat("player_total_purchased", total_purchased);
		PlayerPrefs.SetFloat("player_transactions_average_amount", transactionsAverageAmount);
		PlayerPrefs.SetInt("player_num_purchase", num_purchase);
		PlayerPrefs.SetFloat("player_last_purchase_price", lastPurchasePrice);
		PlayerPrefs.SetFloat("player_max_purchase_price", maxPurchasePrice);

		PlayerPrefs.SetString("player_stats", Json.Serialize(playerStats));
		PlayerPrefs.SetInt("player_levelGift", levelGift);
		PlayerPrefs.SetString("player_network_promo", Json.Serialize(network_promo));
		PlayerPrefs.SetInt("player_ads_count", adsCount);
		PlayerPrefs.SetString("player_coupons", Json.Serialize(coupons.ConvertAll(c => c.Encode())));
		PlayerPrefs.SetString("first_client_version", firstClientVersion);
		PlayerPrefs.SetInt("legacy_bonus", legacyBonus);

		if (write)
		{
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// There is no setter; outside code changes credits through SetCredits or AddCredits.
	/// </summary>
	public decimal credits
	{
		get { return _credits; }
	}

	public decimal experience
	{
		get { return _experience; }
		set { _experience = value; }
	}

	public int LifetimePlays
	{
		get { return lifetimePlays; }
		set { lifetimePlays = value; }
	}

	public string MaxItemPurchased
	{
		get { return max_item_purchased; }
		set { max_item_purchased = value; }
	}

	public float TotalPurchase
	{
		get { return total_purchased; }
		set { total_purchased = value; }
	}

	public float TransactionsAverageAmount
	{
		get { return transactionsAverageAmount; }
		set { transactionsAverageAmount = value; }
	}

	public int NumPurchase
	{
		get { return num_purchase; }
		set { num_purchase = value; }
	}

	public float LastPurchasePrice
	{
		get { return lastPurchasePrice; }
		set { lastPurchasePrice = value; }
	}

	public float MaxPurchasePrice
	{
		get { return maxPurchasePrice; }
		set { maxPurchasePrice = value; }
	}

	public Dictionary<string, decimal> PLAYER_STATS
	{
		get
		{
			return playerStats;
		}
		set
		{
			playerStats = value;
		}

	}

	public Dictionary<string, string> networkPromo
	{
		get
		{
			return network_promo;
		}
	}

	/// <summary>
	/// True only for a player at level 1 with zero experience.
	/// </summary>
	public bool isReallyNew
	{
		get
		{
			return level == 1 && experience == 0;
		}
	}

	public int AdsCount
	{
		get { return adsCount; }
		set { adsCount = value; }
	}

	/// <summary>
	/// Reports a pending award once and clears it, so a second call returns false until the flag is
	/// set again.
	/// </summary>
	public bool ReceivedHDGift()
	{
		if (receivedHDAward)
		{
			receivedHDAward = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// A non-empty email from the device plugin takes precedence over the stored one. The setter
	/// only changes the stored value, which Save persists.
	/// </summary>
	public string Email
	{
		get
		{
			string googleEmail = DeviceIdPlugin.GetEmail();
			if (googleEmail != null && googleEmail != string.Empty)
			{
				return googleEmail;
			}

			return email;
		}

		set
		{
			email = value;
		}
	}

	// This should be false by default, is modified in Syncronizer.
	public bool forceUpdateFromServer { get; set; }

	/// <summary>
	/// The setter replaces the properties object; SaveState, Encode and the Add methods use the
	/// replacement afterwards.
	/// </summary>
	public PlayerProperties Properties
	{
		get { return properties;}
		set { properties = value; }
	}
}
