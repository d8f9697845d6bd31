/*
 * Hides itself when the player's no_ads value is above 1. A click starts the configured no-ads
 * purchase and posts UpdatePlayerStats.
 */
using UnityEngine;

public class NoAdsPopupButton : MonoBehaviour
{
    void OnEnable(){
        if(App.Player.no_ads > 1) {
            NGUITools.SetActive(gameObject, false);
        }
    }

    void OnClick(){
        PurchaseProxy.Purchase(App.Config.Key("noAdsUpgrade"));
        NotificationCenter.DefaultCenter.PostNotification(this , "UpdatePlayerStats");
    }
}
