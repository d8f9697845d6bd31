/*
 * Sends tracking events to an Android Java plugin. Only the three-argument trackEvent and
 * getReferral reach the plugin; the other Tracker overrides do nothing. On any platform other than
 * Android, nothing is sent. Each call fetches the plugin through its static "instance" method
 * before using it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdXTracking : Tracker {
    private string clientId;
    private string currency = "USD";
    /// <summary>
    /// Shared by every instance and reassigned by each send or referral request, so it only holds
    /// the most recent lookup.
    /// </summary>
    private static AndroidJavaObject plugin;

    public AdXTracking(string clientId) {
        this.clientId = clientId;
    }

    /// <summary>
    /// Passes the event name, value string and currency to the plugin's sendEvent in that order.
    /// Does nothing off Android or when the lookup returns null.
    /// </summary>
    private static void SendAdXEvent(string clientID, string eventname, string valuestr, string currency) {
        if (Application.platform == RuntimePlatform.Android) {
            plugin = new AndroidJavaClass("com.pririto.plugins.AdxPlugin").CallStatic<AndroidJavaObject>("instance", new object[0]);
            if (plugin != null) {
                plugin.Call("sendEvent", eventname, valuestr, currency);
            }
        }
    }

    public override void identify(string id) {
    }

    public override void increment(string eventName, string eventValue) {
    }

    public override void peopleIncrement(string eventName, string eventValue) {
    }

    public override void peopleProperty(string propertyName, string propertyValue) {
    }

    public void getReferral() {
        if (Application.platform == RuntimePlatform.Android) {
            plugin = new AndroidJavaClass("com.pririto.plugins.AdxPlugin").CallStatic<AndroidJavaObject>("instance", new object[0]);
            if (plugin != null) {
                plugin.Call("getReferral", new object[0]);
            }
        }
    }

    public override void superProperty(string propertyName, string propertyValue) {
    }

    public override void trackCharge(string quantity, Dictionary<string, object> data) {
    }

    public override void trackEvent(string eventName, Dictionary<string, object> data) {
    }

    /// <summary>
    /// The property value becomes the event value, and the currency sent is the "USD" set on the
    /// field.
    /// </summary>
    public override void trackEvent(string eventName, string propertyName, string propertyValue) {
        base.Log("AdXTracking: Tracking " + eventName + " : " + propertyValue);
        AdXTracking.SendAdXEvent(this.clientId, eventName, propertyValue, this.currency);
    }
}
