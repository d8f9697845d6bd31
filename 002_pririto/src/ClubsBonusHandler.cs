/*
 * Works out how many club points a purchase contributes and later submits them to the club system.
 * ProcessPurchase must run first, because ServerValidatedPurchase only sends the ClubsContribution
 * already stored on the model.
 */
using pririto.storage;
using UnityEngine;

public class ClubsBonusHandler : DefaultHandler
{
    private static ClubsBonusHandler _instance;

    private static bool _initialized = false;

    public void ProcessPurchase(ref PurchaseModel currentPurchase)
    {
        if (FeatureLocker.Instance == null)
        {
            return;
        }

        if (!FeatureLocker.Instance.HasFeature("CLUBS"))
        {
            return;
        }

        // The check stops here unless the CLUBS feature exists and is unlocked.
        if (!FeatureLocker.IsFeatureUnlocked("CLUBS", 999999))
        {
            return;
        }

        int price = Mathf.RoundToInt(currentPurchase.SalePrice);
        currentPurchase.ClubsApplied = true;
        // Example: a SalePrice of 4.99 rounds to 5, so the contribution is 5 times the multiplier
        // plus the VIP level bonus. RoundToInt rounds halves to even, so 4.5 becomes 4.
        currentPurchase.ClubsContribution = (price * ClubManager.ClubPointsEarned_PurchaseMultiplier) + VipHandler.Instance.GetClubPointsByLevel();
    }

    public static void ServerValidatedPurchase(ref PurchaseModel currentPurchase)
    {
        ClubManager.contribute(currentPurchase.ClubsContribution, ContributionCondition.PURCHASE_PACKAGE, true);
    }

    void Awake()
    {
        gameObject.transform.parent = null;
        _instance = this;
        DontDestroyOnLoad(gameObject);
        ClubsBonusHandler._initialized = true;
    }

    /// <summary>
    /// Creates the handler on first access if none exists. AddComponent runs Awake, which sets
    /// _instance and keeps the object alive across scene loads.
    /// </summary>
    public static ClubsBonusHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject("ClubsBonusHandler");
                _instance = gameObject.AddComponent<ClubsBonusHandler>();
            }
            return _instance;
        }
    }

}
