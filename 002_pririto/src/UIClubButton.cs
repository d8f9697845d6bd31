/*
 * Keeps a club button's summary current by showing a no-clubs, rewards or no-rewards state along
 * with the user's MVP rank and club rank. Awake subscribes to OnDataReady and calls callback once
 * with failure values. After the notification arrives, Update syncs with ClubManager every five
 * minutes, passing this button along.
 */
using UnityEngine;
using System;

public class UIClubButton : MonoBehaviour
{
    [SerializeField]
    private GameObject RewardsAvailableStuff;
    [SerializeField]
    private UILabel mvpLabel;
    [SerializeField]
    private UILabel clubLabel;
    [SerializeField]
    private GameObject NoRewardsAvailableStuff;
    [SerializeField]
    private bool keepClubInfoShown = false;
    [SerializeField]
    private GameObject NoClubsAvailableStuff;

    private bool _dataReady;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first sync runs on the first frame after data is ready.
    /// </summary>
    private DateTime _lastSync;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        callback(false, false); //call once on awake so your label gets called at least once...
    }

    private void Update()
    {
        if (_dataReady)
        {
            if ((DateTime.UtcNow - _lastSync).TotalMinutes >= 5)
            {
                _lastSync = DateTime.UtcNow;
                ClubManager.sync(null, this, false);
            }
        }
    }

    private void OnDataReady()
    {
        this._dataReady = true;
    }

    /// <summary>
    /// On failure, shows the no-clubs state when that object is assigned; without it, falls back to
    /// the success layout with no rewards.
    /// </summary>
    public void callback(bool success, bool rewards)
    {
        if (success)
        {
            ShowSuccessfulResults(rewards);
        }
        else if (null != NoClubsAvailableStuff)
        {
            NGUITools.SetActive(NoClubsAvailableStuff, true);
            NGUITools.SetActive(RewardsAvailableStuff, false);
            NGUITools.SetActive(NoRewardsAvailableStuff, false);
        }
        else
        {
            ShowSuccessfulResults(false);
        }
    }

    private void ShowSuccessfulResults(bool rewards)
    {
        if (null != NoClubsAvailableStuff)
        {
            NGUITools.SetActive(NoClubsAvailableStuff, false);
        }
        
        NGUITools.SetActive(RewardsAvailableStuff, rewards); 
        // When keepClubInfoShown is set, the no-rewards object is left in its current state.
        if (!keepClubInfoShown)
        {
            NGUITools.SetActive(NoRewardsAvailableStuff, !rewards);
        }

        // A rank of 0 shows as an empty value after the label.
        mvpLabel.text = Localization.Localize("mvp") + ": " + (ClubManager.clubUserRank == 0 ? string.Empty : ClubManager.clubUserRank.ToString());

        clubLabel.text = Localization.Localize("clubs_report_rank") + ": " + (ClubManager.clubRank == 0 ? string.Empty :ClubManager.clubRank.ToString());
    }
}
