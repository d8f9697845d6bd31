/*
 * Routes store purchases through App.Purchases. Along the way it stamps each purchase with the UI
 * purchase point recorded by the last PurchasePointTracker click. That point is static and shared,
 * and nothing here resets it, so a later purchase without a click reuses the previous point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseProxy {

    private static TrackerPurchasePoints currentPurchasePoint = TrackerPurchasePoints.UNKNOWN;
    public static TrackerPurchasePoints CurrentPurchasePoint 
    {
        get { return PurchaseProxy.currentPurchasePoint; }
        set { PurchaseProxy.currentPurchasePoint = value; }
    }

    private static string GetPurchasePrefix()
    {
        string appType = string.Empty;
        return appType;
    }

    
    public static void Purchase(string sku) {
        Purchase(new PurchaseModel { Id = sku});
    }

    public static void Purchase(PurchaseModel purchase) {
        // A non-zero Credits value only logs an error. The purchase still goes ahead.
        if (purchase.Credits != 0) {
            Debug.LogError("Tried to make a purchase on purchase procy w/ a non-empty purchase model. This would cause credits to be unexpectedly doubled.");
        }
        string appType = GetPurchasePrefix();
        purchase.Id = appType + purchase.Id;

        // A purchase point already set on the model is kept. Only UNKNOWN is replaced by the
        // shared one.
        if (purchase.TrackerPurchasePoint == TrackerPurchasePoints.UNKNOWN)
        {
            purchase.TrackerPurchasePoint = currentPurchasePoint;
        }

        if (currentPurchasePoint == TrackerPurchasePoints.UNKNOWN)
        {
            Debug.LogError("PURCHASE TRACKING POINT WAS NOT PROPERLY SET. " + purchase.ToString());
        }

        // The intent notification is posted before the purchase is tried, so it fires even when
        // App.Purchases.Purchase returns false. The tracking event is sent only on success.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseIntent");

        if (!App.Purchases.Purchase(purchase)) {
            return;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("sku", purchase.Id);
        App.Tracker.track(Events.PURCHASE_INTENT, parameters);

    }
}
