/*
 * Scene component that hands its calendar and label widgets to HappyHourLogic on each data update.
 * It mirrors the result into a one-line mini display and ticks the logic every frame.
 */
using UnityEngine;

public class HappyHourManager : MonoBehaviour {

	public UICalendarBlock[] calendars;
	public UILabel currentEvent;
	public UILabel currentEventTime;
	public UILabel miniDisplay;
	
	void Start () {
	}

	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataUpdate");
	}
	
	void OnDataUpdate() { 
		HappyHourLogic.DataReady(calendars, currentEvent, currentEventTime);
		if (null != miniDisplay) {
			if(currentEventTime.text == "happy_time")
				currentEventTime.text = string.Empty;

			miniDisplay.text = currentEvent.text + " " + currentEventTime.text;
		}
	}
	
	void Update() {
		HappyHourLogic.Update();
	}
}
