/*
 * Sends purchases through UnityBridge, passing the SKU and this bridge, and marks the shared
 * manager initialized at init without using the key.
 */
using UnityEngine;

public class FacebookPurchaseBridge : PurchasesBridge {
    public FacebookPurchaseBridge(InAppPurchasesManager manager) : base(manager) {
        Log("FacebookPurchaseBridge");
    }

    public override void init(string key) {
        Log("Init Facebook Purchase Bridge!");
        manager.Initialized = true;
    }

    public override void Purchase(string sku) {
        Log("FacebookPurchaseBridge PURCHASE " + sku);
        UnityBridge.Purchase(sku, this);
    }

    /// <summary>
    /// Lets callers consume by id alone by building a purchase record first, then taking the same
    /// logging path as the override.
    /// </summary>
    public void Consume(string purchasedId) {
        Consume(BuildPurchase(purchasedId));
    }

    public override void Consume(NativePurchase nativePurchase) {
        Log("FacebookPurchaseBridge CONSUME " + nativePurchase.Sku);
        base.Consume(nativePurchase);
    }
}
