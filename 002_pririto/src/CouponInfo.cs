/*
 * Shows one coupon card. Setup copies fields from a Coupon, fills the labels, gives the card a
 * small random tilt and runs the extras picked by the serialized couponType field; it does not use
 * the descriptor's type string for this. Once Setup sets isReady, Update calls CheckExpiration
 * every 30th frame. That call shows or hides the parent CouponDisplay's buttons and refreshes the
 * countdown. Static helpers work out a regular price, either from the nearest store package or
 * from the amount-per-dollar rate, and from it the percentage off and the percentage extra.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using pririto.storage.utils;
using Random = UnityEngine.Random;

public class CouponInfo : MonoBehaviour {
    [Tooltip( "Title of the coupon, set up with a UILabelWithShadow" )]

	public UILabelWithShadow nameLabel;
    [Tooltip( "The main value shown for the coupon, usually this is the number of coins given (example: 10,000)" )]
    public UILabel amountLabel;
    [Tooltip( "The optional secondary value of the coupon (example: 300 [free coins])" )]
    public UILabel bonusLabel;
    [Tooltip( "The optional extra details label, used for things like 80% off or $19.99 value" )]
    public UILabel extraDetailsLabel;
    [Tooltip( "Price in real money ($)" )]
    public UILabel priceLabel;
    [Tooltip( "The crossed out 'non sale' price in real money ($)" )]
    public UILabel priceCrossedOutLabel;
    [Tooltip( "Expiration date countdown" )]
    public UILabel expirationLabel;
    private bool isExpired = false;
    private bool isReady = false;
    private string type = string.Empty;
    private string id = string.Empty;
    private string purchaseId = string.Empty;
    private DateTime expirationDate;
    /// <summary>
    /// Starts at 1, so the first check runs after 29 increments, when the value reaches 30. After
    /// each check it is reset to 0, so later checks come every 30 frames.
    /// </summary>
    private int currentFrame = 1;
    private int frameSkipper = 30;
    private CouponDisplay parentCouponDisplay;
    public CouponType couponType;
    /// <summary>
    /// Largest tilt in degrees either way. Setup rotates the card about z by a random value in the
    /// range -3 to 3, and skips the rotation when this is 0 or less.
    /// </summary>
    private float randomizeRotation = 3f;
    private Coupon coupon;

	// Use this for initialization
	void Start() {
        
	}

	// Update is called once per frame
	void Update() {
        if( !isReady ) {
            return;
        }
        currentFrame++;
        if( currentFrame % frameSkipper == 0 ) {
            CheckExpiration();
            currentFrame = 0;
        }
	}

    public void Setup( Coupon couponDescriptor, CouponDisplay couponDisplay ) {
        coupon = couponDescriptor;
        type = couponDescriptor.CouponType;
        id = couponDescriptor.Id;
        purchaseId = couponDescriptor.PurchaseId;
        expirationDate = couponDescriptor.ExpirationDate;
        parentCouponDisplay = couponDisplay;
        if( randomizeRotation > 0 ) {
            transform.transform.Rotate( 0f, 0f, Random.Range( -randomizeRotation, randomizeRotation ) );
        }
        nameLabel.text = Localization.Localize( couponDescriptor.Name, "" );
        // With a bonus label, Amount and Bonus are shown on separate labels. Without one they are
        // summed, so Amount 10000 with Bonus 300 shows 10300 in the currency's number format.
        if( bonusLabel ) {
            amountLabel.text = couponDescriptor.Amount.ToString( App.StoreConfig.CurrencyTheme.GetNumberFormat() );
            bonusLabel.text = couponDescriptor.Bonus.ToString( App.StoreConfig.CurrencyTheme.GetNumberFormat() );
        } else {
            amountLabel.text = ( couponDescriptor.Amount + couponDescriptor.Bonus ).ToString( App.StoreConfig.CurrencyTheme.GetNumberFormat() );
        }
        if( priceLabel ) {
            priceLabel.text = "$" + couponDescriptor.Price;
        }
        // The label reads "Expired" until the first CheckExpiration, about 30 frames after Setup,
        // replaces it with the countdown.
        expirationLabel.text = Localization.Localize( "Expired", "" );
        switch( couponType ) {
            case CouponType.bogo:
                SetupBogo();
                break;
            case CouponType.bonus:
                SetupBonus();
                break;
            case CouponType.discount:
                SetupDiscount();
                break;
            case CouponType.first_time:
                SetupFirstTime();
                break;
            case CouponType.special:
                SetupSpecial();
                break;
            default:
                Debug.LogError( "Coupon specifics not defined" );
                break;
        }
        // Set last so Update does nothing until every label above has been filled.
        isReady = true;
    }

    public void Save() {

    }

    public void HideButtons() {
        parentCouponDisplay.ShowButtonsState( false );   
    }

    public void CheckExpiration() {
        // The buttons stay visible while the current UTC time is at or before expirationDate, and
        // are hidden once that time has passed.
        parentCouponDisplay.ShowButtonsState( DateTime.Compare( DateTime.UtcNow, expirationDate ) > 0 ? false : true );
        TimeSpan countdown = expirationDate - DateTime.UtcNow;
        if( countdown.TotalSeconds > 0 ) {
            // Hours is the hours component of the span (0-23), so a span of 1 day 2h 3m 4s shows
            // as 02:03:04.
            expirationLabel.text = Localization.Localize( "expires_in", "" ) + countdown.Hours.ToString( "00" ) + ":" + countdown.Minutes.ToString( "00" ) + ":" + countdown.Seconds.ToString( "00" ) + "";
        } else {
            expirationLabel.text = Localization.Localize( "Expired", "" );
        }
    }

    void SetupBogo() {

    }

    void SetupBonus() {

    }

    /// <summary>
    /// Worked example: Price 4.99 against a regular price of 10 gives 50.1, which the "00" format
    /// rounds to "50%".
    /// </summary>
    void SetupDiscount() {
        float regularPrice = GetRegularPrice( coupon );
        float percentOff = GetPercentOff( coupon );
        priceCrossedOutLabel.text = "$" + regularPrice.ToString( "0.00" );
        extraDetailsLabel.text = percentOff.ToString( "00" ) + "%\n" + Localization.Localize( "off_cap", "" ) + "!";
    }

    void SetupFirstTime() {
        float regularPrice = GetRegularPrice( coupon );
        extraDetailsLabel.text = "$" + regularPrice.ToString( "0.00" ) + "\n" + Localization.Localize( "value", "" );
    }

    void SetupSpecial() {
        float percentExtra = GetPercentExtra( coupon );
        // Without a format string, a value of 3 shows as "3%" rather than "03%".
        extraDetailsLabel.text = percentExtra + "%\n" + Localization.Localize( "more", "" ) + "!";
    }

    public static string PrintCouponMetaDetails( Coupon coupon ) {
        float amountPerDollar = GetAmountPerDollar();
        float regularPrice = GetRegularPrice( coupon );
        float percentOff = GetPercentOff( coupon );
        float percentExtra = GetPercentExtra( coupon );
        string metaReport = string.Empty;
        metaReport += Localization.Localize( "regular_price", "" ) + ": " + regularPrice.ToString( "0.00" );
        metaReport += "\n" + Localization.Localize( "percent_off", "" ) + ": " + percentOff.ToString( "00" ) + "%";
        metaReport += "\n" + Localization.Localize( "percent_extra", "" ) + ": " + percentExtra.ToString( "00" ) + "%";
        return metaReport;
    }

    public static float GetAmountPerDollar() {
        return PackagesManager.GetAmountPerUnitSpent();
    }

    /// <summary>
    /// A matching store package wins and its FalsePrice is used. Otherwise the price is estimated:
    /// Amount 10000 plus Bonus 300 at 1000 per dollar gives 10.3, which Ceil raises to 11.
    /// </summary>
    public static float GetRegularPrice( Coupon coupon ) {
        PurchaseModel nearestPackageToAmount = MonoSingleton<StoreController>.Instance.GetNearestPackageToAmount( coupon.Amount );
        if( nearestPackageToAmount != null ) {
            return nearestPackageToAmount.FalsePrice;
        } else {
            return Mathf.Ceil( ( coupon.Amount + coupon.Bonus ) / GetAmountPerDollar() );
        }
    }

    public static float GetPercentOff( Coupon coupon ) {
        // Works out to (1 - Price / regular) * 100, so a Price equal to the regular price gives 0.
        return -1 * ( coupon.Price / GetRegularPrice( coupon ) - 1 ) * 100;
    }

    public static float GetPercentExtra( Coupon coupon ) {
        // The cast makes this float division, so Bonus 300 on Amount 10000 gives 3 rather than 0.
        return (float)coupon.Bonus / coupon.Amount * 100;
    }
}
