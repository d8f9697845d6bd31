using System;
using System.Collections;

using UnityEngine;

using pririto.bingo;

/// <summary>
/// Manages the Powerup state.
/// </summary>
public class Powerup : MonoBehaviour
{

    /// <summary>
    /// An enum representing a 'powerup's' type.
    /// 0 - FREE DAUB - Daub a free square on each board randomly.
    /// 1 - FREE DAUB X2 - Each board gets two free daubs.
    /// 2 - COIN SQUARE - A bonus coin square appears on each board. 
    /// 3 - TREASURE CHEST - A coin chest square appears on each one of your boards.
    /// 4 - DOUBLE PAYOUT - Whatever payout you earn during that round is doubled.
    /// 5 - XP x2 - double XP for the round
    /// 6 - INSTANT WIN - An instant win square appears on each board.
    /// </summary>
    public enum Type { FREE_DAUB, FREE_DAUB_X2, COIN_SQUARE, TREASURE_CHEST, PAYOUT_X2, XP_X2, INSTANT_WIN  }

    public static string[] TypeNames;

    public UILabel powerupCounterLabel;
    public ParticleSystem powerUpEffect;
    public GameObject powerUpShine;

    // The below sprites are the same width, except the cooldown sprites has a gray background.
    // The cooldown particle effect should play above the gray background, but below
    // the progress sprite.
    public UISprite cooldownSprite;
    public UISprite chargingSprite;

    // Wild cards get a 5th white stamp with text on the powerup sprite.
    public UISprite powerUpStripes;
	public UISprite powerUpStamp;

    [SerializeField]
    private GameObject powerupNeededGroup;
    [SerializeField]
    private UILabel powerupNeededLabel;

    private static int[] QUICKBUY_PRICES = new int[] { 500, 900, 1200 };
    private static int[] QUICKBUY_AMOUNTS = new int[] { 3, 6, 9 };

    /// <summary>
    /// The chargeColor is the color of the circle when the powerups is at or past the minimum charge level.
    /// The coolDownColor is the color of the circle (disk) when you use a powerup. It fills up again. 
    /// </summary>
    public Color chargeColor = Color.green;
    public Color coolDownColor = Color.red;
    public Type currentPowerUp;
    private int[] useCount = new int[7];
    public  int powerUpCount;
    public  int goalPowerUpCount;
    public  UIButton[] uiButton;
    public UILabel powerUpLabel;
    private bool isResumedData = false;

    // So we can store the cooldown state at any moment (other games in background), and resume cooldown
    // exactly where we left off, only if we left off in the middle of a cooldown.
    public float cooldownPercentLeft = 0F;

    public int getState()
    {
        return state;
    }

    public void setState(int val)
    {
        state = val;
    }

    // To be only called by TowerFall, since Parse Global Var won't effect during Cooldown
    public void RestoreCooldown(float cooldownLeft)
    {
        isResumedData = true;
        if (state == Powerup.COOLING)
        {
            // The fill is set to the saved fraction first, because PowerUpValueTo tweens from
            // whatever the current fill is.
            SetPowerUpValue(cooldownLeft);
            SetPowerupColor(true);
            powerUpLabel.text = Localization.Localize("cooling");
            // Take into account the already elapsed cooldown.
            float cooldownDuration = GameRoom.POWERUP_COOLDOWN * cooldownLeft;
            PowerUpValueTo(0F, cooldownDuration);
        }
    }

    // To be called from App.cs when going into the background.
    public void PauseCooldownAnimation()
    {
        if (state == Powerup.COOLING)
        {
            iTween.Pause(this.gameObject);
        }
    }

    // To be called from App.cs when coming back into the foreground.
    public void ResumeCooldownAnimation()
    {
        if (state == Powerup.COOLING)
        {
            iTween.Resume(this.gameObject);
        }
    }

    private void PowerUpValueOnComplete()
    {
        // The same completion handler runs after charge tweens and after cooldown tweens. Only a
        // finished cooldown resets the state to CHARGE_NONE.
        chargeCompleteCheck(state);
        if (this.state == Powerup.COOLING)
        {
            resetState();
        }
    }

    public float GetPowerupValue()
    {
        return chargingSprite.fillAmount;
    }

    // Tweens the fill amount from its current value to the target value.
    private void PowerUpValueTo(float targetValue, float duration)
    {
        float currentValue = GetPowerupValue();
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("from", currentValue);
        tweenArgs.Add("to", targetValue);
        tweenArgs.Add("time", duration);
        tweenArgs.Add("onupdate", "SetPowerUpValue");
        // This passes the start value as the onupdate argument. During the tween, SetPowerUpValue
        // receives the interpolated value from iTween.
        tweenArgs.Add("onupdateparams", currentValue);
        tweenArgs.Add("onComplete", "PowerUpValueOnComplete");
        iTween.ValueTo(this.gameObject, tweenArgs);
    }

    private void SetPowerUpValue(float percentage)
    {
        // cooldownPercentLeft is recorded only while cooling, so a paused or backgrounded game can
        // resume at the same fraction.
        if (state == Powerup.COOLING)
        {
            cooldownPercentLeft = percentage;
        }

        chargingSprite.fillAmount = percentage;
        cooldownSprite.fillAmount = percentage;
    }

    // To be only called during OnResume
    public void setPowerUpTo(float percentage)
    {
        // This flag stops init from resetting the state and rolling a new powerup over the
        // restored one, until resetResume clears it.
        isResumedData = true;
        if (state == Powerup.COOLING)
        {
            RestoreCooldown(percentage);
        }
        // Charged and empty states jump straight to the saved fill, using duration 0.
        if (state == Powerup.CHARGED || state == Powerup.CHARGE_NONE)
        {
            PowerUpValueTo(percentage, 0F);
        }
    }

    private void SetPowerupColor(bool isCoolingDown)
    {
        NGUITools.SetActive(chargingSprite.gameObject, !isCoolingDown);
        NGUITools.SetActive(cooldownSprite.gameObject, isCoolingDown);
    }

    private void SetPowerUpSprite(Type powerup)
    {
        switch (powerup)
        {
            case Type.COIN_SQUARE:
                powerUpStamp.spriteName = "powerup_Coin_square_Icon";
                powerUpLabel.text = Localization.Localize("COIN_SQUARE");
                break;
            case Type.FREE_DAUB:
                powerUpStamp.spriteName = "powerup_Free_Daub_Icon";
                powerUpLabel.text = Localization.Localize("FREE_DAUB");
                break;
            case Type.FREE_DAUB_X2:
                powerUpStamp.spriteName = "powerup_2x_Free_Daub_Icon";
                powerUpLabel.text = Localization.Localize("FREE_DAUB_X2");
                break;
            case Type.INSTANT_WIN:
                powerUpStamp.spriteName = "powerup_Instant_Win";
                powerUpLabel.text = Localization.Localize("INSTANT_WIN");
                break;
            case Type.PAYOUT_X2:
                powerUpStamp.spriteName = "powerup_2x_Payout_Icon";
                powerUpLabel.text = Localization.Localize("PAYOUT_X2");
                break;
            case Type.TREASURE_CHEST:
                powerUpStamp.spriteName = "powerup_treasure_Icon";
                powerUpLabel.text = Localization.Localize("TREASURE_CHEST");
                break;
            case Type.XP_X2:
                powerUpStamp.spriteName = "powerup_2xXP_Icon";
                break;
        }
    }    

    private void coolDownAnimation()
    {
        SetPowerupColor(true);
        PowerUpValueTo(0F, GameRoom.POWERUP_COOLDOWN);
    }

    static Powerup instance = null;
    /// <summary>
    /// Return an instance of the powerup class object
    /// </summary>
    /// <returns></returns>
    public static Powerup getInstance()
    {
        return instance;
    }

    Board[] boards;

    void Awake() 
    {
        instance = this;
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
    }

    void Start()
    {
       
        player = App.Player;
        powerUpLabel.text = Localization.Localize("POWERUP");


        if(BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.AutoBingo)
        {
            NGUITools.SetActive(this.gameObject, false);
        }

        
    }

    public void init()
    {
        Game coreGame = Game.getInstance();
        boards = new Board[coreGame.boardsLength];

        for (int i = 0; i < boards.Length; i++)
        {
            boards[i] = coreGame.getBoardAtIndex(i);
        }

        for (int i = 0; i < useCount.Length; i++)
        {
            useCount[i] = 0;
        }

        if (!isResumedData)
        {
            resetState();
            rollNextPowerup();
        }

        countPowerups();
        updatePowerupLabels();
		setPowerupNeeded(false);
    }

    public void SetPowerUpButtonActive(bool isActive)
    {
        for (int i = 0; i < uiButton.Length; i++)
        {
            uiButton[i].isEnabled = isActive;
        }
    }

    public void charge()
    {
		// State values 0 to 3 are charge steps and 4 is cooling. Charging stops once state reaches
		// CHARGED.
		if(state >= CHARGED || BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.AutoBingo)
			return; 
		
        // Shouldn't matter, but it feels better that the player can't climb above the powerupbutton,
        // like they can with it.
        if (state == COOLING)
        {
            return;
        }
		
        // Each charge adds one step and tweens the fill to state/3: 1/3, 2/3, then full at
        // CHARGED.
        state += 1;

        if (state == 1)
        {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.POWERUP_CHARGE_1);
        }
        else if (state == 2)
        {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.POWERUP_CHARGE_2);
        }
        else
        {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.POWERUP_CHARGE_3);
        }

        // When this half-second tween completes, chargeCompleteCheck shows the stamp and effects
        // only once state is CHARGED.
        PowerUpValueTo(state / 3f, 0.5f);
    }


    public void chargeCompleteCheck(int state)
    {        
        if (state == CHARGED)
        {            
            SetPowerUpSprite(currentPowerUp);
            setPowerupNeeded(true);
			TutorialHandler.Instance.ShowPowerupTutor();
            powerUpEffect.Play(true);
            NGUITools.SetActive(powerUpShine, true);
            NGUITools.SetActive(powerUpStamp.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(powerUpShine, false);
            NGUITools.SetActive(powerUpStamp.gameObject, false);
        }
    }

    public void resetState()
    {
        state = Powerup.CHARGE_NONE;
        NGUITools.SetActive(powerUpShine, false);
        powerUpEffect.Stop(true);
        NGUITools.SetActive(powerUpStamp.gameObject, false);
        SetPowerupColor(false);
        SetPowerUpValue(0f);
        powerUpLabel.text = Localization.Localize("POWERUP");
        cooldownPercentLeft = 0F;
        // Stopping tweens last keeps a running cooldown tween from writing over the cleared fill.
        iTween.Stop(this.gameObject);
    }

    void OnClick()
    {
       

        if (state == COOLING) 
            return; 
        
        activatePowerup(); 
        updatePowerupLabels(); 
    }

    public static int CHARGE_NONE = 0;
    public static int CHARGED = 3;
    public static int COOLING = 4;

    int state = CHARGE_NONE;

    DateTime animStart;

    Player player;

    /// <summary>
    /// Call this event when the player activates a powerup by clicking he powerup stamp in the hud.
    /// </summary>
    public void activatePowerup()
    {
        if (state == CHARGED)
        {
            // The player spends the mega-card cost, but tracking always reports an amount of 1.
            if (player.Properties.powerups_count >= Game.getInstance().getMegaCardPowerupCost())
            {
                player.Properties.powerups_count -= Game.getInstance().getMegaCardPowerupCost();
                player.SaveState();

                App.Tracker.track(BingoEvents.POWERUPS_SPENT, "Amount", 1);
                
                Game.getInstance().powerUpSpend(currentPowerUp);



                doPowerup(currentPowerUp);

                // Use counts are kept per round, since init zeroes them. rollNextPowerup excludes
                // any type that has reached its limit.
                useCount[(int)currentPowerUp]++;

                // The state is set to COOLING before the animation starts, so SetPowerUpValue
                // begins recording cooldownPercentLeft at once.
                state = COOLING;
                powerUpEffect.Stop(true);
                NGUITools.SetActive(powerUpShine, false);
                NGUITools.SetActive(powerUpStamp.gameObject, false);

                coolDownAnimation();

                countPowerups();
                // The next powerup is rolled at use time, so it is already decided when the
                // cooldown ends and charging starts again.
                rollNextPowerup();
                setPowerupNeeded(false);

                if (FeatureLocker.IsFeatureUnlocked("DAILY_GOALS", 3))
                {
                    if (DailyGoalsManager.Instance != null)
                    {
                        DailyGoalsManager.sendEvent(GoalType.Use, 6, new decimal(1), null);
                    }
                }

                powerUpLabel.text = Localization.Localize("cooling");
            }
            else
            {
                ConnectionlessPopupManager.GetWindow<NewPurchasesPopup>().showPurchasePopup(Consumable.powerups);
            }
        }
        else
        {

            // In these event rooms, an uncharged click offers a purchase. Elsewhere it goes to the
            // home screen.
            if (GameRoom.room == GameRoom.Room.Tournament || GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell
			    || GameRoom.room == GameRoom.Room.Loteria || GameRoom.room == GameRoom.Room.TurkeyEvent)
            {
                ConnectionlessPopupManager.GetWindow<NewPurchasesPopup>().showPurchasePopup(Consumable.powerups);
            }
            else
            {
                Game.getInstance().Home();
            }
        }
    }
    
    private void rollNextPowerup()
    {
        if (Game.getInstance().isDoublePayout())
        {
            //you can't earn double payout if you already have it
            useCount[4] = GameRoom.POWERUP_USE_LIMITS[4];
        }

        RandomSet results = new RandomSet();

        //put into results
        if (useCount[0] < GameRoom.POWERUP_USE_LIMITS[0])
            results.add(0, Economy.powerPackDaubRate);
        if (useCount[1] < GameRoom.POWERUP_USE_LIMITS[1])
            results.add(1, Economy.powerPackDoubleDaubRate);
        if (useCount[2] < GameRoom.POWERUP_USE_LIMITS[2])
            results.add(2, Economy.powerPackCoinSquareRate);
        if (useCount[3] < GameRoom.POWERUP_USE_LIMITS[3])
            results.add(3, Economy.powerPackChestSquareRate);
        if (useCount[4] < GameRoom.POWERUP_USE_LIMITS[4])
            results.add(4, Economy.powerPackDoublePayoutRate);
        //5 being used by mojoWings
        if (useCount[6] < GameRoom.POWERUP_USE_LIMITS[6])
            results.add(6, Economy.powerPackInstantWinRate);



        if (results.count() > 0)
        {
            currentPowerUp = (Type)results.roll();
        }
        else
        {
            //just roll a free daub if one is not available.
            currentPowerUp = Type.FREE_DAUB;
        }
    }

    private void doPowerup(Type powerUpUsed)
    {
        switch (powerUpUsed)
        {
            case Type.FREE_DAUB:
                foreach (Board board in boards)
                {
                    board.freeDaubs(1);
                }

                // Only the daub types reach hidden boards, and only when the room's
                // POWERUP_HIDDEN_USE entry for that type is set.
                if (GameRoom.POWERUP_HIDDEN_USE[(int)powerUpUsed])
                {
                    for (int i = 0; i < Game.getInstance().getNumberOfHiddenBoards(); i++)
                    {
                        Game.getInstance().returnHiddenBoard(i).freeDaubs(1);
                    }
                }
                break;

            case Type.FREE_DAUB_X2:
                foreach (Board board in boards)
                {
                    board.freeDaubs(2);
                }

                if (GameRoom.POWERUP_HIDDEN_USE[(int)powerUpUsed])
                {
                    for (int i = 0; i < Game.getInstance().getNumberOfHiddenBoards(); i++)
                    {
                        Game.getInstance().returnHiddenBoard(i).freeDaubs(2);
                    }
                }
                break;

            case Type.COIN_SQUARE:
                foreach (Board board in boards)
                {
                    board.addBonus(BoardBox.Bonus.COIN, false);
                }
                break;

            case Type.TREASURE_CHEST:
                foreach (Board board in boards)
                {
                    board.addBonus(BoardBox.Bonus.TREASURE, false);
                }
                break;

            case Type.INSTANT_WIN:
                foreach (Board board in boards)
                {
                    board.addBonus(BoardBox.Bonus.INSTANT_WIN, false);
                }
                break;

            case Type.PAYOUT_X2:
                //Game core calls powerUpUsed.
                Game.getInstance().gainDoublePayout();
                break;
        }
    }

    public void doPowerup(Type powerUpUsed, int boardNum)
    {
        // The loop only finds the index, so a boardNum outside the board range does nothing.
        for (int i = 0; i < boards.Length; i++)
        {
            if (i == boardNum)
            {
                switch (powerUpUsed)
                {
                    case Type.FREE_DAUB:
                        boards[i].freeDaubs(1);
                        break;

                    case Type.FREE_DAUB_X2:
                        boards[i].freeDaubs(2);
                        break;

                    case Type.COIN_SQUARE:
                        boards[i].addBonus(BoardBox.Bonus.COIN, false);
                        break;

                    case Type.TREASURE_CHEST:
                        boards[i].addBonus(BoardBox.Bonus.TREASURE, false);
                        break;

                    case Type.INSTANT_WIN:
                        boards[i].addBonus(BoardBox.Bonus.INSTANT_WIN, false);
                        break;

                    case Type.PAYOUT_X2:
                        //Game core calls powerUpUsed.
                        Game.getInstance().gainDoublePayout();
                        break;                    
                }

                boards[i].checkAnyOtherValidBox();
                break;
            }
        }
    }

    public void UpdatePlayerStats()
    {
        countPowerups();
        updatePowerupLabels();
    }

    public void resetResume()
    {
        isResumedData = false;
    }    

    private void countPowerups()
    {
        powerUpCount = App.Player.Properties.powerups_count;
    }

    private void goalPowerups()
    {
        goalPowerUpCount = App.Player.Properties.powerups_count;
    }

    private void updatePowerupLabels()
    {
        powerupCounterLabel.text = powerUpCount.ToString();
    }

    private void setPowerupNeeded(bool active)
    {
        if (Game.getInstance().getMegaCardsLevel() > 0)
        {
            NGUITools.SetActive(powerupNeededGroup, active);
            powerupNeededLabel.text = Game.getInstance().getMegaCardPowerupCost().ToString();
        }
        else
        {
            NGUITools.SetActive(powerupNeededGroup,false);
        }
    }

    public void debugReadyPowerup(Type powerup)
    {
        resetState();
        currentPowerUp = powerup;
        // 3 is CHARGED. The tween to full then triggers chargeCompleteCheck, which shows the
        // stamp.
        state = 3;

        PowerUpValueTo(state / 3f, 0.5f);
    }
}
