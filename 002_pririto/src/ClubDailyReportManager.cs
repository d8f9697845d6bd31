/*
 * Waits for the OnDataReady notification, syncs club data, then opens the daily club report popup
 * if ranked users exist.
 */
using UnityEngine;

/// <summary>
/// Handles reports on clubs every day
/// </summary>
public class ClubDailyReportManager : MonoBehaviour
{
    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    void OnDataReady()
    {
        ShowClubsDailyReport();
    }

    private void ShowClubsDailyReport()
    {
        ClubManager.sync(onSyncCallback);
    }


    private void onSyncCallback( bool success )
    {
        if( ClubManager.rankedClubUsers == null )
        {
            return;
        }
        
        // Since && binds before ||, a company device shows the report regardless of the user's
        // club status or rollover.
        if( UIClub.UserIsClubsNoob == false && ClubManager.hasRolledOver || AllowedDevices.CompanyDevice() == true )
        {
            ConnectionlessPopupManager.EnableWindow<UIClubsDailyReport>();
        }
    }
}
