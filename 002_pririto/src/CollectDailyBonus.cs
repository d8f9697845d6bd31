/*
 * Runs the popup that grants three rewards together: the periodic credit bonus, the more-games
 * bonus from MoreGamesBonusManager and, on the first showing, tap coins reported by the loading
 * plugin. OnEnable works out the amounts. updateTimer decides whether the periodic bonus is ready
 * and updates the countdown labels, and updateWindowLabels fills the amounts and the button text.
 * Update reruns the timer every 30 frames. Collect plays the exit tweens and then either grants
 * everything in afterCollect after 0.9 s or, when nothing is due, closes after 1.1 s.
 */
using UnityEngine;
using System;
using pririto.plugins;
using System.Collections;
using pririto.storage;

public class CollectDailyBonus : MonoSingleton<CollectDailyBonus>
{
	private const string TIMER_STATE	= "timer";
	private const string COLLECT_STATE	= "collect";

    public GameObject collectGroup;
    public GameObject waitGroup;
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
    public TweenPosition[] collectBonusTweenEffects;

    public GameObject loginBonusAmountGroup;
    public GameObject loginBonusTimerGroup;
    public GameObject moreGameBonusAmountGroup;
    public GameObject moreGameBonusTimerGroup;
    [SerializeField] GameObject moreGameBonusGroup;
    public UILabel welcomeBannerTitle;
    public GameObject tapForCreditGroup; 

    DateTime lastCollected;

	int vipBonusTotal;
    int tapBonusCredit;
    int frameSkipper = 30;
    int currentFrame = 1;
    int bonusRefresh = 86400;
    int creditsBonus = 10;
    /// <summary>
    /// Only two values are used: TIMER_STATE, set in OnEnable and at the end of afterCollect, and
    /// COLLECT_STATE, set only by updateTimer once the interval has passed.
    /// </summary>
    string currentState = string.Empty;

    #region EventHandlers
    /// <summary>
    /// True only for the first showing after launch. It picks the "welcome_back" title and the
    /// tap-coin bonus, and it is cleared afterwards here or by LoginManager when the popup is not
    /// shown at startup.
    /// </summary>
    public static bool shownOnStartup = true;

	void OnEnable()
	{
        //find new bonus amount
        creditsBonus = BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0);

        // Set last collected
        lastCollected = App.Player.last_daily_credits;
		
		// Starting in the timer state means the popup only becomes collectable if updateTimer
		// finds the interval has elapsed.
		currentState = TIMER_STATE;

        string welcomeBannerKey = (shownOnStartup) ? "welcome_back" : "login_bonus";
        welcomeBannerTitle.text = Localization.Localize(welcomeBannerKey);

        NGUITools.SetActive(tapForCreditGroup, false);

        // Int32.Parse throws if the plugin returns a non-numeric string. Later showings never
        // award tap coins.
        tapBonusCredit = (shownOnStartup) ? Int32.Parse(LoadingDialogPlugin.getTaps()) : 0;
        updateTimer();
		updateWindowLabels();
        shownOnStartup = false;

		// To show tooltip for BonusCollectPopup only once
		NotificationCenter.DefaultCenter.PostNotification( this, "BonusCollectShownPreviously", new Hashtable{ {"ShownPopup", true} } );
	}

	// NOTE: Hackish way to animate out this MonoSingleton (using delays, to simulate existing Pop-up dismissing)
    public void Collect()
    {
        // Ignores repeated taps during the 0.9 s delay, so the rewards cannot be granted twice.
        if (IsInvoking("afterCollect"))
        {
            return;
        }

        for (int i = 0; i < collectBonusTweenEffects.Length; i++)
        {
            collectBonusTweenEffects[i].enabled = true;
            // Play(false) runs each tween backwards, animating the popup out before it is
            // deactivated.
            collectBonusTweenEffects[i].Play(false);
        }

        // With no periodic bonus, no more-games bonus and no tap coins, or no player, the popup
        // only closes.
        if ((currentState != COLLECT_STATE && !MoreGamesBonusManager.CanCollect && tapBonusCredit == 0) || App.Player == null)
        {
            Invoke("CloseBonusCollectPopup", 1.1f);
            return;
        }

        if (SoundManagerLocal.Instance)
        {
            SoundManagerLocal.Instance.PlaySound(SoundType.WIN_STAIRWAY);
        }

        Invoke("afterCollect", 0.9f);
    }

    public void CloseBonusPopupWithAnimation()
    {
        for (int i = 0; i < collectBonusTweenEffects.Length; i++)
        {
            collectBonusTweenEffects[i].enabled = true;
            collectBonusTweenEffects[i].Play(false);
        }

        Invoke("CloseBonusCollectPopup", 1.1f);
    }

    private void CloseBonusCollectPopup()
    {
        gameObject.SetActive(false);
    }

	void OnDisable()
	{

		// To show tooltip for BonusCollectPopup only once
		NotificationCenter.DefaultCenter.PostNotification( this, "BonusCollectShownPreviously", new Hashtable{ {"ShownPopup", false} } );
	}

    #endregion
    
    public void hackBonusCollect()
	{
	}
    
    #region Private Methods
    private void afterCollect()
    {
        // The object is deactivated first, so the updateTimer call below skips updateWindowLabels
        // and creditsBonus keeps the total last computed for display.
        gameObject.SetActive(false);

        if (currentState == COLLECT_STATE)
        {
            // Stamping both fields restarts the periodic countdown from now.
            lastCollected = App.Player.last_daily_credits = DateTime.UtcNow;

            updateTimer();

            DailyGoalsManager.sendEvent(GoalType.Collect, 1, new decimal(1));
            setLocaNotificationsForBonusCollect();

            if (StatisticsController.Instance)
            {
                StatisticsController.Instance.CanShowBonusBonus(true);
            }

            if (FeatureLocker.Instance.HasFeature("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 6))
            {
                ClubManager.contribute(ClubManager.ClubPointsEarned_CollectBonus, ContributionCondition.BONUS_COLLECT, true, true, 145, 1);
            }

            bool isFirstBonusCollect = false;

            if (App.Player.bonuses_collected == 0)
            {
                isFirstBonusCollect = true;
            }   
            
            App.Player.bonuses_collected++;
            // The counter change is saved immediately, so the next getTotalCollectAmount call no
            // longer receives the first-collect flag.
            App.Player.SaveState();

            AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_COLLECT_DAILY_BONUS);

            // creditsBonus here is the combined base and more-games total from updateWindowLabels,
            // not the base alone.
            App.Tracker.track(Events.PERIODIC_CREDITS, "Amount", creditsBonus);
        }

        if (MoreGamesBonusManager.CanCollect)
        {
            MoreGamesBonusManager.CanCollect = false;
        }
        
        if (tapBonusCredit > 0)
        {
            App.Player.AddCoins(tapBonusCredit);
            App.Player.SaveState();
        }

        // Grants the total computed in updateWindowLabels. With a base of 10 and a more-games
        // bonus of 5 the player gets 15 credits. When only the more-games bonus is due, the base
        // part was zeroed, so only that part is paid.
        App.Player.AddCredits(creditsBonus);
        App.Player.SaveState();
        
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        
        currentState = TIMER_STATE;
    }

    private void setLocaNotificationsForBonusCollect()
    {
        LocalNotificationsPlugin.KillNotification(NotificationType.BONUS_CREDITS);
        // Replaces any pending bonus reminder with one due five seconds after the reminder
        // interval, repeating daily.
        LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds(Economy.bonusCollectReminderIntervalSeconds + 5), NotificationInterval.DAILY);
    }

    private void updateTimer()
	{
        TimeSpan timeCollectedAgo = DateTime.UtcNow - lastCollected;
        // A positive value means the periodic interval has passed since the last collection.
        double timeLeft = timeCollectedAgo.TotalSeconds - Economy.periodicIntervalSeconds;

        if (timeLeft > 0)
		{
			currentState = COLLECT_STATE;

            NGUITools.SetActive(loginBonusAmountGroup,true);
            NGUITools.SetActive(loginBonusTimerGroup,false);
            
		}
		else
		{
            // Timer state
            DateTime collectionTime = lastCollected.AddSeconds(Economy.periodicIntervalSeconds);
            TimeSpan timeToGo = collectionTime - DateTime.UtcNow;

            NGUITools.SetActive(loginBonusAmountGroup,false);
            NGUITools.SetActive(loginBonusTimerGroup,true);           
            
            // Hours are truncated rather than wrapped, so a wait of 1 h 5 min 9 s shows "01:05:09"
            // and 25 hours shows "25" in the first field.
            loginBonusTimerLabel.text = Math.Truncate(timeToGo.TotalHours).ToString("#00") + ":" + timeToGo.Minutes.ToString("00") + ":" + timeToGo.Seconds.ToString("00");
		}
		
        if (MoreGamesBonusManager.CanShowMoreGames)
        {
            if (!MoreGamesBonusManager.CanCollect)
            {
                NGUITools.SetActive(moreGameBonusAmountGroup, false);
                NGUITools.SetActive(moreGameBonusTimerGroup, true);
                                
                var difference = (DateTime.UtcNow - App.Player.Properties.last_more_games_bonus).TotalSeconds;
                // The more-games countdown uses a fixed 24-hour window from the player's last
                // more-games bonus.
                var moreGamesTimeLeft = 24 * 60 * 60 - difference;
                
                TimeSpan timeToGo = TimeSpan.FromSeconds(moreGamesTimeLeft);
                           
                moreGameBonusTimerLabel.text = Math.Truncate(timeToGo.TotalHours).ToString("#00") + ":" + timeToGo.Minutes.ToString("00") + ":" + timeToGo.Seconds.ToString("00");
            }
            else
            {
                NGUITools.SetActive(moreGameBonusAmountGroup, true);
                NGUITools.SetActive(moreGameBonusTimerGroup, false);
            }
        }
        else
        {
            // When more-games bonuses cannot be shown, the whole group is hidden and the timer
            // branch above never runs.
            NGUITools.SetActive(moreGameBonusGroup, false);
        }

        // Labels are refreshed only while the popup is visible, which is why OnEnable calls
        // updateWindowLabels itself after updateTimer.
        if (gameObject.activeInHierarchy)
        {
            updateWindowLabels();
        }
	}

    private void updateWindowLabels()
    {
        MoreGamesBonusManager.Instance.Refresh();
        
        int moreGameBonusCredit = MoreGamesBonusManager.GetTotalBonus();

        // The default button text key is the COLLECT_STATE string; it becomes "close" only when
        // none of the three rewards is due.
        string text = COLLECT_STATE;
        
		creditsBonus = BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0);
        
        if (currentState != COLLECT_STATE)
        {
            // The base credits count only once the periodic interval has elapsed.
            creditsBonus = 0;
        }
        
		if (!MoreGamesBonusManager.CanCollect)
		{
			moreGameBonusCredit = 0;
		}

        if (currentState != COLLECT_STATE && !MoreGamesBonusManager.CanCollect && tapBonusCredit == 0)
        {
            text = "close";
        }

        installGamesRatioLabel.text = "(" + MoreGamesBonusManager.GamesInstalledRatio + ")";

        moreGamesLabel.text = "+" + moreGameBonusCredit.ToString();
        baseCreditsLabel.text = "+" + creditsBonus.ToString();
        
		tapBonusLabel.text = "+" + tapBonusCredit;

        // Folds the more-games bonus into creditsBonus, so the field now holds the total that
        // afterCollect later grants.
        creditsBonus += moreGameBonusCredit;
        totalCreditsLabel.text = "+" + creditsBonus.ToString();
        totalCoinsLabel.text = "+" + tapBonusCredit.ToString();

        collectButtonLabel.text = Localization.Localize(text);
    }

	void Update()
	{
        currentFrame++;
		if (currentFrame % frameSkipper == 0)
		{
            // Updates happen every 30th frame, and only while a countdown may be visible.
            // Resetting to 0 restarts the 30-frame count from the last update.
            if (currentState == TIMER_STATE || moreGameBonusTimerGroup.activeInHierarchy)
            {
                updateTimer();
                currentFrame = 0;
            }
		}
	}
	#endregion
}
