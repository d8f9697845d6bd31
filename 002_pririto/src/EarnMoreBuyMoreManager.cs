/*
 * Picks which of two buttons to show from purchaser status, and checks again on enable and on the
 * "OnDataReady" and "UpdatePlayerStats" notifications. Purchasers get only the buy button, and so
 * does any state where App.Storage, App.DataHandler or App.Player is still null. Everyone else
 * gets the earn button, plus the buy button when showBuyMoreForNonPurchasers is set.
 */
using UnityEngine;

public class EarnMoreBuyMoreManager : OnDataReadySubscriber
{
    public GameObject BuyMoreButton;
    public GameObject EarnMoreButton;
    
    [SerializeField]
    private bool showBuyMoreForNonPurchasers = false;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
    }

    private void OnDataReady()
    {
        CheckButtons();   
    }
    
    private void OnEnable()
    {
        CheckButtons();
    }

    private void UpdatePlayerStats()
    {
        CheckButtons();
    }

    public void CheckButtons()
    {
        bool dataIsNotReady = false;
        
        if(null == App.Storage)
        {
            dataIsNotReady = true;
        }
        else if(null == App.DataHandler)
        {
            dataIsNotReady = true;
        }
        else if(null == App.Player)
        {
            dataIsNotReady = true;
        }


        // AdsWrapper.IsPurchaser() is evaluated first, so it runs even when the data is not ready.
        if(true == AdsWrapper.IsPurchaser() || ( dataIsNotReady ) )
        {
            // Unity's bool test skips a button that is unassigned or destroyed.
            if(BuyMoreButton)
            {
                NGUITools.SetActive(BuyMoreButton, true);
            }
            if(EarnMoreButton)
            {
                NGUITools.SetActive(EarnMoreButton, false);
            }


        } 
        else
        {
            if(BuyMoreButton)
            {
                NGUITools.SetActive(BuyMoreButton, showBuyMoreForNonPurchasers);
            }
            if(EarnMoreButton)
            {
                NGUITools.SetActive(EarnMoreButton, true);
            }
        }
    }
}
