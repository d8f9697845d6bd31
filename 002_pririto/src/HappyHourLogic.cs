/*
 * Keeps the current happy hours in static state and draws them into calendar widgets. DataReady is
 * driven by the manager's data notification. It stores the widgets and rebuilds the list from the
 * specials data. It also schedules local notifications for entries not in the previous list, sorts
 * by start and renders. Update re-renders every thirtieth call, so starts and expiries show
 * without new data.
 */
using System;
using System.Collections.Generic;
using pririto.storage;
using pririto.plugins;

public static class HappyHourLogic
{
	#region Variables

	/// <summary>
	/// Sorted by start after each DataReady, so lookups return the earliest-starting match.
	/// </summary>
	private static List<HappyHour> _happyHours = new List<HappyHour>();
	/// <summary>
	/// Snapshot of the list from before the latest DataReady, used to tell which entries are new.
	/// </summary>
	private static List<HappyHour> _previousHappyHours = new List<HappyHour>();
	private static UICalendarBlock[] _cals = null;

	private static UILabel _curr = null;
	private static UILabel _currTime = null;
	
	#endregion
	#region Constants
	public static string X2_XP					= "2x_XP";
	public static string X2_XP_ON_RANK			= "2x_Xp_on_Rank_Up";
	public static string X2_REWARD_ON_LEVEL 	= "2x_Reward_on_Level_Up";
	public static string X2_BONUS_COLLET		= "2x_Bonus_Collect";
	public static string FREE_COUPON			= "Free_Coupon";
	public static string X2_BONUS_SPIN			= "2x_on_Bonus_Spin_Win";
	public static string X3_BONUS_SPIN			= "3x_on_Bonus_Spin_Win";
	public static string X2_ALL_WINS			= "2x_All_Wins";
	public static string X2_FREE_SPINS			= "2x_on_Free_Spins_Win";
	public static string X2_BONUS_GAME_ODDS     = "2x_Bonus_Game_Odds";
	public static string X2_SCRAPBOOK   		= "2x_Scrapbook_Payback";
    public static string X3_EGGS_PURCHASE       = "3_Eggs_with_Purchase";
    public static string X2_KEY_RATE            = "2x_Key_Rate";

    #endregion
    #region Members

	static int _frame = 0;

	private static void PostNotification(HappyHour hh) {
		// Only future happy hours get a notification. The fire time is the local gap until start
		// added to the current UTC time.
		if (hh.start <= DateTime.Now) return;

		string sTitle = string.Format(Localization.Localize("HH_SPECIAL"),Localization.Localize(hh.id));
		string sDesc = string.Format(Localization.Localize("HH_UNTIL"),hh.End.ToString("HH:mm"));

		double nSeconds = (hh.start - DateTime.Now).TotalSeconds;

		LocalNotificationsPlugin.PostNotification(NotificationType.HAPPY_HOUR, DateTime.UtcNow.AddSeconds(nSeconds), sDesc, sTitle);
	}

	public static void DataReady(UICalendarBlock[] cals, UILabel curr, UILabel currTime) {
		_cals = cals;
		_curr = curr;
		_currTime = currTime;

		// The old list must be copied before it is cleared, or every entry would look new.
		populatePrevious();
		_happyHours.Clear();

		// Clears scheduled happy-hour notifications; the loop below schedules again only for
		// entries that IsNewHappyHour reports as new.
		LocalNotificationsPlugin.KillNotification(NotificationType.HAPPY_HOUR);

		JsonDictionary j = BingoApp.Data.getSpecials().getData();
		if (j.getDictionary("specials") == null) return;
		foreach (string k in j.getDictionary("specials").Keys) {
			JsonDictionary jj = j.getJsonDictionary("specials").getJsonDictionary(k);
			int iStart = jj.getInt("start_time",0);
			int iEnd = jj.getInt("end_time",0);
			string sType = jj.getString("tag",string.Empty);
			HappyHour hh = new HappyHour(sType, iStart, iEnd);
			_happyHours.Add(hh);
			if(IsNewHappyHour(hh)) {
				PostNotification(hh);
			}
		}

		_happyHours.Sort((HappyHour h1, HappyHour h2) => { return h1.start.CompareTo(h2.start); });
		Render();
	}

	//Add new happy hour to previous happyhour list
	private static void populatePrevious() {
		_previousHappyHours.Clear();
		foreach(HappyHour hh in _happyHours) {
			_previousHappyHours.Add(hh);
		}
	}

	//If previous Happy Hour List does not have the new happy hour, notify
	private static bool IsNewHappyHour(HappyHour newHH) {
		// With no previous list, as on the first call, every entry counts as new.
		if(_previousHappyHours.Count == 0) return true;

		foreach(HappyHour hh in _previousHappyHours) {
			// Entries match when both id and start are equal; a changed end time alone does not
			// make an entry new.
			if(newHH.start == hh.start && newHH.id == hh.id) {
				return false;
			}
		}

		return true;
	}

	public static bool CheckActive(string id) {
		foreach (HappyHour hh in _happyHours) {
			if (hh.id == id && hh.active) {
				return true;
			}
		}
		return false;
	}

	public static HappyHour GetHappyHour(string id) {
		foreach (HappyHour hh in _happyHours) {
			if (hh.id == id) {
				return hh;
			}
		}
		return null;
	}
	
	public static HappyHour GetActive() {
		foreach (HappyHour hh in _happyHours) {
			if (hh.active) {
				return hh;
			}
		}
		return null;
	}
	
	public static void Update() {
		// Counts 1 to 29, then wraps to 0, so Render runs on every thirtieth call.
		_frame = (++_frame) % 30;
		if (_frame%30 != 0) return;
		Render();
	}
	
	private static void Render() {
		if (_cals == null || _cals.Length <= 0) return;
		bool first = true;

		// Default text when the first block has no active happy hour.
		_curr.text = "Check back later!";

		DateTime date = DateTime.Today;
		// Blocks are labelled with consecutive weekdays starting today, and each block receives
		// every unexpired happy hour.
		foreach (UICalendarBlock cal in _cals) {
			cal.ClearCalendarBlock();
			cal.SetCalendarDay(date.DayOfWeek.ToString());
			
			bool activeDayEvent = false;
			int nCalEvents = 0;
			foreach (HappyHour hh in _happyHours) {
				if (!hh.expired) {
					// The expired argument is always false here because of the check above.
					cal.CreateCalendarEvent(nCalEvents,hh.desc,hh.timestamp,hh.day,hh.expired);
					nCalEvents++;
					// Each active entry overwrites the current labels, so with two active at once
					// the later-starting one is shown.
					if (first && hh.active) {
						activeDayEvent = true;
						_curr.text = hh.desc;
						_currTime.text = hh.timestamp;
						NGUITools.SetActive(_currTime.gameObject, true);
					}		
				}
			}

			// Hides the time label when the first block has no active event.
			if (first && !activeDayEvent && null != _currTime) {
				NGUITools.SetActive(_currTime.gameObject, false);
			}

			cal.Reposition();

			date = date.AddDays(1);
			first = false;
		}
	}

	#endregion
}
