/*
 * Shows a limited-time offer window. A global ShowLTO event activates it. On each enable it reads
 * a bundle chosen by the player's highest purchase price, fills the price, value and contents
 * labels, and starts a two-hour countdown. Update refreshes the countdown every framesToSkip
 * frames, and the buy button's OnPurchaseLTO event sends the bundle id to App.Purchases. Listeners
 * added in Awake are removed in OnDestroy.
 */
using System;
using UnityEngine;
using Com.EpixCode.Util.Events;
using EpixEvents = Com.EpixCode.Util.Events.EpixEvents;
using pririto;
using pririto.storage;

public class LTOWindow : MonoBehaviour
{
    [SerializeField] private GameObject buyButton;

    [SerializeField] private UILabel percentageOffLabel;
    [SerializeField] private UILabel priceLabel;
    [SerializeField] private UILabel valueLabel;

    [SerializeField] private UILabel creditsLabel;
    [SerializeField] private UILabel coinsLabel;
    [SerializeField] private UILabel powerupsLabel;
    [SerializeField] private UILabel keysLabel;

    [SerializeField] private UILabel countdownLabel;

    private DateTime expirationDate;
    private string purchaseId = string.Empty;

    private JsonDictionary currentPurchase;

    private int framesToSkip = 30;
    private int frameSkipper;

	void Awake()
	{
		this.AddGlobalEventListener("ShowLTO", ShowWindow);

		if (buyButton)
		{
			this.AddEventListener("OnPurchaseLTO", buyButton, Purchase);
		}
	}

	void OnDestroy()
	{
		EventExtension.RemoveGlobalEventListener(this, "ShowLTO", ShowWindow);

		if (buyButton)
		{
			EventExtension.RemoveEventListener(this, "OnPurchaseLTO", buyButton, Purchase);
		}
	}

    void OnEnable()
    {
        Setup();
    }

    private void ShowWindow(IEventObject obj = null)
    {
        NGUITools.SetActive(gameObject, true);
    }

    private void Setup()
    {
        // The bundle is picked only once per instance, so a later change in the player's spending
        // does not change which bundle a reused window shows.
        if (currentPurchase == null)
        {
            currentPurchase = GetCurrentPurchase();
        }

        purchaseId = currentPurchase.getString("id", "no_package1");

        // Each getter takes a fallback that is used when the key is absent; the "##.00" format
        // prints two decimals, so 9.5 becomes 9.50.
        priceLabel.text = string.Format("${0}", currentPurchase.getFloat("sale_price", 12.34f).ToString("##.00"));
        valueLabel.text = string.Format("${0} " + Localization.Localize("value_lower"), currentPurchase.getFloat("regular_price", 56.78f).ToString("##.00"));

        creditsLabel.text = currentPurchase.getInt("credits", 1).ToString("##,##0");
        coinsLabel.text = currentPurchase.getInt("alternate_credits", 1).ToString("##,##0");
        powerupsLabel.text = currentPurchase.getInt("powerups", 1).ToString("##,##0");
        keysLabel.text = currentPurchase.getInt("keys", 1).ToString("##,##0");
        percentageOffLabel.text = Localization.Localize("70_off_linebreak_upper");

        // The deadline is reset to two hours from now on every enable; it is not kept between
        // enables.
        expirationDate = DateTime.UtcNow.AddHours(2);
        UpdateTimer();
    }

    private void UpdateTimer()
    {
        var time = expirationDate - DateTime.UtcNow;

        countdownLabel.text =
            string.Format("{0}:{1}:{2}", FormatNumber(time.Hours), FormatNumber(time.Minutes),
                          FormatNumber(time.Seconds));

        // Once the span reaches zero or below, the deadline is pulled up to the current time so it
        // does not keep receding into the past.
        if (time.TotalSeconds <= 0)
        {
            expirationDate = DateTime.UtcNow;
        }
    }

    string FormatNumber(int number)
    {
        // Pads to two digits: 5 becomes "05", while 12 stays "12".
        return number > 9 ? number.ToString() : "0" + number.ToString();
    }

    private void Purchase(IEventObject obj)
	{
		App.Purchases.Purchase(purchaseId);
	}

    void Update()
    {
        frameSkipper++;
        // With framesToSkip at 30, the timer text refreshes on every 30th frame, and then the
        // counter restarts at zero.
        if (frameSkipper % framesToSkip == 0)
        {
            UpdateTimer();
            frameSkipper = 0;
        }
    }

    private JsonDictionary GetCurrentPurchase()
    {
        float maxSpendedHardCash = App.Player.MaxPurchasePrice;
        
        int currentPackageLESSTHAN;

        // The thresholds map the highest price paid to a bundle index from 0 to 4; for example,
        // 20.00 is below 39.99 but at least 14.99, so it gives index 2.
        if (maxSpendedHardCash >= 89.99f)
        {
            currentPackageLESSTHAN = 4;
        }
        else if (maxSpendedHardCash >= 39.99f)
        {
            currentPackageLESSTHAN = 3;
        }
        else if (maxSpendedHardCash >= 14.99f)
        {
            currentPackageLESSTHAN = 2;
        }
        else if (maxSpendedHardCash >= 6.99f)
        {
            currentPackageLESSTHAN = 1;
        }
        else
        {
            currentPackageLESSTHAN = 0;
        }

        return PackagesManager.GetBundleByIndex(currentPackageLESSTHAN);
    }
}
