/*
 * Drives the stats panel, mainly the animated experience bar. OnDataReady arrives by notification,
 * or from Update polling until the first refresh succeeds, and calls refreshGUI, which starts an
 * iTween value tween between two stored fractions. The tween calls xpSliderUpdateValue on each
 * step and xpSliderFinished at the end, which recomputes the fraction from the player's current
 * experience. The tweeningExperience flag is shared between these methods so that a running tween
 * is never restarted.
 */
using System.Collections;
using UnityEngine;

public class StatisticsController : MonoBehaviour
{
    //references to UI elements within the Experience component, used to tween the animations
    public GameObject experience_display; //generic component that represents the current level + experience
    public UILabel experienceIndicatorText; //percent tween label
    public UILabel playerLevelLabel; //level display
    public GameObject progressBarCoins;
    public GameObject progressBarExperience;
    public GameObject progressBarCredits;
    public GameObject statisticsPanel;
    private UISlider experienceSlider;
    private float xptwOldPercent;
    //"from"   in "op: %fromvalue% -> %tovalue% "
    private float xptwNewPercent;
    //"to"     in "op: %fromvalue% -> %tovalue% "
    private bool tweeningExperience;
    //flag that prevents the tween from interrupting itself
    private bool initialized;

    private static StatisticsController sManager;
    /** Returns the instance of this singleton. */

    public static StatisticsController Instance
    {
        get
        {
            if (sManager == null)
            {
                // The lookup result is cached; if no instance is in the scene it stays null and
                // the search repeats on the next access.
                sManager = (StatisticsController) FindObjectOfType(typeof (StatisticsController));
            }
            return sManager;
        }
    }

    public StatisticsController() {}

    public void CanShowBonusBonus(bool trueFalse)
    {

    }

    public void ShowBonusBonus()
    {
    }

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
    }

    void Awake()
    {
        // progressBarExperience must carry a UISlider, since xpSliderUpdateValue writes to it on
        // every tween step.
        experienceSlider = progressBarExperience.GetComponent<UISlider>();
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    public void OnDataReady()
    {
        refreshGUI();
        PlayerProgress.UpdateData();
    }

    public void UpdatePlayerStats()
    {
        refreshGUI();
    }

    public void FirstCoinHasReachedDestination()
    {
        refreshGUI();
    }

    public void refreshGUI()
    {
        // Returning here leaves initialized false, so Update keeps calling OnDataReady each frame
        // until the data handler exists.
        if (App.DataHandler == null)
            return;
        updateExperienceBar();

        if (!initialized)
        {
            initialized = true;
        }
    }

    void updateExperienceBar()
    {
        // Both stored fractions start at 0, so the first tween runs from 0 to 0 and the real value
        // appears only once xpSliderFinished sets them.
        tweenExperience(xptwOldPercent, xptwNewPercent);
    }

    //tweens experience animation
    void tweenExperience(float oldpercent, float newpercent)
    {
        if (tweeningExperience)
            return;
        tweeningExperience = true;

        xptwOldPercent = oldpercent;
        xptwNewPercent = newpercent;

        Hashtable args = new Hashtable();
        args.Add("from", xptwOldPercent);
        args.Add("to", xptwNewPercent);
        args.Add("time", 1.5f);
        args.Add("easetype", iTween.EaseType.easeOutQuad);
        // iTween invokes these callbacks by method name on this gameObject, so renaming either
        // method stops the updates.
        args.Add("onupdate", "xpSliderUpdateValue");
        args.Add("oncomplete", "xpSliderFinished");

        iTween.ValueTo(gameObject, args);
    }

    //prevents animation cliping if new num is smaller than old
    void renderExperience()
    {
        if (tweeningExperience)
            return;
        xpSliderFinished();
    }

    void xpSliderUpdateValue(float percent)
    {
        if (percent < 0)
            percent = 0;
        // Whole units above 1 count levels. With xptwNewPercent 2.3 and percent 1.4, the label
        // shows level - (2 - 1) and the loop trims 1.4 to 0.4.
        int displayLvl = App.Player.level - ((int) xptwNewPercent - (int) percent);
        for (; percent >= 1.0f; percent--) {}
        // Flooring before dividing truncates to two decimals: 0.12345 becomes 1234, then 12.34,
        // shown as "12.34%".
        experienceIndicatorText.text = ((Mathf.Floor(percent*10000f))/100).ToString("0.00") + '%';
        experienceSlider.sliderValue = percent;
        playerLevelLabel.text = displayLvl.ToString();
    }

    void xpSliderFinished()
    {
        tweeningExperience = false;
        // Setting both ends to the same value makes the next refresh tween from and to this
        // fraction.
        xptwNewPercent = xptwOldPercent = (float) App.Player.experience/Economy.xpNeeded;
        xpSliderUpdateValue(xptwNewPercent);
    }

    void addLevelUpRewardsToPlayer()
    {
        App.Player.level++;
        // Economy gets the new level before its bonus fields are read.
        Economy.setLevel(App.Player.level);
        App.Player.AddCoins(Economy.levelCoinBonus, true);
        App.Player.AddCredits(Economy.levelCreditBonus, true);
        App.Player.AddKeys(Economy.levelKeyBonus, true);
    }

    public void showCoinsTooltip()
    {
        string message = Localization.Localize("STATS_TOOLTIP_COINS");
    }

    public void showCreditsTooltip()
    {
        string message = Localization.Localize("STATS_TOOLTIP_CREDITS");
    }

    public void showExperienceTooltip()
    {
        string message = Localization.Localize("STATS_TOOLTIP_EXPERIENCE");
    }

    public void showKeysTooltip()
    {
        string message = Localization.Localize("STATS_TOOLTIP_KEYS");
    }

    // Update is called once per frame
    void Update()
    {
        if (!initialized)
        {
            OnDataReady();
        }
    }

}
