/*
 * Sends an in-app purchase to the server for validation and, once the reply confirms it, reports
 * revenue and transaction events to the tracker. ProcessPurchase passes the purchase to
 * ServerValidatePurchase, which stores it in fields and posts it to /api/purchases. ServerCallback
 * later reads those same fields, so it uses whichever purchase they hold when the reply arrives.
 * DoTrackValidatedPurchase is a separate path that sends revenue straight to the Amplitude and
 * AppLovin components. Instance creates a persistent GameObject on first access.
 */
using System;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public class TrackingHandler : DefaultHandler
{
    private PurchaseModel currentPurchase;
    private NativePurchase currentNativePurchase;
    private static TrackingHandler _instance;

    static bool _initialized = false;

    public void ProcessPurchase(PurchaseModel currentPurchase, NativePurchase purchaseInfo)
    {
        String sanatPackageId = currentPurchase.Id;
        // On company devices and in the editor, neither the server validation nor the average
        // calculation runs.
        if (AllowedDevices.CompanyDevice() || Application.isEditor)
            return;
        // If the API is unreachable this sends nothing, but the average calculation below still
        // runs.
        ServerValidatePurchase(currentPurchase, purchaseInfo);

        // The running average is fed the sale price right away, without waiting for the server's
        // answer.
        AverageEventCalculator calculator = new AverageEventCalculator("total_average_transaction");
        calculator.Calculate(currentPurchase.SalePrice);
    }

    private void ServerValidatePurchase(PurchaseModel currentPurchase, NativePurchase currentNativePurchase)
    {
        // The fields are set before the reachability check, so they hold this purchase even when
        // no request is sent.
        this.currentPurchase = currentPurchase;
        this.currentNativePurchase = currentNativePurchase;
        if(!App.ApiRequester.Reachable())
            return;
        Dictionary<String, object> data = new Dictionary<string, object>();
        decimal quantity = ChooseQuantity();
        data.Add("package", currentPurchase.Id);
        // The cast truncates, so a fractional quantity such as 2.5 is sent as 2.
        data.Add("quantity", (int)quantity);
        data.Add("level", App.Player.level);
        data.Add("balance", App.Player.credits);
        data.Add("plays", App.Player.LifetimePlays);
        // Price is sent in whole cents, truncated: 4.99 becomes 499.
        data.Add("price", (int)(currentPurchase.SalePrice * 100));
        data.Add("user_public_id",App.Player.id);
        // The store adds its own receipt fields into the same dictionary, passed by ref.
        if(currentNativePurchase != null)
            currentNativePurchase.AddStoreSpecificDataForValidation(ref data);
        App.ApiRequester.DoPost("/api/purchases", data, ServerCallback, 10, false, false);
    }

    /// <summary>
    /// Credits, coupons and bundles, and any type not listed, all report the Credits count.
    /// </summary>
    private decimal ChooseQuantity()
    {
        switch (currentPurchase.PurchaseType)
        {
        case Consumable.credits:
            return currentPurchase.Credits;
        case Consumable.coupons:
            return currentPurchase.Credits;
        case Consumable.bundles:
            return currentPurchase.Credits;
        case Consumable.keys:
            return currentPurchase.Keys;
        case Consumable.eggs:
            return currentPurchase.Eggs;
        case Consumable.powerups:
            return currentPurchase.Powerups;
        case Consumable.powerspins:
            return currentPurchase.Powerspins;
        }
        return currentPurchase.Credits;
    }

    void ServerCallback(String method, Dictionary<string, object> response)
    {
        // A missing response or a response without "validated" leaves both trust flags untouched
        // and tracks nothing.
        if(response == null || !response.ContainsKey("validated"))
            return;
        JsonDictionary jDict = new JsonDictionary(response);
        Boolean validated = false;
        if (jDict.getBool("validated"))
        {
            validated = true;
        }
        // A rejected purchase marks the user untrusted and validation as not working, and skips
        // all tracking.
        if (validated == false)
        {
            GooglePurchasesBridge.TrustUser = false;
            PluginObserverManager.isPurchaseValidationWorking = false;
            return;
        }
        PluginObserverManager.isPurchaseValidationWorking = true;
        // Passed by ref, so the handler can replace the stored purchase before DoTrackPurchase
        // reads it.
        ClubsBonusHandler.ServerValidatedPurchase(ref currentPurchase);
        DoTrackPurchase();
    }

    private void DoTrackPurchase()
    {
        // Company devices with tracking disabled only reset the purchase point to the lobby
        // credits button and report nothing.
        if(AllowedDevices.CompanyDevice() && AllowedDevices.TrackingAllowed == false)
        {
            PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Store_Lobby_Button_Credits;
            return;
        }
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("Item Purchased", currentPurchase.Id);
        properties.Add("Dollars Spent", currentPurchase.SalePrice);
        properties.Add("Quantity", currentPurchase.Credits);
        App.Tracker.track(Events.REAL_PURCHASE, properties, false);
        // Stored as a UTC date only, in month/day/year order.
        App.Tracker.superProperty(Events.MOST_RECENT_PURCHASE, DateTime.UtcNow.ToString("MM/dd/yyyy"));
        App.Tracker.increment(Events.LIFETIME_REVENUE, (currentPurchase.SalePrice).ToString());
        App.Tracker.peopleIncrement(Events.LIFETIME_REVENUE, (currentPurchase.SalePrice + "").ToString());
        Dictionary<string, object> chargeProperties = new Dictionary<string, object>();
        chargeProperties.Add("Item Purchased", currentPurchase.Id);
        chargeProperties.Add("Quantity", currentPurchase.Credits);
        chargeProperties.Add("Purchase_Info", currentNativePurchase);
        App.Tracker.trackCharge((currentPurchase.SalePrice).ToString(),chargeProperties);
        Dictionary<string, object> properties2 = new Dictionary<string, object>();
        // Previous balances are the current balances minus the purchased amounts; for example,
        // 1500 credits after a 1000-credit purchase with a 100 VIP contribution gives 400.
        properties2.Add("Previous Balance Credits", App.Player.credits - currentPurchase.Credits-currentPurchase.VipContribution);
        properties2.Add("Previous Balance Coins", App.Player.Properties.coins - currentPurchase.Alternate_Credits);
        properties2.Add("Previous Balance Keys", App.Player.Properties.keys - currentPurchase.Keys);
        properties2.Add("Previous Balance Powerups", App.Player.Properties.powerups_count - currentPurchase.Powerups);
        properties2.Add("Price", currentPurchase.SalePrice);
        properties2.Add("Amount Credits",currentPurchase.Credits);
        properties2.Add("Amount Credits VIP", currentPurchase.VipContribution);
        properties2.Add("Amount Coins", currentPurchase.Alternate_Credits);
        properties2.Add("Amount Keys", currentPurchase.Keys);
        properties2.Add("Amount Powerups", currentPurchase.Powerups);
        properties2.Add("Package", currentPurchase.Id);
        properties2.Add("Timestamp", DateTime.UtcNow.ToString());
        properties2.Add("Type", currentPurchase.PurchaseType.ToString());

        // The entry point is reported as the enum's integer value, not its name.
        int trackerPurchasePoint = (int)currentPurchase.TrackerPurchasePoint;
        properties2.Add("Entry Point", trackerPurchasePoint);
        App.Tracker.track(Events.TRANSACTION, properties2, false);
        TrackSpecificGameLogic(currentPurchase);
    }

    /// <summary>
    /// Returns the current balance minus amount for credits, coupons, keys and powerups, and 1 for
    /// special and any other type.
    /// </summary>
    private object GetPreviousBalance(decimal amount)
    {
        switch (currentPurchase.PurchaseType)
        {
        case Consumable.credits:
            return App.Player.credits - amount;
        case Consumable.coupons:
            return App.Player.credits - amount;
        case Consumable.keys:
            return App.Player.Properties.keys - amount;
        case Consumable.special:
            return 1;
        case Consumable.powerups:
            return App.Player.Properties.powerups_count - amount;
        }
        return 1;
    }

    public void DoTrackValidatedPurchase(NativePurchase purchase)
    {
        // Any exception, including one from the price lookup, is logged as a warning with the SKU
        // and stack trace and is not rethrown.
        try
        {

            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties.Add("Purchase_Info", purchase);
            // Price comes from the package table by SKU, not from the purchase model used
            // elsewhere.
            float price = PurchasesHandler.GetPriceByPackageId(purchase.Sku);
            TrackingComponent trackingComponent = App.GetComponent(typeof(TrackingComponent)) as TrackingComponent;
            // Each tracker call checks for the component separately, so a missing component skips
            // both calls without raising.
            if(trackingComponent != null)
                trackingComponent.Amplitude.TrackRevenue(price.ToString(),properties);
            if(trackingComponent != null)
                trackingComponent.AppLovin.TrackValidatedPurchase(price.ToString(),properties);
        }
        catch (Exception e)
        {
            Debug.LogWarning("DoTrackValidatedPurchase :: Tracking of purchase failed :: "+ purchase.Sku + " :: " + e.StackTrace);
        }
    }
    /// <summary>
    /// Virtual, so a subclass can replace the per-game events; here the location is always
    /// "undefined".
    /// </summary>
    protected virtual void TrackSpecificGameLogic(PurchaseModel currentPurchase)
    {
        string locationStr = "undefined";
        // CeilToInt rounds up, so a 4.99 sale counts as 5.
        int salePrice = (int)Mathf.CeilToInt(currentPurchase.SalePrice);
        App.Tracker.track(Events.LOCATION_PURCHASE_CASH_SPENT + " " + locationStr, "Amount", salePrice);
        App.Tracker.track(Events.LOCATION_PURCHASE_COUNT + " " + locationStr, "Amount", 1);

        try
        {
            Dictionary<string, object> datatrackPurchaseProperties = new Dictionary<string, object>();
            datatrackPurchaseProperties.Add("Item Purchased", currentPurchase.Id);
            datatrackPurchaseProperties.Add("Dollars Spent", currentPurchase.SalePrice);

          
            String event_name = Events.PURCHASE_CREDITS;
            // Credits is the default amount, so bundles, chest, powerspins and coupons report the
            // Credits count under their own event names.
            decimal purchase_amount = currentPurchase.Credits;
            switch (currentPurchase.PurchaseType)
            {
                case Consumable.eggs:
                    purchase_amount = currentPurchase.Eggs;
                    event_name = Events.PURCHASE_EGGS;
                    break;
                case Consumable.keys:
                    purchase_amount = currentPurchase.Keys;
                    event_name = Events.PURCHASE_KEYS;
                    break;
                case Consumable.bundles:
                    event_name = Events.PURCHASE_BUNDLE;
                    break;
                case Consumable.chest:
                    event_name = Events.PURCHASE_CHANCES;
                    break;
                case Consumable.powerups:
                    purchase_amount = currentPurchase.Powerups;
                    event_name = Events.PURCHASE_POWERUPS;
                    break;
                case Consumable.powerspins:
                    event_name = Events.PURCHASE_POWERSPIN;
                    break;
                case Consumable.coupons:
                    event_name = Events.PURCHASE_COUPON;
                    break;
                case Consumable.credits:
                    purchase_amount = currentPurchase.Credits;
                    event_name = Events.PURCHASE_CREDITS;
                    break;
                case Consumable.alternate_credits:
                    purchase_amount = currentPurchase.Alternate_Credits;
                    event_name = Events.PURCHASE_COINS;
                    break;
                default:
                    break;
            }

            // Truncated to int, like the quantity sent to the server.
            datatrackPurchaseProperties.Add("Quantity", (int)purchase_amount);
			
            App.Tracker.track(event_name, datatrackPurchaseProperties, false);
        }
        catch (Exception)
        {
        }
    }
    void Awake()
    {
        // Unity only keeps root objects across scene loads, so the object is detached before
        // DontDestroyOnLoad.
        gameObject.transform.parent = null;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        _initialized = true;
    }

    public static TrackingHandler Instance
    {
        get
        {
            // The first access creates the GameObject; AddComponent runs Awake, which makes it
            // persist across scenes.
            if (_instance == null)
            {
                GameObject go = new GameObject("TrackingHandler");
                _instance = go.AddComponent<TrackingHandler>();
            }
            return _instance;
        }
    }
}
