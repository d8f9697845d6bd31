using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports clicks on UIButtonLog buttons as a "UI Button Click" event (button and scene names).
/// Init registers the event with the amplitude tracker, which only sends registered events.
/// </summary>
public static class UIButtonLogManager
{
	public const string EVENT_NAME = "UI Button Click";

	private static AmplitudePlugin amplitude;

	public static void Init(AmplitudePlugin amplitudeTracker)
	{
		amplitude = amplitudeTracker;
		amplitude.AddEvent(EVENT_NAME, null);
	}

	public static void Register(UIButtonLog button)
	{
		UIEventListener.Get(button.gameObject).onClick += OnButtonClick;
	}

	private static void OnButtonClick(GameObject button)
	{
		if (amplitude == null || App.Tracker == null) return;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("Button", button.name);
		properties.Add("Scene", Application.loadedLevelName);
		App.Tracker.track(EVENT_NAME, properties, false);
	}
}
