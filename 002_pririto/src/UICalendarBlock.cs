/*
 * One day column of the happy-hour calendar. It instantiates event rows from a prefab into a grid
 * and keeps them in a list, so ClearCalendarBlock can destroy them. The grid is laid out on enable
 * and on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICalendarBlock : MonoBehaviour
{
	public UILabel day;
	public UIGrid grid;
	public GameObject prefab;
	public UILabel current;
	public UIDraggablePanel dragPanel;
	public int amount = 4;
	
	private List<UICalendarEvent> calendarEvents = new List<UICalendarEvent>();

	private void OnEnable() {
		Reposition();
	}

	public List<UICalendarEvent> CalendarEvents {
		get { return calendarEvents; }
		set { calendarEvents = value; }
	}
	
	public void CreateCalendarEvent(int order, string details, string time, string day, bool expired) {
		GameObject newCalendarEvent = NGUITools.AddChild(grid.transform.gameObject, prefab, false);
		newCalendarEvent.name = order + "_CalendarEvent";
		UICalendarEvent c = newCalendarEvent.GetComponent<UICalendarEvent>();
		c.SetDetails(details);
		c.SetTime(time);
		c.SetDay(day);
		c.SetExpired(expired);
		CalendarEvents.Add(c);
	}
	
	/// <summary>
	/// HappyHourLogic.Render calls this after adding rows so the grid lays them out.
	/// </summary>
	public void Reposition() { grid.Reposition(false); }
	
	public void ClearCalendarBlock() {
		if (CalendarEvents.Count > 0) {
			for (int i = 0; i < CalendarEvents.Count; i++) {
				GameObject go = CalendarEvents[i].gameObject;
				NGUITools.Destroy(go);
			}
		}
		CalendarEvents.Clear();
	}
	
	public void SetCalendarDay(string strText) {
		if (null != day) day.text = strText;
	}
}
