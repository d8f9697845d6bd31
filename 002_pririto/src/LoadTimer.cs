using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures load times by name and logs them. A timer started with stopOnLevelLoad also stops
/// when the next level has loaded, which is how scene transitions are timed.
/// </summary>
public class LoadTimer : MonoBehaviour
{
	private readonly Dictionary<string, float> startTimes = new Dictionary<string, float>();
	private readonly List<string> stopOnLoad = new List<string>();

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void StartTimer(string timerName, bool stopOnLevelLoad = false)
	{
		startTimes[timerName] = Time.realtimeSinceStartup;
		stopOnLoad.Remove(timerName);
		if (stopOnLevelLoad) stopOnLoad.Add(timerName);
	}

	public void StopTimer(string timerName)
	{
		float start;
		if (!startTimes.TryGetValue(timerName, out start)) return;
		startTimes.Remove(timerName);
		stopOnLoad.Remove(timerName);
		Debug.Log("LoadTimer: " + timerName + " took " + (Time.realtimeSinceStartup - start).ToString("0.000") + " s");
	}

	private void OnLevelWasLoaded()
	{
		foreach (string timerName in stopOnLoad.ToArray())
		{
			StopTimer(timerName);
		}
	}
}
