/*
 * Shows a header timer for the timed sale that TimedSalesHandler reports as first active. The
 * button group is hidden whenever no timed sale is active or the timed-offer assets are not
 * downloaded.
 */
using UnityEngine;
using System;

public class LimitedTimePerksManager : FrameSkipper
{
	public UILabel timerLabel;
	public GameObject buttonGroup;

	private TimedSale firstActiveLTO;

	private static LimitedTimePerksManager _instance;
	public static LimitedTimePerksManager Instance
	{
		get {
		    // Looks up the scene object on first use and caches it; if none exists, it logs a
		    // warning and returns null, retrying on the next access.
		    if( _instance == null )
		    {
		        _instance = FindObjectOfType(typeof(LimitedTimePerksManager)) as LimitedTimePerksManager;
		        if( _instance == null )
		        {
		            Debug.LogWarning( "LimitedTimePerksManager is not present in " + Application.loadedLevelName );
		        }
		    }
		    return _instance;
		}
	}

	protected override void UpdateLogic()
	{
		TimedSale[] activeLTOs = TimedSalesHandler.Instance.GetActiveTimedSalesOrderByRemainTime();
		if(!TimedSalesHandler.Instance.IsAnyTimedSaleActive() || !SalesController.Instance.checkLTOAssetsDownloaded())
		{
			NGUITools.SetActive(buttonGroup,false);
			// Cleared so a stale sale is not kept while the group is hidden.
			firstActiveLTO = null;
			return;
		}
		else
		{
			NGUITools.SetActive(buttonGroup,true);
		}
		firstActiveLTO = TimedSalesHandler.Instance.GetFirstActiveLTO();
		if(firstActiveLTO == null)
			return;
		TimeSpan remainingTime = firstActiveLTO.GetRemainingActiveTime();
		// Hours are truncated totals, so 1 day 2 h 5 min reads 26:05:00.
		timerLabel.text = Math.Truncate(remainingTime.TotalHours).ToString("#00") + ":" + remainingTime.Minutes.ToString("00") + ":" + remainingTime.Seconds.ToString("00");
	}
}
