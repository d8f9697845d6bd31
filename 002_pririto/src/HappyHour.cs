/*
 * Holds one timed special, given as Unix start and end seconds. From these it derives display
 * text: a description from the id, a 12-hour time range, a day label and a countdown to its start
 * or end.
 */
using System;

public class HappyHour
{
	private string _id;
	private DateTime _start;
	private DateTime _end;

	public HappyHour(string happyHourId, int startTimestamp, int endTimestamp) {
		_id = happyHourId;
		// Times are kept as local DateTimes, so the getters can compare them with DateTime.Now.
		_start = FromUnixTime(startTimestamp).ToLocalTime();
		_end = FromUnixTime(endTimestamp).ToLocalTime();
	}
	
	public string id { get { return _id; } }
	public DateTime start { get { return _start; } }
	public DateTime End { get { return _end; } }
	/// <summary>
	/// Active from start up to, but not including, end; at exactly end it counts as expired.
	/// </summary>
	public bool active { get { return DateTime.Now >= _start && !expired; } }
	public bool expired { get { return DateTime.Now >= _end; } }
	public string desc {
		get {
			// Example: "2x_XP" becomes "2x XP!".
			string description = id.Replace("_", " ") + "!";
			return description;
		}
	}

	public string timestamp {
		get {
			string startMeridiem = _start.Hour < 12 ? "am" : "pm";
			string endMeridiem = _end.Hour < 12 ? "am" : "pm";
			// Example: 14:05 to 15:30 gives "2:05pm - 3:30pm".
			return _start.ToString("h:mm") + startMeridiem + " - " + _end.ToString("h:mm") + endMeridiem;
		}
	}

	public string day {
		get {
			string day = string.Empty;
			if (_start.Date == DateTime.Today) {
				day = "TODAY";
				return day;
			} else if (_start.Date == DateTime.Today.AddDays(1)) {
				day = "TOMORROW";
				return day;
			} else {
				// Beyond tomorrow the English weekday name is returned, such as "Friday".
				// UICalendarEvent styles only TODAY and TOMORROW.
				day = _start.Date.DayOfWeek.ToString();
				return day;
			}
		}
	}

	public TimeSpan countdown {
		get {
			TimeSpan span;
			if (expired) {
				span = TimeSpan.Zero;
			} else if (active) {
				span = _end - DateTime.Now;
			} else {
				span = _start - DateTime.Now;
			}
			// Rebuilding from whole hours, minutes and seconds drops the milliseconds. Hours above
			// 24 fold back into days, so 26.5 hours gives 1.02:30:00.
			return new TimeSpan((int)Math.Truncate(span.TotalHours), span.Minutes, span.Seconds);
		}
	}
	
	private DateTime FromUnixTime(int unixTime) {
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
	}
}
