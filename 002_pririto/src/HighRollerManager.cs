using UnityEngine;
using System.Collections;

/// <summary>
/// Switches the lobby between the normal and the high roller machines. The switch is saved, and
/// "OnHighRollerChange" tells the objects that show or hide with it; isTransitioning is set for
/// transitionTime so taps on machines are ignored while the lobby changes over.
/// </summary>
public class HighRollerManager : MonoBehaviour
{
	const string PREFS_KEY = "high_roller_enabled";

	static bool enabled;
	static bool loaded;
	public static bool isTransitioning;

	public static bool isEnabled
	{
		get
		{
			if (!loaded)
			{
				enabled = PlayerPrefs.GetInt(PREFS_KEY, 0) == 1;
				loaded = true;
			}
			return enabled;
		}
	}

	public float transitionTime = 1f;

	public void ToggleHighRollerMode()
	{
		if (isTransitioning)
			return;
		isTransitioning = true;
		enabled = !isEnabled;
		PlayerPrefs.SetInt(PREFS_KEY, enabled ? 1 : 0);
		PlayerPrefs.Save();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHighRollerChange");
		StartCoroutine(endTransition());
	}

	IEnumerator endTransition()
	{
		yield return new WaitForSeconds(transitionTime);
		isTransitioning = false;
	}
}
