/*
 * Keeps the on-screen credits and experience in step with App.Player. AddCredits, RemoveCredits
 * and SetCredits change the stored coins and post UpdatePlayerStats so the CurrencyStatView
 * objects found in Awake can redraw. The UpdateExperienceUI coroutine moves displayExp toward the
 * real experience each frame and writes the percent, level and slider on GameControlUI.
 * GetBetFromPercentage turns a share of credits into a rounded bet, and trackLevelUp reports
 * levels to App.Tracker.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlayerScore : MonoBehaviour
{
	private const int MAX_COUNT_TIME = 4;
	
	private decimal updateExpSpeed = 2;

	public decimal decimalDivider = 10;
	private static PlayerScore _instance;
	private static decimal displayCredits;
	private bool displayCreditsPaused;
	private decimal displayExp;
	public static decimal restedMult = 2;
	public bool spinOnMaxBet;
	public bool useDecimals;
	public bool forceFastExp;
	private bool checkForLevelUp;
	private bool ftuxOutOfCredits = true;
	private string localizedNextLevel = "Next Level:";
	private List<CurrencyStatView> currencyViews = new List<CurrencyStatView>();
	public static bool NewBetIsAvailable;
	public GameObject newBetShine;
	public bool usingCollectIncrease;
	private float timeUntilCountUpComplete;
	private static string goalMachine;
	private int playcount;
	private bool maxBetUsed;
	public static decimal restedExp;

	/// <summary>
	/// Searches the scene on first use and caches the result; with no PlayerScore in the scene it
	/// returns null.
	/// </summary>
	public static PlayerScore Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlayerScore>();
			}
			return _instance;
		}
	}

	public bool isLevelingUp
	{
		get { return this.checkForLevelUp; }
	}

	/// <summary>
	/// Currency views are gathered only here, so views created later are not counted by
	/// GetTimeUntilCountUpComplete.
	/// </summary>
	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCollectBonus");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCollectMegaBonus");
		NotificationCenter.DefaultCenter.AddObserver(this, "FirstCoinHasReachedDestination");
		foreach (CurrencyStatView cv in FindObjectsOfType<CurrencyStatView>())
		{
			this.currencyViews.Add(cv);
		}
	}

	public void Start()
	{
        ClearNewBetAvailable();
		// Starting one hundredth below the real value makes the UpdateExperienceUI loop run at
		// least once, so the labels and slider are filled on the first frames.
		this.displayExp = App.Player.experience - .01M;

		if (MonoSingleton<GameControlUI>.Instance != null)
		{
			StartCoroutine(UpdateExperienceUI(0.0f));
		}
		this.localizedNextLevel = Localization.Localize("Next Level:");
	}

	public void Update()
	{
		// Editor-only debug key: V plays the coin stack animation with a random amount from 5 to
		// 49999, since the int Random.Range excludes its upper bound.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.V))
		{
			MonoSingleton<GameControlUI>.Instance.coinStacks.PlayStackAnimation(UnityEngine.Random.Range(5, 50000));
		}
	}

	public bool isMaxBet()
	{
		return this.maxBetUsed;
	}

	public void setMaxBet(bool b)
	{
		this.maxBetUsed = b;
	}

	public void increasePlayCount()
	{
		playcount = playcount + 1;
	}

	public int getPlayCount()
	{
		return playcount;
	}

	public void setGoalMachine(string s)
	{
		goalMachine = s;
	}

	public string getGoalMachine()
	{
		return goalMachine;
	}

	/// <summary>
	/// Keeps the bet's two leading digits and zeros the rest. With betBaseMult 1 and percent 0.1,
	/// credits of 12345 give 1234.5; the loop divides twice to 12.345 (betpos 2), truncation gives
	/// 12, and the last loop restores 1200. A bet under 100 is only truncated, so 57.9 becomes 57.
	/// </summary>
	public decimal GetBetFromPercentage(decimal percent, decimal minCreds, decimal maxCreds)
	{
		// The lower clamp wins, so a player holding fewer credits than minCreds is still priced as
		// if holding minCreds.
		decimal credsLeft = Math.Max(Math.Min(App.Player.credits, maxCreds), minCreds);
		decimal newBet = (credsLeft * percent) / MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.betBaseMult;
		int betpos = 0;

		while (newBet >= 100)
		{
			newBet = newBet / 10;
			betpos++;
		}

		newBet = Math.Truncate(newBet);

		for (; betpos > 0; betpos--)
		{
			newBet = newBet * 10;
		}

		return newBet;
	}

	public static void SetDisplayCredits(decimal amt)
	{
		displayCredits = amt;
	}

	/// <summary>
	/// In tournament mode only the tournament score changes. Otherwise displayCredits takes the
	/// coin count from before the addition, and the coins are added now or after updateDelay
	/// seconds.
	/// </summary>
	public void AddCredits(decimal num, float updateDelay, bool tournamentMode = false, bool postNotification = true)
	{
	    if (tournamentMode)
	    {
	        SlotsLiteGame.tournamentPlayer.score += num;
	    }
	    else
	    {

	        displayCredits = App.Player.Properties.coins;
	        if (updateDelay > 0f)
	        {
	            StartCoroutine(yieldUpdatePlayerWithCredits(num, updateDelay, postNotification));
	        }
	        else
	        {
	            UpdatePlayerWithCredits(num, postNotification);
	        }
	    }
	}

    /// <summary>
    /// If the GameObject is deactivated or destroyed during the wait, the coroutine stops and the
    /// credits are never added.
    /// </summary>
    private IEnumerator yieldUpdatePlayerWithCredits(decimal num, float updateDelay, bool postNotifcation)
	{
		yield return new WaitForSeconds(updateDelay);

		UpdatePlayerWithCredits(num, postNotifcation);
	}

	private void UpdatePlayerWithCredits(decimal num, bool postNotification)
	{
        App.Player.AddCoins(num, true);
        
		if (postNotification)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}

		App.Tracker.superProperty(Events.CURRENT_CREDITS, App.Player.credits.ToString());
	}

	public void RemoveCredits(decimal num)
	{
		// Coins are deducted before tracking runs.
		App.Player.Properties.coins -= num;

		UpdateCreditsDisplays(false);

		// Tracking errors are logged and swallowed, so the deduction already made stays in place.
		try
		{
			//Track the credit update
			var param = new Dictionary<string, object>();
			param.Add("Consumable Used", "Credits");
			param.Add("Count", num.ToString());
			App.Tracker.track(Events.CREDITS_VALUE, param);
			App.Tracker.superProperty(Events.CURRENT_CREDITS, App.Player.credits.ToString());
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public void SetCredits(decimal num)
	{
		App.Player.Properties.coins = num;
		UpdateCreditsDisplays(false);
	}

    /// <summary>
    /// A coin count equal to lowCreditsThreshold does not close the prompt; only a count above it
    /// schedules the close after 2 seconds.
    /// </summary>
    public void UpdateCreditsDisplays(bool animated = true, float updateDelay = 0.0f)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

        if (App.Player.Properties.coins > MonoSingleton<GameControlUI>.Instance.lowCreditsThreshold)
        {
        	
            MonoSingleton<GameControlUI>.Instance.InvokeCloseCreditsPrompt(2f);

        }
    }

	/// <summary>
	/// Returns the longest remaining tick among the views, so callers wait for the slowest one;
	/// with no views it returns 0.
	/// </summary>
	public float GetTimeUntilCountUpComplete()
	{
		float t = 0.0f;
		foreach(CurrencyStatView cv in currencyViews)
		{
			float f = cv.GetTickTimeLeft();
			if(f > t)
			{
				t = cv.GetTickTimeLeft();
			}
		}
		return t;
	}

	public void UpdateCreditsTextNow()
	{
	    UpdateCreditsDisplays(false);
	}

	public void creditsUpdatePause(bool state)
	{
		displayCreditsPaused = state;
	}

	public void creditsUpdateUnpause()
	{
		creditsUpdatePause(false);
	}

    private void updateCreditsTextNow()
    {
    } 
	private decimal ApplyRest(decimal exp)
	{
        return 0;
	}
	public void SetExp(decimal num)
    {
    }

    public void AddExp(decimal num)
    {
    }

    public void CheckForLevelUp()
    {

    }

	private void TryShowClubsUpdateProfilePopup()
	{
	}

	public int addBonusIncreaseReward()
	{
	    return 0;
	}

    public int addRewardsToPlayer()
    {
        return 0;
    }
	
	public void trackLevelUp(int creditsRewarded)
	{		
		string level = App.Player.level.ToString();
	    var param = new Dictionary<string, object>();
		param.Add("Level", level);
		App.Tracker.track(Events.CURRENT_LEVEL, param);
		App.Tracker.superProperty(Events.CURRENT_LEVEL, level);
		App.Tracker.peopleProperty(Events.CURRENT_LEVEL, level);
		// Reaching level 2 also records FTUX_COMPLETED with a count of 1.
		if (App.Player.level == 2)
		{
			var parameters = new Dictionary<string, object>();
			parameters.Add("Count", "1");
			App.Tracker.track(Events.FTUX_COMPLETED, parameters);
		}

	    var creditsParam = new Dictionary<string, object>();
		creditsParam.Add("Amount", creditsRewarded.ToString());
		App.Tracker.track(Events.LEVELUP_CREDITS, creditsParam);
	}

	public void trackLevelUpWithDeltaDNA(int creditsRewarded)
	{
	}

    public void ResetToDefaultLevel()
    {

    }

	public void ResetPurchaseStatus()
	{
		App.Player.MaxItemPurchased = string.Empty;
		App.Player.TotalPurchase = 0f;
		App.Player.no_ads = 0;

		App.Player.SaveState();
	}

	public IEnumerator UpdateExperienceUI(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The speed per second is the remaining gap, but at least 1, so a gap of 250 closes in
		// about one second. The 0.01 gap set in Start closes within about 0.01 seconds.
		updateExpSpeed = Math.Max(Math.Abs(App.Player.experience - displayExp), 1);

		while (displayExp < App.Player.experience)
		{
			displayExp += (decimal)Time.deltaTime * updateExpSpeed;

			if (MonoSingleton<GameControlUI>.Instance.expLabel)
			{
				// A ratio of 0.123456 becomes 1234.56, is floored to 1234, and is shown as 12.34%,
				// capped at 100.
				MonoSingleton<GameControlUI>.Instance.expLabel.text = string.Format("{0:F2}%", Mathf.Min(Mathf.Floor(ExperiencePercent() * 10000f) / 100f, 100f));
			}
			if (MonoSingleton<GameControlUI>.Instance.levelLabel)
			{
				MonoSingleton<GameControlUI>.Instance.levelLabel.text = App.Player.level.ToString("n0");
			}

			if (MonoSingleton<GameControlUI>.Instance.expSlider)
			{
				if (App.Player.experience > 0)
				{
					// Any positive experience shows at least 0.01 of the slider, so some progress
					// is visible.
					MonoSingleton<GameControlUI>.Instance.expSlider.sliderValue = Mathf.Max(ExperiencePercent(), .01f);
				}
				else
				{
					MonoSingleton<GameControlUI>.Instance.expSlider.sliderValue = 0f;
				}
			}

			yield return null;
		}

		//set it at the end, so it covers the delta
		MonoSingleton<GameControlUI>.Instance.expSlider.sliderValue = Mathf.Max(ExperiencePercent(), .01f);
	}

	public void UpdatePlayerLevelText()
	{
	}

	public float ExperiencePercent()
	{
		// Divides the animated displayExp, not the stored experience, so the percent follows the
		// count-up. Negative ratios become 0, but ratios above 1 are not capped here.
		return Mathf.Max((float)(this.displayExp / Economy.xpNeeded), 0);
	}

	public void OnCollectBonus(Notification notification)
	{
	}

	public void OnCollectMegaBonus(Notification notification)
	{
	}

	public void FirstCoinHasReachedDestination()
	{
		UpdateCreditsDisplays();
	}

	public void UpdateCreditsByEvent()
	{
		UpdateCreditsDisplays();
	}

	public void SetNewBetAvailable()
	{
		NewBetIsAvailable = true;

		if (newBetShine)
		{
			NGUITools.SetActive(newBetShine, true);
		}
	}

	public void ClearNewBetAvailable()
	{
		NewBetIsAvailable = false;
		if (newBetShine)
		{
			NGUITools.SetActive(newBetShine, false);
		}
	}
}
