/*
 * Adapts tracking for bingo. It gives the amplitude tracker to the button log manager after the
 * trackers are set up, reports currencies from BingoApp.Data, sets the ads games value to 40, and
 * registers currency events. Each event uses the parameter name "Amount", except three purchase
 * events that use "Quantity". Per-location events are built by appending BingoEvents suffixes to
 * each location name. BingoEvents holds all the event name strings.
 */
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public class BingoTrackingComponent : TrackingComponent {

    public BingoTrackingComponent (string gameName, string gameObjectName): base(gameName, gameObjectName) {
		componentName = "BingoTrackingComponent";
	}
    /// <summary>
    /// Hands the amplitude field from the base class to UIButtonLogManager.
    /// </summary>
    protected override void postTrackerLogic () {
        UIButtonLogManager.Init(amplitude);
    }

    public override string getPlayerVirtualCurrencies () {
        return BingoApp.Data.getPlayerVirtualCurrencies ();
    }

    protected override int GamesToShowAds
    {
        get { return 40; }
    }

    /// <summary>
    /// Events are registered in groups: credit and coin exchange, purchases with coins, key
    /// spending on chests, chest rewards, per-location card and credit events, and finally in-game
    /// rewards and purchases. Each event name passed here is paired with the parameter name that
    /// follows it.
    /// </summary>
    protected override void initializeSpecificEvents () {
        currencyTracker.AddEvent (BingoEvents.CREDITS_SPENT_ON_COINS, "Amount");
        currencyTracker.AddEvent (BingoEvents.COINS_BOUGHT_WITH_CREDITS, "Amount");

        currencyTracker.AddEvent (BingoEvents.COINS_SPENT_ON_DAUBERS, "Amount");
        currencyTracker.AddEvent (BingoEvents.COINS_SPENT_ON_KEYS, "Amount");
        currencyTracker.AddEvent (BingoEvents.COINS_SPENT_ON_POWERUPS, "Amount");
        currencyTracker.AddEvent (BingoEvents.COINS_SPENT_ON_ITEMS, "Amount");

        currencyTracker.AddEvent (BingoEvents.DAUBERS_BOUGHT_WITH_COINS, "Amount");
        currencyTracker.AddEvent (BingoEvents.KEYS_BOUGHT_WITH_COINS, "Amount");
        currencyTracker.AddEvent (BingoEvents.POWERUPS_BOUGHT_WITH_COINS, "Amount");
        currencyTracker.AddEvent (BingoEvents.ITEMS_BOUGHT_WITH_COINS, "Amount");

        currencyTracker.AddEvent (BingoEvents.KEYS_SPENT_ON_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.KEYS_SPENT_ON_SUPER_CHESTS, "Amount");

        currencyTracker.AddEvent (BingoEvents.COINS_WON_FROM_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.COINS_WON_FROM_SUPER_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.CREDITS_WON_FROM_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.CREDITS_WON_FROM_SUPER_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.KEYS_WON_FROM_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.KEYS_WON_FROM_SUPER_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.POWERUPS_WON_FROM_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.POWERUPS_WON_FROM_SUPER_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.ITEMS_WON_FROM_CHESTS, "Amount");
        currencyTracker.AddEvent (BingoEvents.ITEMS_WON_FROM_SUPER_CHESTS, "Amount");


        // The location list is read once, when this method runs, so a location added to
        // LocationsManager later gets no events. Each location adds eight events; five locations
        // add 40. A location named Park yields, for example, "Park Manual Cards Bought", because
        // every LOCATION_ suffix begins with a space.
        List<string> locationsNames = LocationsManager.Instance.GetLocationsNames();
        foreach (string locationName in locationsNames) {
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_AUTO_CARDS_BOUGHT, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_CREDITS_SPENT, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_MANUAL_CARDS_WON, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_HIDDEN_CARDS_WON, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_AUTO_CARDS_WON, "Amount");
            currencyTracker.AddEvent (locationName + BingoEvents.LOCATION_CREDITS_WON, "Amount");
        }

        currencyTracker.AddEvent (BingoEvents.COINS_WON_FROM_SQUARES, "Amount");
        currencyTracker.AddEvent (BingoEvents.POWERUPS_SPENT, "Amount");
        currencyTracker.AddEvent (BingoEvents.BOARDS_AFFECTED_BY_POWERUPS, "Amount");
        currencyTracker.AddEvent (BingoEvents.BONUS_BONUS_CREDITS, "Amount");

        //different from regular AppEvents

        currencyTracker.AddEvent (Events.PURCHASE_KEYS, "Quantity");
        currencyTracker.AddEvent (Events.PURCHASE_POWERUPS, "Quantity");
        currencyTracker.AddEvent (BingoEvents.PURCHASE_COINS, "Quantity");

    }


}
/// <summary>
/// The strings here are the event keys registered with currencyTracker. The LOCATION_ entries are
/// suffixes, not complete names; they begin with a space so that a location name plus a suffix
/// reads as separate words.
/// </summary>
public class BingoEvents
{

    public static string CREDITS_SPENT_ON_COINS = "Credits Spent On Coins";
    public static string COINS_BOUGHT_WITH_CREDITS = "Coins Bought With Credits";

    public static string COINS_SPENT_ON_DAUBERS = "Coins Spent On Daubers";
    public static string COINS_SPENT_ON_KEYS = "Coins Spent On Keys";
    public static string COINS_SPENT_ON_POWERUPS = "Coins Spent On Powerups";
    public static string COINS_SPENT_ON_ITEMS = "Coins Spent On Items";

    public static string DAUBERS_BOUGHT_WITH_COINS = "Daubers Bought With Coins";
    public static string KEYS_BOUGHT_WITH_COINS = "Keys Bought With Coins";
    public static string POWERUPS_BOUGHT_WITH_COINS = "Powerups Bought With Coins";
    public static string ITEMS_BOUGHT_WITH_COINS = "Items Bought With Coins";

    public static string KEYS_SPENT_ON_CHESTS = "Keys Spent On Chests";
    public static string KEYS_SPENT_ON_SUPER_CHESTS = "Keys Spent On Super Chests";

    public static string COINS_WON_FROM_CHESTS = "Coins Won From Chests";
    public static string COINS_WON_FROM_SUPER_CHESTS = "Coins Won From Super Chests";
    public static string CREDITS_WON_FROM_CHESTS = "Credits Won From Chests";
    public static string CREDITS_WON_FROM_SUPER_CHESTS = "Credits Won From Super Chests";
    public static string KEYS_WON_FROM_CHESTS = "Keys Won From Chests";
    public static string KEYS_WON_FROM_SUPER_CHESTS = "Keys Won From Super Chests";
    public static string POWERUPS_WON_FROM_CHESTS = "Powerups Won From Chests";
    public static string POWERUPS_WON_FROM_SUPER_CHESTS = "Powerups Won From Super Chests";
    public static string ITEMS_WON_FROM_CHESTS = "Items Won From Chests";
    public static string ITEMS_WON_FROM_SUPER_CHESTS = "Items Won From Super Chests";

    public static string LOCATION_MANUAL_CARDS_BOUGHT = " Manual Cards Bought";
    public static string LOCATION_HIDDEN_CARDS_BOUGHT = " Hidden Cards Bought";
    public static string LOCATION_AUTO_CARDS_BOUGHT = " Auto Cards Bought";
    public static string LOCATION_CREDITS_SPENT = " Credits Spent";
    public static string LOCATION_MANUAL_CARDS_WON = " Manual Cards Won";
    public static string LOCATION_HIDDEN_CARDS_WON = " Hidden Cards Won";
    public static string LOCATION_AUTO_CARDS_WON = " Auto Cards Won";
    public static string LOCATION_CREDITS_WON = " Credits Won";

    public static string COINS_WON_FROM_SQUARES = "Coins Won From Squares";
    public static string POWERUPS_SPENT = "Powerups Spent";
    public static string BOARDS_AFFECTED_BY_POWERUPS = "Boards Affected By Powerups";
    public static string BONUS_BONUS_CREDITS = "Bonus Bonus Credits";

    public static string CREDITS_GAINED_FROM_COUPONS = "Credits Gained From Coupons";
    public static string KEYS_GAINED_FROM_COUPONS = "Keys Gained From Coupons";
    public static string COINS_GAINED_FROM_COUPONS = "Coins Gained From Coupons";

    public static string PURCHASE_COINS = "Purchase Coins";
}
