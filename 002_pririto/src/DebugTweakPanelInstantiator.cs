using UnityEngine;

/// <summary>
/// Creates the debug tweak panel from its prefab on company devices, unless the tester asked not
/// to see it (DontShow, kept in PlayerPrefs).
/// </summary>
public class DebugTweakPanelInstantiator : MonoBehaviour
{
	const string DONT_SHOW_KEY = "debug_tweak_panel_dont_show";

	public GameObject debugTweakPanelPrefab;
	GameObject panel;

	void Start()
	{
		if (PlayerPrefs.GetInt(DONT_SHOW_KEY, 0) == 1 || debugTweakPanelPrefab == null)
			return;
		if (!AllowedDevices.CompanyDevice() && !Application.isEditor)
			return;
		panel = Instantiate(debugTweakPanelPrefab) as GameObject;
	}

	public void DontShow(bool dontShow)
	{
		PlayerPrefs.SetInt(DONT_SHOW_KEY, dontShow ? 1 : 0);
		PlayerPrefs.Save();
		if (dontShow && panel != null)
		{
			Destroy(panel);
			panel = null;
		}
	}
}
