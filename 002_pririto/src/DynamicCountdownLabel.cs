/*
 * Counts down, once a second in a label, the time until a bonus can be collected again.
 * GetTimeRemainingInSeconds derives the seconds from the player's last collection time and a
 * minimum interval picked by timeToLookUp. OnEnable, and the "OnDataReady" notification while the
 * object is active in the hierarchy, pass that value to SetTimeAndStartInvoking. That method
 * stores the seconds and starts a repeating UpdateTimer, which ticks the value down and formats
 * it, or shows textWhenZero and stops once it reaches zero.
 */
using UnityEngine;
using System;

public class DynamicCountdownLabel : MonoBehaviour {

    [SerializeField]
    private UILabel timerLabel;

    [SerializeField]
    private bool textIsLocalizationKey = false;
    /// <summary>
    /// Seconds left. This can start negative when the interval has already passed, and then the
    /// first tick shows the zero text.
    /// </summary>
    private double time;
    /// <summary>
    /// UpdateTimer sets this true on each counting tick and false when the countdown stops.
    /// SetTimeAndStartInvoking cancels the running repeat only while it is true.
    /// </summary>
    private bool isUpdating;

    [SerializeField]
    private bool convertToTimeSpan = true;

    [SerializeField]
    private BindToDateTime timeToLookUp = BindToDateTime.MORE_GAMES_BONUS_COLLECT;

    [SerializeField]
    private string timePrefix = "READY IN:\n";

    [SerializeField]
    private string textWhenZero = "00:00:00";

    private enum BindToDateTime
    { 
        BONUS_COLLECT,
        MORE_GAMES_BONUS_COLLECT
    };

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this,"OnDataReady");
    }

    private void OnDataReady()
    {
        if (gameObject.activeInHierarchy)
        {
            SetTimeAndStartInvoking(GetTimeRemainingInSeconds());
        }
    }

    private void OnEnable()
    {
		this.SetTimeAndStartInvoking(this.GetTimeRemainingInSeconds());
    }

    /// <summary>
    /// Remaining time is the interval minus the time elapsed since the last collection. For
    /// example, a more-games bonus collected 20 hours ago gives 86400 - 72000 = 14400 seconds.
    /// </summary>
    private double GetTimeRemainingInSeconds()
    {
        DateTime? lastCollectTime = null;
		double minInterval = 0;

        switch (this.timeToLookUp)
        {
		case BindToDateTime.BONUS_COLLECT:{
			lastCollectTime = App.Player.last_daily_credits;
			minInterval = Economy.periodicIntervalSeconds;
		}break;
		case BindToDateTime.MORE_GAMES_BONUS_COLLECT:{
			lastCollectTime = App.Player.Properties.last_more_games_bonus;
			minInterval = 86400;
		}break;
		// minInterval stays 0 here, so the result is -172800 and the zero text shows at once.
		default:{
			// Set to due
			lastCollectTime = DateTime.UtcNow.AddSeconds(-172800);
		}break;
        }

        // Setting remaining stuff
        var timeSinceLast = DateTime.UtcNow - lastCollectTime.Value;
        var remainingSeconds = minInterval - timeSinceLast.TotalSeconds;

        return remainingSeconds;
    }

    public void SetTimeAndStartInvoking(double st)
    {
        time = st;
        if (isUpdating)
            CancelInvoke("UpdateTimer");
        if (gameObject.activeSelf)
            InvokeRepeating("UpdateTimer", 0, 1); //then update it every second
    }

    void UpdateTimer()
    {
        if (time <= 0 && gameObject.activeSelf)
        {
            isUpdating = false;
            CancelInvoke("UpdateTimer");
            if (textIsLocalizationKey)
            {
                timerLabel.text = Localization.Localize(textWhenZero);
            }
            else
            {
                timerLabel.text = textWhenZero;
            }
        }
        else
        {
            isUpdating = true;
            // The value is decremented before it is drawn, so a start of 14400 first shows
            // 3:59:59.
            time -= 1;

            if (convertToTimeSpan)
            {
                TimeSpan answer = TimeSpan.FromSeconds(time);
                string prefixString = timePrefix;
                if (textIsLocalizationKey)
                {
                    prefixString = Localization.Localize(timePrefix);
                }
                // Hours are truncated TotalHours and do not wrap at 24, so 90000 seconds shows
                // 25:00:00.
                timerLabel.text = prefixString + Math.Truncate(answer.TotalHours).ToString("0")
                                  + ":" + answer.Minutes.ToString("00")
                                  + ":" + answer.Seconds.ToString("00");
            }
            else
            {
                timerLabel.text = time.ToString();
            }
        }
    }

    void OnDestroy()
    {
        CancelInvoke("UpdateTimer");
    }
}
