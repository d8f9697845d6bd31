/*
 * Popup for a single currentCoupon, which must be assigned before the window is enabled. OnEnable
 * refills the labels from the coupon. Update calls updateCountdown every 30 frames, and once the
 * expiry has passed that marks the coupon expired, hides redeem and turns the save button into a
 * red "Trash". Save deletes the coupon from the player only when it is expired, then closes the
 * window. Redeem starts the purchase by PurchaseId, closes the window and posts UpdatePlayerStats.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using pririto.storage.utils;

public class NewCouponWindow : MonoBehaviour {
	public GameObject couponTitleLabel;
	public GameObject descriptionLabel;
    public GameObject expirationLabel;
    public GameObject windowTitleLabel;
    public GameObject totalAmountLabel;
    
	public GameObject saveButton;
    public GameObject redeemButton;
    public Coupon currentCoupon;
    public DateTime expirationDate;
	private int frameSkipper = 0;
    private bool expired = false;
	private bool initialized = false;
    // Use this for initialization
	void Start () {
		
	}

	void OnEnable() {
		// Blocks updateCountdown until RefreshContent finishes. If currentCoupon is null, it stays
		// false.
		initialized = false;
		RefreshContent();
    }

    void RefreshContent() {
        if( currentCoupon == null ) {
            return;
        }
        frameSkipper = 0;
        couponTitleLabel.GetComponent<UILabel>().text = currentCoupon.Name;
        descriptionLabel.GetComponent<UILabel>().text = currentCoupon.Description;
        int sum = ( currentCoupon.Amount + currentCoupon.Bonus );
        // When Amount plus Bonus is exactly 1, the label shows Amount alone instead of the sum.
        if( sum != 1 ) {
            totalAmountLabel.GetComponent<UILabel>().text = string.Format( Localization.Localize( "({0} Coins!)", "" ), sum );
        } else {
            totalAmountLabel.GetComponent<UILabel>().text = string.Format( Localization.Localize( "({0} Coins!)", "" ), currentCoupon.Amount );
        }
        expirationDate = currentCoupon.ExpirationDate;
        TimeSpan timeSpan = expirationDate - DateTime.UtcNow;
        expirationLabel.GetComponent<UILabel>().text = string.Format( "Expires in: {0} days, {1} hours, {2} minutes, {3} seconds.", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds );
        NGUITools.SetActive( saveButton, true );
        // Reactivates the save button and its children on each refresh.
        NGUITools.SetActiveChildren( saveButton, true );
        initialized = true;
    }
	
	// Update is called once per frame
	void Update () {
		frameSkipper++;
		if (frameSkipper % 30 == 0) {
			updateCountdown();
			frameSkipper = 0;
		}
	}

    void Redeem() {
        App.Purchases.Purchase( currentCoupon.PurchaseId );
        NGUITools.SetActive( gameObject, false );

        NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
    }

    public void Show() {
        NGUITools.SetActive( gameObject, true );
    }

    void Save() {
        if ( expired) {
            Debug.Log("Deleting coupon " + currentCoupon.Id );
			App.Player.DeleteCoupon(currentCoupon.Id);
		}
        NGUITools.SetActive( gameObject, false );
	}

	void updateCountdown() {
		if(!initialized) {
			return;
		}
        if( currentCoupon == null ) {
            return;
        }
        TimeSpan timeSpan = expirationDate - DateTime.UtcNow;
        // Uses a strict comparison, so the coupon counts as expired only after its expiration
        // moment has passed.
        if( timeSpan.TotalSeconds < 0 ) {
            expired = true;

            NGUITools.SetActive(redeemButton, false);
            expirationLabel.GetComponent<UILabel>().text = Localization.Localize( "Expired", "" );
            saveButton.transform.FindChild( "background" ).GetComponent<UISprite>().color = Color.red;
            saveButton.transform.FindChild( "save_label" ).GetComponent<UILabel>().text = "Trash";
        } else {
            expirationLabel.GetComponent<UILabel>().text = string.Format( "Expires in: {0} days, {1} hours, {2} minutes, {3} seconds.", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds );
        }
    }
}
