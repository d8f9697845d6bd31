/*
 * Drives the daily bonus window: it computes the bonus, opens the window once on startup, and on
 * Collect plays reward tweens before it either just closes or grants credits and coins. State
 * moves between "timer" and "collect". updateTimer switches to collect once the periodic interval
 * has passed since lastCollected, and Update refreshes the countdown every 30 frames while in
 * timer state. updateWindowLabels fills the breakdown labels, creditsBonus and tapBonusCredit,
 * which Collect and afterCollect read later, so the window must be filled before Collect is
 * pressed.
 */
using System;
using UnityEngine;
using pririto.plugins;

public class CollectDailyBonusButton : MonoBehaviour {

    public GameObject bonusCollectWindow;
    public GameObject collectGroup;
    public GameObject waitGroup;
    public GameObject readyLabelGroup;
    public UILabel waitLabel;
    public UILabel buttonWaitLabel;
    public GameObject collectBonusEffect;
    public GameObject buttonWaitLabelGroup;
    public UILabel baseCreditsLabel;
    public UILabel collectionCreditsLabel;
    public UILabel vipBonusLabel;
    public UILabel tapBonusLabel;
    public UILabel totalCreditsLabel;
    public UILabel moreGamesLabel;
    public UILabel installGamesRatioLabel;
    public UILabel loginBonusTimerLabel;
    public UILabel moreGameBonusTimerLabel;
    public UILabel collectButtonLabel;
    public UILabel totalCoinsLabel;
    public GameObject loginPopupWindow;
    public UILabel loginPopupLabel;

    public UIButton bonusCollectButton;
    public TweenPosition[] collectBonusTweenEffects;

    public GameObject loginBonusAmountGroup;
    public GameObject loginBonusTimerGroup;

    public GameObject moreGameBonusAmountGroup;
    public GameObject moreGameBonusTimerGroup;

    public UILabel welcomeBannerTitle;

    public GameObject tapForCreditGroup;

    /// <summary>
    /// Update calls updateTimer only when currentFrame is a multiple of this, so the countdown
    /// refreshes at most once every 30 frames.
    /// </summary>
    private int frameSkipper = 30;
    private int currentFrame = 1;
    /// <summary>
    /// Seconds in 24 hours, used as the wait between more-games bonuses in the second countdown.
    /// </summary>
    private int bonusRefresh = 86400;

    /// <summary>
    /// Recomputed in initialize and OnClick, zeroed by updateWindowLabels outside collect state,
    /// then increased by the more-games bonus; afterCollect grants whatever value is left.
    /// </summary>
    private int creditsBonus = 10;

    private DateTime lastCollected;
    private int vipBonusTotal;

    private int tapBonusCredit;

    private const string TIMER_STATE = "timer";
    private const string COLLECT_STATE = "collect";
    /// <summary>
    /// Stays empty until initialize sets the timer state, so Update does no timer work before data
    /// is ready.
    /// </summary>
    private string currentState = string.Empty;

    private static bool shownOnStartup;

    /// <summary>
    /// Stays true through the whole first initialize, including its OnClick call, so
    /// updateWindowLabels reads the tap bonus only on that startup opening.
    /// </summary>
    private bool sessionStart = true;

    private UILabel collectLabel;

    private void Awake() {
        // The notification name matches the OnDataReady method below, which is what runs
        // initialize.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    private void Start() {
        // Hides the sparkle effect, which starts visible in the scene.
        closeEffect();
    }

    private void OnDataReady() {
        if (sessionStart) {
            initialize();
        }
    }

	public static bool initialized = false;
	
    public void initialize() {
        // The flag is true only before the player's first collection.
        creditsBonus = BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0);

        lastCollected = App.Player.last_daily_credits;

        currentState = TIMER_STATE;
        if (sessionStart) {
            updateTimer();
            // Brand-new players get the login popup queued instead of the collect window, and
            // shownOnStartup stays false for them.
            if (App.Player.isReallyNew) {
                AbstractWindowsManager.Instance.AddToQueue(loginPopupWindow);
                loginPopupLabel.text = "+" + creditsBonus.ToString();
            }
            else {
                if (!shownOnStartup) {
                    // shownOnStartup is still false during this call, so the banner shows
                    // "welcome_back"; because it is static, the automatic opening is not repeated
                    // by later instances.
                    OnClick();
                    shownOnStartup = true;
                }
            }
            sessionStart = false;
        }
		
		// Set on every call, not only the first.
		initialized = true;
    }

    private void OnClick() {
        creditsBonus = BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0);

        // Sets the banner text and hides the tap-for-credit group before the window appears.
        DisableIfPopupShowOnClick();

        //open window and start state
        ShowCollectWindow();
        // updateWindowLabels runs updateTimer first, so the labels use the current state rather
        // than a stale one.
        updateWindowLabels();
    }

    private void DisableIfPopupShowOnClick() {
        string bannerTitle = !shownOnStartup ? "welcome_back" : "login_bonus";

        welcomeBannerTitle.text = Localization.Localize(bannerTitle, string.Empty);

        NGUITools.SetActive(tapForCreditGroup, false);
    }

    public void ShowCollectWindow() {
        toggleWindow(true);
    }

    public void Collect() {
        // Ignores repeated presses while a granting afterCollect is still pending within its 0.9
        // second delay.
        if (IsInvoking("afterCollect")) {
            return;
        }

        //Begin the tween for the reward animations

        for (int i = 0; i < collectBonusTweenEffects.Length; i++) {
            collectBonusTweenEffects[i].enabled = true;
            collectBonusTweenEffects[i].Play(true);
        }

        // && binds tighter than ||, so the window only closes without reward when nothing is
        // collectable (no daily bonus, no more-games bonus, no taps), or when there is no player.
        if (currentState != COLLECT_STATE && !MoreGamesBonusManager.CanCollect && tapBonusCredit == 0 || App.Player == null) {
            Invoke("CloseBousCollectPopup", 0.9f);
            return;
        }

        Invoke("afterCollect", 0.9f);
    }

    /// <summary>
    /// Closes the window and shows the sparkle, but grants nothing.
    /// </summary>
    private void CloseBousCollectPopup() {
        bonusCollectWindow.SetActive(false);
        if (collectBonusEffect) {
            NGUITools.SetActive(collectBonusEffect, true);
        }
        Invoke("closeEffect", 1f);
    }

    void afterCollect() {
        bonusCollectWindow.SetActive(false);

        //show sparkle effect
        if (collectBonusEffect) {
            NGUITools.SetActive(collectBonusEffect, true);
        }
        // The sparkle is hidden again after one second.
        Invoke("closeEffect", 1f);

        //update time (close window or break to showing wait time again)

        if (currentState == COLLECT_STATE) { // handle main collection
            // Writing the player field and the local copy together makes updateTimer show a full
            // new countdown right away.
            lastCollected = App.Player.last_daily_credits = DateTime.UtcNow;

            updateTimer();

            DailyGoalsManager.sendEvent(GoalType.Collect, 1, 1);
            setLocaNotificationsForBonusCollect();

            if (StatisticsController.Instance) {
                StatisticsController.Instance.CanShowBonusBonus(true);
            }

            if (FeatureLocker.Instance.HasFeature("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 6)) {
                ClubManager.contribute(ClubManager.ClubPointsEarned_CollectBonus, ContributionCondition.BONUS_COLLECT);
            }

            // Tested before bonuses_collected is incremented below, so the store coupon popup is
            // skipped only on the very first collection.
            bool is_just_collection = false;
            if (App.Player.bonuses_collected == 0) {
                is_just_collection = true;
            }

            if (!is_just_collection) {
                ConnectionlessPopupManager.EnableWindow<StoreCouponQueuer>(128, true);
            }

            App.Player.bonuses_collected++;
            App.Player.SaveState();

            if (SoundManagerLocal.Instance) {
                SoundManagerLocal.Instance.PlaySound(SoundType.EARN_WINNINGS);
            }

            AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_COLLECT_DAILY_BONUS);
            App.Tracker.track(Events.PERIODIC_CREDITS, "Amount", creditsBonus);
        }

        //second collection of more games
        if (MoreGamesBonusManager.CanCollect) {
            // Cleared so the more-games part is not granted again on a later press.
            MoreGamesBonusManager.CanCollect = false;
        }

        // Runs on every granting path. In timer state creditsBonus was zeroed and then given only
        // the more-games bonus, so only that part is added.
        App.Player.AddCredits(creditsBonus);
        App.Player.SaveState();

        //third collection free coins
        if (tapBonusCredit > 0) {
            // Tap bonus goes to coins, not credits, with its own save.
            App.Player.Properties.coins += tapBonusCredit;
            App.Player.SaveState();
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

        // Needed because updateTimer only ever sets the collect state; just after a collection its
        // else branch leaves the state unchanged.
        currentState = TIMER_STATE;
    }

    void setLocaNotificationsForBonusCollect() {
        Debug.Log("GB: setLocaNotificationsForBonusCollect...");
        LocalNotificationsPlugin.KillNotification(NotificationType.BONUS_CREDITS);
        // Removing the old reminder first keeps reminders from stacking; the new one fires the
        // reminder interval plus 5 seconds from now and repeats daily.
        LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds(Economy.bonusCollectReminderIntervalSeconds + 5), NotificationInterval.DAILY);
    }

    public void closeEffect() {
        NGUITools.SetActive(collectBonusEffect, false);
    }

    /// <summary>
    /// Resetting and disabling the tweens lets Collect replay them from their start each time the
    /// window opens.
    /// </summary>
    void toggleWindow(bool val) {
        NGUITools.SetActive(bonusCollectWindow, val);

        for (int i = 0; i < collectBonusTweenEffects.Length; i++) {
            collectBonusTweenEffects[i].Reset();
            collectBonusTweenEffects[i].enabled = false;
        }
    }

    private void updateTimer() {
        System.TimeSpan diff = DateTime.UtcNow - lastCollected;
        // t is positive once more than the periodic interval has elapsed; with an interval of 3600
        // and 3700 seconds elapsed, t = 100 and the state becomes collect.
        double t = diff.TotalSeconds - Economy.periodicIntervalSeconds;

        if (t > 0) {

            currentState = COLLECT_STATE;
            NGUITools.SetActive(readyLabelGroup, true);
            NGUITools.SetActive(buttonWaitLabelGroup, false);

            NGUITools.SetActive(loginBonusAmountGroup, true);
            NGUITools.SetActive(loginBonusTimerGroup, false);
            bonusCollectButton.isEnabled = true;
        }
        else {
            // Remaining time until lastCollected plus the interval; 1.5 hours left is shown as
            // "01:30:00".
            DateTime newCollect = lastCollected.AddSeconds(Economy.periodicIntervalSeconds);
            TimeSpan countdown = newCollect - DateTime.UtcNow;

            NGUITools.SetActive(readyLabelGroup, false);
            NGUITools.SetActive(buttonWaitLabelGroup, true);

            buttonWaitLabel.text = String.Format(Localization.Localize("collection_waiting", string.Empty), countdown.Hours.ToString("00"), countdown.Minutes.ToString("00"), countdown.Seconds.ToString("00"));

            NGUITools.SetActive(loginBonusAmountGroup, false);
            NGUITools.SetActive(loginBonusTimerGroup, true);
            loginBonusTimerLabel.text = countdown.Hours.ToString("00") + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
        }

        if (!MoreGamesBonusManager.CanCollect) {
            NGUITools.SetActive(moreGameBonusAmountGroup, false);
            NGUITools.SetActive(moreGameBonusTimerGroup, true);

            // The more-games countdown is 86400 seconds minus the time since that bonus was last
            // taken.
            var ts = (DateTime.UtcNow - App.Player.Properties.last_more_games_bonus).TotalSeconds;
            var wtime = (double)bonusRefresh - ts;

            TimeSpan mgcountdown = TimeSpan.FromSeconds(wtime);
            moreGameBonusTimerLabel.text = mgcountdown.Hours.ToString("00") + ":" + mgcountdown.Minutes.ToString("00") + ":" + mgcountdown.Seconds.ToString("00");
        }
        else {
            NGUITools.SetActive(moreGameBonusAmountGroup, true);
            NGUITools.SetActive(moreGameBonusTimerGroup, false);
        }
    }

    private void updateWindowLabels() {
        updateTimer();

        //vip bonus only on DAILY
        int vipBonus = 10 + Mathf.FloorToInt(App.Player.level / 3);
        if (vipBonus > 50) {
            vipBonus = 50;
        }

        //collecting bonus
        int locaBonus = vipBonus + BingoApp.Data.getCollectByLocations();
        if (currentState != COLLECT_STATE) {
            locaBonus = 0; // if timer state set all k to zero
            creditsBonus = 0;
        }

        baseCreditsLabel.text = "+" + locaBonus.ToString();

        //tap bonus
        tapBonusCredit = sessionStart ? int.Parse(LoadingDialogPlugin.getTaps()) : 0;
        tapBonusLabel.text = "+" + tapBonusCredit;

        //more games bonus
        MoreGamesBonusManager.Instance.Refresh(string.Empty);
        var moreGamesBonus = MoreGamesBonusManager.GetTotalBonus();

        // An unavailable more-games bonus counts as zero in the total.
        if (!MoreGamesBonusManager.CanCollect) {
            moreGamesBonus = 0;
        }

        installGamesRatioLabel.text = "(" + MoreGamesBonusManager.GamesInstalledRatio + ")";
        moreGamesLabel.text = "+" + moreGamesBonus.ToString();

        //add total

        creditsBonus += moreGamesBonus;
        totalCreditsLabel.text = "+" + creditsBonus.ToString();
        totalCoinsLabel.text = "+" + tapBonusCredit.ToString();

        // The button reads "close" under the same condition that makes Collect close without
        // granting.
        string label = COLLECT_STATE;
        if (currentState != COLLECT_STATE && !MoreGamesBonusManager.CanCollect && tapBonusCredit == 0) {
            label = "close";
        }
        collectButtonLabel.text = Localization.Localize(label, string.Empty);
    }

    void Update() {
        currentFrame += 1;
        // The counter is reset only in timer state, so in collect state it keeps increasing
        // without refreshing.
        if (currentFrame % frameSkipper == 0) {
			if( currentState == TIMER_STATE ) {
            	updateTimer();
            	currentFrame = 0;
			}
        }
    }
}
