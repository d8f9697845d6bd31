/*
 * Runs the slot machine spin cycle as a persistent singleton. A bitfield state decides when a spin
 * may start. Spin then buys a token or uses a queued one on the current SlotMachine, runs the reel
 * and feature hooks, and posts OnSpinStarted. After the reels stop, ReelsStopped and
 * PostspinFinished pay out, update the power-up, double-up and tracking systems, and may chain
 * another Spin through a delayed Invoke. A paid normal spin that has not finished is mirrored in
 * PlayerPrefs so SetMachine can restore it, and init makes sure a machine exists before any spin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SlotsEngine : MonoSingletonSelfGenerating<SlotsEngine>  // Singleton instantiation
{
    /// <summary>
    /// Each value is a single bit, and state combines them through SetState and ClearState, so
    /// several can hold at once. IDLE is zero and means no bit is set, which is why IsIdle compares
    /// for equality instead of using HasState.
    /// </summary>
    public enum State
    {
        IDLE     = 0, // UI can do whatever
        WINDUP       = 1 << 0, // animation within spin button performed, UI should not be allowed to interrupt
        SPINNING     = 1 << 1, // after animation, reels spinning & player can do things to disturb this
        OVERLAY      = 1 << 2, // reels stopped and overlay is showing, some time player does not have to take action
        MINIGAME     = 1 << 3, // minigame state machine has control, but reels are all stopped
        REDEEMING    = 1 << 4, // after minigame, reels stopped but re-payout tallys are still happening
        RESPIN       = 1 << 5, // force a respin for free spins or paytables with no same-spin spins, this state's timing is extremely important, so please use sparingly
        AUTOSPIN     = 1 << 6,

    }
    State state = State.IDLE;


    // 'bitfield' checks for state
    public void SetState(State bit)
    {
        state |= bit;
    }
    public void ClearState(State bit)
    {
        state &= ~bit;
    }
    public bool HasState(State bit)
    {
        return (state & bit) > 0;
    }
    public bool HasOnlyState(State bit)
    {
        // The XOR is zero only when state equals bit exactly. So HasOnlyState(AUTOSPIN) is true
        // when autospin is on and no other bit is set.
        return (state ^ bit) == 0;
    }
    public bool IsIdle()
    {
        return state == State.IDLE;
    }

    /// <summary>
    /// Counts the open overlays so that nested AddOverlay calls keep OVERLAY set until every one is
    /// removed. For example, two adds and one remove leave OVERLAY set.
    /// </summary>
    int overlayCount = 0;
    public void AddOverlay()
    {
        overlayCount++;
        SetState(State.OVERLAY);
    }
    public void RemoveOverlay()
    {
        overlayCount--;
        // The count is clamped at zero, so an extra RemoveOverlay cannot push it negative and
        // force extra adds later.
        if (overlayCount <= 0)
        {
            overlayCount = 0;
            ClearState(State.OVERLAY);
        }
    }
    public void ClearOverlays()
    {
        overlayCount = 0;
        ClearState(State.OVERLAY);
    }

    public SlotMachine machine                         {get; private set;}
    public void SetMachine(SlotMachine.MachineType mt, decimal price = 0)
    {
        // Cancels the delayed Spin calls queued by Spin or PostspinFinished so they cannot fire
        // against the new machine.
        CancelInvoke(); // all pending invocations

        betSelectionLocked = false;
        machine = SlotMachine.CreateMachine(mt);
        machinePrice = price;
        SlotsLiteConstants.recalcPercentageBets();
        // Forces IDLE, which drops AUTOSPIN and any in-flight spin bits.
        state = State.IDLE;

        power_up_active = false;
        power_up_charge = 0;
        powerUpSpinBetTotal = 0;

        // Bonus spins are granted after the new machine exists, so their tokens land on it.
        if (activateBonusSpinsOnNextMachine)
        {
            SlotsLiteGame.InitBonusSpins();
            activateBonusSpinsOnNextMachine = false;
        }

        if (SlotsLiteGame.tournamentMode == false)
        {
            // Restores the paid normal spin stored for this machine type, if there is one.
            InitTokenStorageSystem();   // This is OFF when we activate tournament, because we always start at min bet
        }

        ClearOverlays();

    }
    /// <summary>
    /// Stops autospin and any delayed Spin retry or chained spin. Unlike SetMachine, it leaves the
    /// other state bits alone.
    /// </summary>
    public void CancelAutoAndPending()
    {
        ClearState(State.AUTOSPIN);
        CancelInvoke();
        
    }
    /// <summary>
    /// Consumed by the next SetMachine, which grants the bonus spins and then clears this flag.
    /// </summary>
    public bool activateBonusSpinsOnNextMachine = false;
    public decimal machinePrice = 0;
    public decimal betLevelSelection                    {get; private set;}
    public bool betSelectionLocked                    {get; private set;}

    public bool debugForceMinigame = false;
    public bool debugForceFreespin = false;
    public bool debugForceScatter = false;
    public int debugForceWildCount = 0;
    public bool debugForceFixed = false;
    
    public int earlySessionSpins = 15;
    public decimal bonusSpinWinnings = 0;


    public string[] debugFixedResults = new string[] {"03","03","03","03","03"};

    public decimal bonusSpinMaxWinnings = 1000;
    public bool hasPowerSpins = false;
    /// <summary>
    /// Cleared on the first spin, or at once if the player is not new, so the first-time event
    /// fires at most once per engine lifetime.
    /// </summary>
    bool firstSpinEver = true;
    public bool power_up_active = false;
    public bool power_up_finished = false;
    public int power_up_charge = 0;
    public bool power_up_charge_hit = false;
    readonly int powerUpChargeAmt = 6; // 6% per hit
    public float powerUpChargeChance = .2222f; // ~22% chance per spin
    readonly int powerUpDrainAmt = 10; // 10% per tick
    /// <summary>
    /// Sum of spinBetLevel over the charging hits. ActivatePowerupMode averages it to pick the
    /// power-up bet.
    /// </summary>
    decimal powerUpSpinBetTotal = 0;
    public decimal power_up_mult = 1;

    public bool hasBibleJackpot = false;
    public float bibleJackpotChance = 0.008f;
    public int biblesAwarded = 0;

    public bool hasKeys = false;
    int keyLevelRequirement = 0;

    /// <summary>
    /// PlayerPrefs keys for the current machine type, set by InitTokenStorageSystem. They stay
    /// empty until it runs, and it does not run in tournament mode.
    /// </summary>
    string prefnameBetLevel     = "";
    string prefnameLineLevel    = "";

    public void Awake(){
    
        init();
        
        DontDestroyOnLoad(gameObject);
        // Every copy runs init and is marked persistent, but any object that is not the singleton
        // instance is then destroyed, so a copy placed in a scene does not duplicate the engine.
        if (gameObject.GetInstanceID() != MonoSingletonSelfGenerating<SlotsEngine>.Instance.gameObject.GetInstanceID())
        {
            Destroy(gameObject);
        }

    }

    public void init()
    {
        betSelectionLocked = false;
        // SetMachine runs only on the first init, with the ReelsOne machine at price 1.
        if (machine == null)
        {
            SetMachine(SlotMachine.MachineType.ReelsOne, 1);
        }
        if (betLevelSelection == 0)
        {
            betLevelSelection = 1;
        }
        
    }

    /// <summary>
    /// Queues count BONUS tokens at betLevel on the current machine and resets the bonus winnings
    /// tally. Nothing here enforces bonusSpinMaxWinnings.
    /// </summary>
    public void ActivateBonusSpins(int count=5, decimal betLevel=1, decimal maxWinnings = 1000)
    {
        bonusSpinWinnings = 0;
        bonusSpinMaxWinnings = maxWinnings;
        machine.InsertToken(SlotMachine.SpinType.BONUS, betLevel, count);
    }

    public void PlayerPressSpinButton()
    {
        // A manual press is accepted only from idle or from pure autospin. Any spin, overlay,
        // minigame or payout bit blocks it.
        if (IsIdle() || HasOnlyState(State.AUTOSPIN))
        {
            Spin();
        }
    }

    public void PlayerToggleAutospinButton(bool on=true)
    {
        if (on)
        {
            SetState(State.AUTOSPIN);
            // Spin is called directly here. Later spins are chained by PostspinFinished for as
            // long as AUTOSPIN stays set.
            Spin();
        }
        else
        {
            ClearState(State.AUTOSPIN);
        }
    }


    void Spin()
    {

        // recursively call ourselves constantly until the overlay goes away
        // don't manage the overlays directly so other ui elements, etc., could manage it
        if (HasState(State.OVERLAY) && HasState(State.RESPIN | State.AUTOSPIN))
        {
            // Schedules a retry in one second. This call then reaches the state check below, which
            // returns because OVERLAY is still set. Retries therefore repeat once a second until
            // the overlay clears or both autospin and respin are dropped.
            Invoke("Spin", 1);
        }

        // even with overlays, we can auto spin
        // Invoking spin can trigger multiple spins, so reject any state that is not overlay or autospin
        if ( (state & ~(State.RESPIN | State.AUTOSPIN)) > 0)
        {
            // Reached when any bit other than RESPIN or AUTOSPIN is set, such as SPINNING during a
            // spin or REDEEMING during payout, so a stray delayed Spin cannot start a second spin.
            return;
        }

        // With no queued token a new one is bought. Queued free, bonus, respin or tournament
        // tokens are spun without a charge.
        if (machine.NextToken() == SlotMachine.SpinType.NOTHING)
        {
            PayForToken();
        }

        // Checked again because PayForToken can fail, when no bet is affordable, without queuing
        // anything; its return value is not used.
        if (machine.NextToken() == SlotMachine.SpinType.NOTHING)
        {
            // ran out of money?
            return;
        }

        // SPINNING stays set until PostspinFinished, blocking further presses and delayed Spin
        // calls.
        SetState(State.SPINNING);

        // PLACE NEW SPIN METHODS HERE
        
        RunOnSpinMiscellany();

        machine.RunMachineReelsSpinning();

        // Runs after the reels are generated, so a charge hit can place the power symbol on the
        // result.
        RunPowerupSystem();

        RunRubySystem();
        RunBibleJackpotSystem();
        
        // Debug overrides come last, so they overwrite the generated result before listeners
        // receive OnSpinStarted.
        SetDebugOverrides();

        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStarted");
    }

    void RunOnSpinMiscellany()
    {
        App.Player.LifetimePlays += 1;

        if (machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            var parameters = new Dictionary<string,object>();
            parameters.Add("Amount", 1);
            App.Tracker.track(Events.LOCATION_FREE_SPIN + " " + LevelManager.CurrentLevel.levelName, parameters);
        }
        if (machine.spinType == SlotMachine.SpinType.BONUS)
        {
            var parameters = new Dictionary<string,object>();
            parameters.Add("Amount", 1);
            App.Tracker.track(Events.LOCATION_BONUS_SPIN + " " + LevelManager.CurrentLevel.levelName, parameters);
        }

        // Log spin played in a specific orientation.
        if(UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Landscape) 
            App.Tracker.track(Events.PLAY_LANDSCAPE, "Amount", 1);
        else
            App.Tracker.track(Events.PLAY_PORTRAIT, "Amount", 1);

        // FTUX Event.
        try
        {
            // A returning player clears the flag, so only a new player's first spin sends the
            // event. An exception from tracking is logged and does not stop the spin.
            if(App.Player.isNew == false)
                firstSpinEver = false;
            
            if(firstSpinEver == true)
            {
                Dictionary<string,object> parameters = new Dictionary<string, object>();
                parameters.Add("First Time User", firstSpinEver.ToString().ToLower());
                App.Tracker.track(Events.GAME_INITIATED_FTUX, parameters);
                firstSpinEver = false;
            }
        }
        catch(Exception e)
        {
            Debug.LogException(e);
        }

    }

    void RunPowerupSystem()
    {
        // These per-spin flags are reset on every spin, even when power spins are off.
        power_up_charge_hit = false;
        power_up_finished = false;

        if (hasPowerSpins && machine.spinType == SlotMachine.SpinType.NORMAL)
        {

            if (!power_up_active)
            {
                // Charging needs all lines selected. At bet level 1 or below it also needs coins
                // of at most 200 play prices. For example, with a price of 10 and bet 1, 2500
                // coins skips charging while 1800 coins allows it.
                if (machine.lineLevelSelection != machine.numberOfLines ||
                    (betLevelSelection <= 1 && machine.currentPlayPrice * 200 < App.Player.Properties.coins))
                {
                    return;
                }
                
                // A roll of about 22% that counts only if the machine accepts the power symbol.
                // The charge rises 6 per hit and is capped at 100, so 17 hits fill it.
                if (SlotsRNGGod.rand.NextDouble() < powerUpChargeChance && machine.AddGameFeatureSymbol(SlotMachine.SYMBOL_POWER))
                {
                    power_up_charge_hit = true;
                    power_up_charge = Math.Min(power_up_charge + powerUpChargeAmt, 100);
                    powerUpSpinBetTotal += machine.spinBetLevel;
                }
            }
            else
            {
                // While the power-up is active, each normal spin drains 10, so a full charge lasts
                // 10 spins before CheckPowerupSystem ends it.
                power_up_charge = Math.Max(power_up_charge - powerUpDrainAmt, 0);
            }
        }
        
    }
    public void ActivatePowerupMode(decimal multiplier)
    {
        // Ignored while the power-up is already active or before the charge reaches 100. The
        // power-up bet is the average bet over the charging hits, rounded up. 100/6 rounds up to
        // 17 hits, so hits totalling 34 give bet 2. SetBetLevel does nothing while bets are
        // locked.
        if (power_up_active == true || power_up_charge < 100)
        {
            return;
        }

        // this should not change credits!!
        
        SetBetLevel(Math.Ceiling(powerUpSpinBetTotal/Math.Ceiling(100m/powerUpChargeAmt)));
        power_up_mult = multiplier;
        power_up_active = true;
        
    }
    void CheckPowerupSystem()
    {
        // Runs after payout, so the last drained spin still pays with power_up_mult. Resetting the
        // total makes the next charge start from zero.
        if (power_up_active && power_up_charge <= 0)
        {
            power_up_active = false;
            power_up_finished = true;
            power_up_mult = 1;
            powerUpSpinBetTotal = 0;

            NotificationCenter.DefaultCenter.PostNotification(null, "OnPowerUpStopped");
        }
    }
    void RunRubySystem()
    {
        
    }

    void CheckRubySystem()
    {

    }

    void RunBibleJackpotSystem()
    {
        
    }

    void RunKeySystem()
    {
        
    }
    
    bool PayForToken()
    {
        // Tournament tokens fill the queue up to tournamentSpins at the current play price, and no
        // coins are taken.
        if (SlotsLiteGame.tournamentMode)
        {
            machine.InsertToken(SlotMachine.SpinType.TOURNAMENT, machine.currentPlayPrice, SlotsLiteGame.tournamentSpins-machine.GetTokenCount(SlotMachine.SpinType.TOURNAMENT));
        }
        else
        {
            // When the current price is unaffordable, the bet first drops to the highest
            // affordable level. The out-of-coins window shows only when no level is affordable.
            if (machine.currentPlayPrice > App.Player.Properties.coins && SetHighestAffordableBet() == false)
            {
                ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128, true);
                ConnectionlessPopupManager.GetWindow<OutOfCreditsMessage>().Setup("OUT OF COINS");
                return false;
            }
            // Credits are removed, then the token is queued and the bet stored, and the player
            // state is saved at once. This keeps the charge and the stored token saved together.
            PlayerScore.Instance.RemoveCredits(machine.currentPlayPrice);
            machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection, 1);

            StoreToken();
            //save Player data
            App.Player.SaveState();
            
            var parameters = new Dictionary<string,object>();
            parameters.Add("Amount", machine.currentPlayPrice.ToString());
            App.Tracker.track(Events.SPIN_SPEND + " " + LevelManager.CurrentLevel.levelName, parameters);

            var parameters1 = new Dictionary<string,object>();
            parameters1.Add("Amount", 1);
            App.Tracker.track(Events.LOCATION_SPIN + " " + LevelManager.CurrentLevel.levelName, parameters1);
        }
        return true;

    }


    void InitTokenStorageSystem()
    {
        // The keys are per machine type, so each machine restores only its own pending spin.
        prefnameBetLevel  = machine.type.ToString() + "_betLevel";
        prefnameLineLevel = machine.type.ToString() + "_lineLevel";


        string betLev  = PlayerPrefs.GetString(prefnameBetLevel, string.Empty);
        string lineLev = PlayerPrefs.GetString(prefnameLineLevel, string.Empty);

        // Both keys must be non-empty. RemoveStoredToken blanks them after a normal spin pays out,
        // so only a paid spin that never finished is restored, as a free NORMAL token.
        if (betLev != string.Empty && lineLev != string.Empty)
        {
            machine.SetLineLevel(int.Parse(lineLev));
            machine.InsertToken(SlotMachine.SpinType.NORMAL, decimal.Parse(betLev), 1);
        }
    }

    void StoreToken()
    {
        PlayerPrefs.SetString(prefnameBetLevel, betLevelSelection.ToString());
        PlayerPrefs.SetString(prefnameLineLevel, machine.lineLevelSelection.ToString());
    }
    void RemoveStoredToken()
    {
        PlayerPrefs.SetString(prefnameBetLevel, string.Empty);
        PlayerPrefs.SetString(prefnameLineLevel, string.Empty);
    }

    void SetDebugOverrides()
    {
        if (debugForceMinigame)
        {
            machine.AddMinigameScatter();
        }
        if (debugForceFreespin)
        {
            machine.AddFreespinScatter();
        }
        if (debugForceScatter)
        {
            machine.AddScatter();
        }
        if (debugForceWildCount > 0)
        {
            machine.SetWildCount(debugForceWildCount);
        }
        if (debugForceFixed)
        {
            // Bounded by both the reel count and the array length, so extra entries are ignored
            // and missing ones leave their reels unchanged. Each symbol is placed at the position
            // given by the first line.
            for (int i = 0; i < machine.numberOfReels && i < debugFixedResults.Length; i++)
            {
                machine.SetSymbol(i, machine.lineStrings[0][i], debugFixedResults[i]);
            }
        }
        // Re-tallies only when some override changed the result, so the wins match the forced
        // symbols.
        if (debugForceMinigame || debugForceFreespin || debugForceScatter || debugForceWildCount > 0 || debugForceFixed)
        {
            machine.Tally();
        }

    }


    /// called by the slot machine when all reels are stopped.
    public void ReelsStopped()
    {
        machine.RunMachineReelsStopped();

        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
    }

    // from PostspinEvent, this should always happen before the next spin can act
    // Called by the EventManager from End of Post Spin 
    public void PostspinFinished()
    {
        // Guards against a second call for the same spin paying out twice.
        if (!HasState(State.SPINNING)) {
            return;
        }
        // REDEEMING is set before SPINNING is cleared, so the state never looks idle in between
        // and a press cannot start a spin mid-payout.
        SetState(State.REDEEMING);
        ClearState(State.SPINNING);

        
        machine.RunMachinePayout();
        if (machine.spinType == SlotMachine.SpinType.TOURNAMENT)
        {       
            // Tournament winnings go to the tournament score, not to the player's coins.
            SlotsLiteGame.tournamentPlayer.score += machine.finalCreditPayout;
            SlotsLiteGame.playedTournamentSpin();
        }
        else
        {
            // straight out
            if (machine.finalCreditPayout > 0)
            {
                PlayerScore.Instance.AddCredits(machine.finalCreditPayout, updateDelay: 0.5f);
                if(GameControlUI.Instance.WaitForCoinsToUpdateStats && GameControlUI.Instance.scoreParticle != null)
                    GameControlUI.Instance.scoreParticle.Play();
            }
        }

        if (machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            // The stored token is now spent, so it is cleared to stop a replay on the next
            // SetMachine.
            RemoveStoredToken();
        } 
        
        //save Player data
        App.Player.SaveState();
        
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinEnded");
        
        CheckPowerupSystem();
        RunKeySystem();
        CheckRubySystem();
        RunDoubleUpSystem();

        RunEndOfSpinMiscellany();
        
        // RESPIN is worked out again after every spin. It is set when free spins continue from a
        // free spin or when a respin is queued. Freespin tokens earned on a non-free spin do not
        // set it.
        ClearState(State.RESPIN);
        if ((machine.NextToken() == SlotMachine.SpinType.FREESPIN) && (machine.spinType == SlotMachine.SpinType.FREESPIN))
        {
            SetState(State.RESPIN);
        }
        if (machine.NextToken() == SlotMachine.SpinType.RESPIN)
        {
            SetState(State.RESPIN);
        }
        // The chained Spin runs after 0.8 s, by which time REDEEMING has been cleared below.
        // Spin's own state check still stops it if an overlay or any other bit is set by then. No
        // spin is chained when freespinFeatureTriggered is true.
        if (HasState(State.AUTOSPIN | State.RESPIN) && !machine.freespinFeatureTriggered) {
            Invoke("Spin", 0.8f);
        } 

        ClearState(State.REDEEMING);

    }

    void RunEndOfSpinMiscellany()
    {

        if(LevelManager.CurrentLevel.levelName == PlayerScore.Instance.getGoalMachine())
        {
            PlayerScore.Instance.increasePlayCount();
        }
        if (machine.spinType != SlotMachine.SpinType.TOURNAMENT)
        {
            // The payout is capped at int.MaxValue only for the reported amount.
            var dollar = Math.Min(machine.finalCreditPayout, int.MaxValue);
            var parameters = new Dictionary<string,object>();
            parameters.Add("Amount", dollar.ToString());
            string eventId = (machine.spinType == SlotMachine.SpinType.FREESPIN) ? Events.FREE_SPIN_WIN : Events.SPIN_WIN;
            eventId += " " + LevelManager.CurrentLevel.levelName;
            App.Tracker.track(eventId, parameters);
        }

        if (machine.finalCreditPayout > 0)
        {
            // The ratings window is offered only on a big win, and only when one of its prompts is
            // allowed.
            if(machine.bigWin) {
                if (RatingsFlow.CanShowRatingPrompt || RatingsFlow.CanShowInviterPrompt || RatingsFlow.CanShowPlusOnePrompt) {
                    ConnectionlessPopupManager.EnableWindow<RatingsFlow>(140, true);
                }
            }
        } 
        else
        {
            // Losing spins show a betting tip and an interstitial ad. showAds ignores any
            // exception thrown by the ad call.
            GameControlUI.Instance.showBettingTip();
            showAds();
        }
        

    }
    
    void showAds()
    {
        try 
        {
            AdsWrapper.ShowIngameInterstitial();
        } 
        catch (System.Exception) 
        {
        }
    }

    void RunDoubleUpSystem()
    {
        // Sets the double-up stake: a normal spin replaces it, respins and free spins add to it,
        // and any other spin type zeroes it. For example, a normal win of 50 followed by a
        // free-spin win of 30 gives 80.
        if (machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            SlotsLiteGame.DubZilch.last_awarded_amount = machine.finalCreditPayout;
        }
        else if (machine.spinType == SlotMachine.SpinType.RESPIN || machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            SlotsLiteGame.DubZilch.last_awarded_amount += machine.finalCreditPayout;
        }
        else
        {
            SlotsLiteGame.DubZilch.last_awarded_amount= 0;
        }
    }

    public void SetBetLevel(decimal lev)
    {
        // While selection is locked, every bet change made through this method is ignored,
        // including power-up and affordability changes.
        if (betSelectionLocked) {
            return;
        }
        betLevelSelection = lev;
        if (MonoSingleton<GameControlUI>.Instance)
            MonoSingleton<GameControlUI>.Instance.UpdateBetInfoLabels();

        
    }
    public void SetMaxBetLevel()
    {
        SetBetLevel(SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount()-1));
    }

    public bool SetHighestAffordableBet()
    {
        if (betSelectionLocked) {
            return false;
        }
        // Scans the bet table from the top down until the machine price for a bet fits the
        // player's coins. It returns false, leaving the bet unchanged, if selection is locked or
        // even entry 0 is unaffordable.
        SlotsLiteConstants.recalcPercentageBets();
        var c = SlotsLiteConstants.getBetCount() - 1;
        while (machine.PlayPriceForBetLevel(SlotsLiteConstants.getBet(c)) > App.Player.Properties.coins)
        {
            if (--c < 0) // oh well we can't do anything
            {
                return false;
            }
        }
        SetBetLevel(SlotsLiteConstants.getBet(c));
        return true;
    }

    public void DoubleBetLevel()
    {
        // Doubles the bet but never past the last bet-table entry, so the result need not be a
        // table value.
        SetBetLevel( Math.Min(betLevelSelection * 2, SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount()-1)) );
    }

    public void IncrementBet()
    {
        // Picks the first entry, by index, that is larger than the current bet. If none is larger,
        // it wraps to entry 0.
        for (int i =0 ; i < SlotsLiteConstants.getBetCount(); i++)
        {
            if (SlotsLiteConstants.getBet(i) > betLevelSelection)
            {
                SetBetLevel(SlotsLiteConstants.getBet(i));
                return;
            }
        }
        SetBetLevel(SlotsLiteConstants.getBet(0));
    }

    public void DecrementBet()
    {
        // Scans from the last entry down for the first value below the current bet. If none is
        // smaller, it wraps to the last entry.
        for (int i = SlotsLiteConstants.getBetCount()-1 ; i >= 0; i--)
        {
            if (SlotsLiteConstants.getBet(i) < betLevelSelection)
            {
                SetBetLevel(SlotsLiteConstants.getBet(i));
                return;
            }
        }

        SetBetLevel(SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount()-1));
    }

    public void LockBetSelection()
    {
        betSelectionLocked = true;
    }
    public void UnlockBetSelection()
    {
        betSelectionLocked = false;
    }

    /// <summary>
    /// Runs whole spins in one call, with no animation and no credit charge. SPINNING is set
    /// meanwhile so Spin rejects other calls. A normal token is inserted, and count reduced, only
    /// when the queue is empty, and the loop runs on while tokens remain, so earned free spins are
    /// played out too. For example, count 2 with a win of 3 free spins runs 5 spins.
    /// </summary>
    public void SampleSpins(int count)
    {
        SetState(State.SPINNING);
        while(count > 0 || machine.NextToken() != SlotMachine.SpinType.NOTHING) {

        if (machine.NextToken() == SlotMachine.SpinType.NOTHING)
        {
            machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection, 1);
            count--;
        }

        machine.RunMachineReelsSpinning();
        machine.RunMachineReelsStopped();
        machine.RunMachinePayout();
        

        }
        machine.PrintSampling();

        ClearState(State.SPINNING);


    }

}
