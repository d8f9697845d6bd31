/*
 * Reports a purchase bridge's health to the plugin observer system as a purchase-bridge observer
 * named for the Kindle store.
 */
using UnityEngine;

public class AmazonPurchasesBridge : PurchasesBridge, PluginObserver
{
    private bool initialized;

    public AmazonPurchasesBridge(InAppPurchasesManager manager) : base(manager)
    {

    }

    public PluginObserverManager.ObserverType getType()
    {
        return PluginObserverManager.ObserverType.PurchaseBridge;
    }

    public string pluginName()
    {
        return "Kindle Store";
    }

    /// <summary>
    /// The checks run in order, so an uninitialized bridge reports that even when the manager is
    /// ready.
    /// </summary>
    public string errorMessage()
    {
        string message = "";

        if (isInitialized() == false)
            message = "Not initialized!";
        else if (isWorking() == false)
            message = "Failed to query the inventory, service not working.";
        else
            message = "Bridge working correctly.";

        return message;
    }

    /// <summary>
    /// Working depends only on the shared purchases manager's Initialized flag, not on this
    /// bridge's own flag.
    /// </summary>
    public bool isWorking()
    {
        return manager.Initialized;
    }

    public bool isInitialized()
    {
        return initialized;
    }
}
