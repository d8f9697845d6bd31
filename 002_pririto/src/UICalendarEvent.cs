/*
 * One row of the calendar. The setters fill its labels, SetDay swaps the background and divider
 * sprites for today's and tomorrow's entries, and SetExpired switches the flicker tweens on or
 * off.
 */
using UnityEngine;

public class UICalendarEvent : MonoBehaviour
{
	public UILabel details;
	public UILabel time;
	public UILabel day;

	[SerializeField]
	private SpriteChange BGSpriteChange;
	[SerializeField]
	private SpriteChange DividerSpriteChange;
	[SerializeField]
	private string [] TodaySpriteNames;
	[SerializeField]
	private string[] TomorrowSpriteNames;
	
	[SerializeField]
	private TweenAlpha[] AlphaFlickers;
	
	public void SetDay(string strDay) {
		if (null != day) day.text = strDay;

		if(strDay == "TODAY") {
			// Each name array must hold exactly two names, background then divider; any other
			// length leaves the sprites unchanged.
			if(TodaySpriteNames.Length == 2) {
				BGSpriteChange.SetSprite(TodaySpriteNames[0]);
				DividerSpriteChange.SetSprite(TodaySpriteNames[1]);
			}
		} else if (strDay == "TOMORROW") {
			if(TomorrowSpriteNames.Length == 2) {
				BGSpriteChange.SetSprite(TomorrowSpriteNames[0]);
				DividerSpriteChange.SetSprite(TomorrowSpriteNames[1]);
			}
		}
	}
	
	public void SetTime(string strTime) { time.text = strTime; }
	
	public void SetDetails(string strDetails) { details.text = strDetails; }

	public void SetExpired(bool expired) { 
		// With no flicker tweens assigned there is nothing to toggle; otherwise each tween runs
		// only while the row is expired.
		if (AlphaFlickers.Length < 1) return;
		foreach (TweenAlpha alpha in AlphaFlickers) {
			if (alpha.enabled != expired) {
				alpha.enabled = expired;
			}
		}
	}
}
