/*
 * Shows the end-of-game summary. Initialize stores the earned amounts. Enabling the popup saves
 * player state, sets the heading by room and starts a coroutine that reveals each stat in turn
 * with a count-up tween; event rooms hide the item rows. On disable in the Standard room it may
 * open the collection items popup for the current location. Initialize must run before the popup
 * is enabled, since the coroutine reads the stored values as it goes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSummaryPopup : MonoSingleton<GameSummaryPopup> {

    public GameObject[] itemGroup;
    public GameObject doublePayoutGroup;
    public GameObject doubleExpGroup;
    public UILabel bingoTextLabel;
    public UILabel coinLabel;
    public UILabel creditLabel;
    public UILabel creditRewardLabel;
    public UILabel coinRewardLabel;
    public UILabel expLabel;
    public UILabel bingoLabel;
    public UILabel powerUpLabel;
    public UILabel collectionLabel;
    
    public float countDuration = 2.0f;
    public float stepDelay = 1.0f;

    private int earnedBingo = 0;
    [HideInInspector]
    public int earnedCredits = 0;
    [HideInInspector]
    public int earnedCoins = 0;
    [HideInInspector]
    public int earnedKeys = 0;
    [HideInInspector]
    public int earnedPowerUps = 0;
    [HideInInspector]
    public int earnedCollections = 0;
    private int earnedExp = 0;
    private int cardCost = 0;
    private bool hasDoublePayout = false;
    private bool hasDoubleExp = false;
    
    private void OnEnable()
    {
        // Saves before any display work, so the stored state does not depend on the summary
        // finishing.
        App.Player.SaveState();

        if(GameRoom.room == GameRoom.Room.WaterWell)
        {
            bingoTextLabel.text = Localization.Localize("points_lower", "Points");
        }
        else if(GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
        {
            bingoTextLabel.text = Localization.Localize("gifts", "Gifts");
        }
        else
        {
            bingoTextLabel.text = Localization.Localize("bingos", "Bingos");
        }
		// These event rooms hide every item row; all other rooms show them.
		if(GameRoom.room ==  GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.MultiBingoEvent || GameRoom.room == GameRoom.Room.TurkeyEvent ||  GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			SetItemGroupActive(false);
		} else {
			SetItemGroupActive(true);
		}
        StartCoroutine(DoGameSummary());
    }
    
    void OnDisable()
    {
        // The popup opens only in the Standard room, and only when the collection popup's check
        // passes for the current game's location; it is then shown for that same location.
        if (GameRoom.room == GameRoom.Room.Standard && ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().checkTotalItemsButton(false, LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex))) {
            ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), BingoApp.Data.GetCurrentGame().LocationIndex , true, 7, false);
        }
    }

    public void resetStatValues(){
        earnedBingo = 0;
        earnedCoins = 0;
        earnedKeys = 0;
        earnedPowerUps = 0;
        earnedExp = 0;
    }

    public void Initialize(int credits, int coins, int keys, int exp, int powerups, int bingo, bool isDoublePayout, bool isDoubleExp, int cc)
    {
        resetStatValues();

        earnedCredits+=credits;
        earnedCoins = coins;
        earnedKeys = keys;
        earnedExp = exp;
        earnedPowerUps = powerups;
        earnedBingo = bingo;
        hasDoubleExp = isDoubleExp;
        hasDoublePayout = isDoublePayout;
        cardCost = cc;
    }

    public IEnumerator DoGameSummary()
    {
        // Reports the collection count as a daily-goal event tagged with the current location
        // before any counting starts.
        Dictionary<string, object> param = new Dictionary<string, object> { { "room_item", LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex) } };
        DailyGoalsManager.sendEvent(GoalType.Collect, 2, earnedCollections, null, false, param);
        Game.getInstance().showDailyGoalsScreen();

        if(hasDoublePayout) {
            NGUITools.SetActive(doublePayoutGroup, true);
            // Double payout adds a 2-second pause before the first stat. With the default
            // stepDelay of 1, the whole sequence takes 9 seconds, or 11 with the pause.
            yield return new WaitForSeconds(2.0f);
        } else {
            NGUITools.SetActive(doublePayoutGroup, false);
        }

        yield return new WaitForSeconds(stepDelay);
        // Each count runs for countDuration (default 2 s) while steps are stepDelay (default 1 s)
        // apart, so neighbouring counters overlap by a second.
        LabelScoreCounter(earnedBingo, E_LABEL_TYPE.BINGO);

        yield return new WaitForSeconds(stepDelay);
        if(creditRewardLabel != null) {
            // The credit reward label shows the card cost as plain text, not as a count.
            creditRewardLabel.text = cardCost.ToString();
        }
        LabelScoreCounter(earnedCredits, E_LABEL_TYPE.CREDIT);
        MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ADD_UP_WINNINGS);

        yield return new WaitForSeconds(stepDelay);
        LabelScoreCounter(earnedCoins, E_LABEL_TYPE.COIN);

        yield return new WaitForSeconds(stepDelay);
        // The double-XP badge follows the 2x XP timed sale state.
        if (TimedSalesHandler.Instance != null && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale2_2xXP)) {
            NGUITools.SetActive(doubleExpGroup, true);
        }
        else {
            NGUITools.SetActive(doubleExpGroup, false);
        }

        yield return new WaitForSeconds(stepDelay);
        LabelScoreCounter(earnedExp, E_LABEL_TYPE.EXP);


        yield return new WaitForSeconds(stepDelay);
        LabelScoreCounter(earnedPowerUps, E_LABEL_TYPE.POWERUP);

        yield return new WaitForSeconds(stepDelay);
        LabelScoreCounter(earnedCollections, E_LABEL_TYPE.COLLECTION);

        yield return new WaitForSeconds(stepDelay);
        LabelScoreCounter(earnedKeys, E_LABEL_TYPE.KEY);

        yield return new WaitForSeconds(stepDelay);
    }
    
    /// <summary>
    /// iTween calls this by name with the current tweened value. Each label updater returns quietly
    /// when its label is unassigned.
    /// </summary>
    void UpdateBingoLabel(int currentValue)
    {
        if(bingoLabel == null) {
            return;
        }
        bingoLabel.text = currentValue.ToString();
    }
    
    void UpdateCoinLabel(int currentValue)
    {
        if(coinLabel == null) {
            return;
        }
        coinLabel.text = currentValue.ToString();
    }
    
    void UpdateCreditLabel(int currentValue)
    {
        if(creditLabel == null) {
            return;
        }
        creditLabel.text = currentValue.ToString();
    }
    
    void UpdateKeyLabel(int currentValue)
    {
    }
    
    void UpdateExpLabel(int currentValue)
    {
        if(expLabel == null) {
            return;
        }
        expLabel.text = currentValue.ToString();
    }
    
    void UpdatePowerUpLabel(int currentValue)
    {
        if(powerUpLabel == null) {
            return;
        }
        powerUpLabel.text = currentValue.ToString();
    }

    void UpdateCollectionLabel(int currentValue)
    {
        if (collectionLabel == null) {
            return;
        }
        collectionLabel.text = currentValue.ToString();
    }

    private void SetItemGroupActive(bool trueOrFalse)
    {
        // A null or empty array is ignored, and null entries are skipped.
        if(itemGroup == null || itemGroup.Length <= 0) {
            return;
        }
        for(int i = 0; i < itemGroup.Length; ++i)
        {
            if(itemGroup[i] == null) {
                continue;
            }
            itemGroup[i].SetActive(trueOrFalse);
        }
    }
    
    /// <summary>
    /// Tweens from 0 to targetValue over countDuration and sends the update callback, chosen by
    /// label type, to this object. For example, a target of 50 walks the label from 0 to 50 over 2
    /// seconds.
    /// </summary>
    private void LabelScoreCounter(int targetValue, E_LABEL_TYPE label)
    {
        int _intTemp = 0;
        Hashtable itValue = new Hashtable 
        {
            {"from", _intTemp},
            {"to", targetValue},
            {"onupdatetarget", this.gameObject},
            {"onupdateparams", _intTemp},
            {"time", countDuration}
		};
        
        switch(label)
        {
        case E_LABEL_TYPE.BINGO:
            itValue.Add("onupdate","UpdateBingoLabel");
            break;
        case E_LABEL_TYPE.COIN:
            itValue.Add("onupdate","UpdateCoinLabel");
            break;
        case E_LABEL_TYPE.CREDIT:
            itValue.Add("onupdate","UpdateCreditLabel");
            break;
        case E_LABEL_TYPE.EXP:
            itValue.Add("onupdate","UpdateExpLabel");
            break;
        case E_LABEL_TYPE.KEY:
            itValue.Add("onupdate","UpdateKeyLabel");
            break;
        case E_LABEL_TYPE.POWERUP:
            itValue.Add("onupdate","UpdatePowerUpLabel");
            break;
        case E_LABEL_TYPE.COLLECTION:
            itValue.Add("onupdate", "UpdateCollectionLabel");
            break;
        }
        
        iTween.ValueTo(gameObject, itValue);
    }
    
    /// <summary>
    /// Selects which updater LabelScoreCounter wires into the tween.
    /// </summary>
    public enum E_LABEL_TYPE {BINGO, COIN, CREDIT, KEY, EXP, POWERUP, COLLECTION}
}
