/*
 * Records analytics calls for an on-screen debug list. Once activate is set and App.Tracker
 * exists, Update builds one Recorder and adds it to App.Tracker. From then on, activate only
 * switches whether that recorder keeps lines. Recorder turns each tracked call into one text line,
 * and OnGUI draws those lines with a Close button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug view of the analytics stream: once activated it registers a recording tracker with
/// App.Tracker and shows the latest events on screen until closed.
/// </summary>
public class AuditTracker : MonoBehaviour
{
	private const int MaxLines = 30;

	public bool activate;

	private Recorder recorder;

	private class Recorder : Tracker
	{
		public readonly List<string> Lines = new List<string>();
		public bool Recording;

		private void Add(string line)
		{
			if (!Recording)
				return;
			Lines.Add(line);
			// Drops the oldest line, so the list holds at most the 30 newest; the 31st event
			// pushes out the first.
			if (Lines.Count > MaxLines)
				Lines.RemoveAt(0);
		}

		public override void trackEvent(string eventName, Dictionary<string, object> data)
		{
			string text = eventName;
			if (data != null)
				foreach (KeyValuePair<string, object> kv in data)
					text += " | " + kv.Key + "=" + kv.Value;
			Add(text);
		}

		public override void trackEvent(string eventName, string propertyName, string propertyValue)
		{
			Add(eventName + " | " + propertyName + "=" + propertyValue);
		}

		public override void trackCharge(string quantity, Dictionary<string, object> data)
		{
			Add("charge " + quantity);
		}

		public override void superProperty(string propertyName, string propertyValue)
		{
			Add("super " + propertyName + "=" + propertyValue);
		}

		public override void peopleProperty(string propertyName, string propertyValue)
		{
			Add("people " + propertyName + "=" + propertyValue);
		}
	}

	void Update()
	{
		// The recorder is built only once, so later toggles of activate just pause or resume it,
		// and the lines it already holds stay.
		if (activate && recorder == null && App.Tracker != null)
		{
			recorder = new Recorder();
			App.Tracker.addTracker(recorder);
		}
		if (recorder != null)
			recorder.Recording = activate;
	}

	void OnGUI()
	{
		if (!activate || recorder == null)
			return;
		GUILayout.Box("Tracked events (" + recorder.Lines.Count + ")\n" + string.Join("\n", recorder.Lines.ToArray()));
		// Clearing activate hides the box at once, and the next Update stops recording.
		if (GUILayout.Button("Close", GUILayout.Height(48)))
			activate = false;
	}
}
