/*
 * Adds a scratch-card bonus to paid package purchases. ProcessPurchase works in one of two modes.
 * With no upsell pending, it picks a card type and stores the bonus credits on the purchase. With
 * an upsell id set, it instead grants the extra amount saved by PurchaseCurrentUpsell and then
 * clears that state. Card types come from a weighted RandomSet that Awake fills in. In the editor,
 * or when toggleIter is set, a fixed rotation is used instead.
 */
using UnityEngine;

public class ScratchCardHandler : DefaultHandler
{
    private decimal currentExtraAmount;
    private string currentUpsellId;
    public static bool toggleIter = false;
    
    public void ProcessPurchase(ref PurchaseModel currentPurchase)
    {
        // Non-package purchases and free purchases get no card.
        if (currentPurchase.PurchaseType != PurchaseType.PACKAGE || currentPurchase.SalePrice == 0)
        {
            currentPurchase.TypeOfScratchcard = ScratchCardType.NONE;
            return;
        }

        if (currentUpsellId == null) {
            ScratchCardType scratchCardType = GetTypeOfScratchcard();
            currentPurchase.TypeOfScratchcard = scratchCardType;
            decimal extraCredits = 0;
            switch (currentPurchase.TypeOfScratchcard)
            {
                case ScratchCardType.FREE_CREDITS_10:
                    // Example: 10000 credits with FREE_CREDITS_25 gives 2500 extra. JACKPOT is a
                    // flat 12000 whatever the package size.
                    extraCredits = currentPurchase.Credits * 0.1m;
                    break;
                case ScratchCardType.FREE_CREDITS_25:
                    extraCredits = currentPurchase.Credits * 0.25m;
                    break;
                case ScratchCardType.FREE_CREDITS_50:
                    extraCredits = currentPurchase.Credits * 0.5m;
                    break;
                case ScratchCardType.JACKPOT:
                    extraCredits = 12000;
                    break;
            }
            // The cast truncates, so 1005 credits at 10% (100.5) becomes 100.
            currentPurchase.ScratchCardAmount = (int)extraCredits;
        }
        else
        {
            currentPurchase.TypeOfScratchcard = ScratchCardType.NONE;
            // The amount is both recorded on the purchase and granted to the player right away.
            // Both values are truncated to int.
            currentPurchase.AddReward(CREDITS, (int)currentExtraAmount);
            
            //Going to handle this here since most of this code is contained in DefaultHandler. Could be moved.
            RewardPlayer(Consumable.credits, (int)currentExtraAmount);

            // Clearing the upsell here means the next purchase goes back to rolling a scratch
            // card.
            currentUpsellId = null;
            currentExtraAmount = 0;
        }
    }

    public void Clear() {
        currentExtraAmount = 0;
        currentUpsellId = null;
    }

    /// <summary>
    /// Saves the amount first so that the ProcessPurchase call made for this purchase can grant it.
    /// </summary>
    public void PurchaseCurrentUpsell(decimal param1)
    {
        currentExtraAmount = param1;

        PurchaseProxy.Purchase(currentUpsellId);
    }

    

    //random, based on weights
    private RandomSet weights = new RandomSet();
    private int iter;
    private ScratchCardType GetTypeOfScratchcard()
    {
        if (Application.isEditor || toggleIter)
        {
            //for testing
            switch ((int)Mathf.Repeat(iter++, 4))
            {
                case 0:
                    return ScratchCardType.FREE_CREDITS_10;
                case 1:
                    return ScratchCardType.FREE_CREDITS_25;
                case 2:
                    return ScratchCardType.FREE_CREDITS_50;
                case 3:
                    return ScratchCardType.JACKPOT;
                default:
                    return ScratchCardType.NONE;
            }
        }

        // The keys 1–4 match those added in SetupWeights. Any other roll result gives NONE.
        switch (weights.roll())
        {
            case 1:
                return ScratchCardType.FREE_CREDITS_10;
            case 2:
                return ScratchCardType.FREE_CREDITS_25;
            case 3:
                return ScratchCardType.FREE_CREDITS_50;
            case 4:
                return ScratchCardType.JACKPOT;
            default:
                return ScratchCardType.NONE;
        }
    }

    /// <summary>
    /// The set is cleared before the weights are added, so calling this again does not duplicate
    /// entries. The weights add up to 5000, and the jackpot has a weight of 1.
    /// </summary>
    private void SetupWeights() {
        weights.replacement = true;
        weights.clear();
        weights.add(1, 2500);
        weights.add(2, 1500);
        weights.add(3, 999);
        weights.add(4, 1);
    }

    /// <summary>
    /// Weights are set up here, so rolls only work once Awake has run. The Instance property
    /// guarantees this, because AddComponent triggers Awake.
    /// </summary>
    void Awake()
    {
        gameObject.transform.parent = null;
        DontDestroyOnLoad(gameObject);
        _instance = this;
        _initialized = true;
        SetupWeights();
    }

    private static bool _initialized;
    private static ScratchCardHandler _instance;

    public static ScratchCardHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject("ScratchCardHandler");
                _instance = gameObject.AddComponent<ScratchCardHandler>();
            }
            return _instance;
        }

    }
}
