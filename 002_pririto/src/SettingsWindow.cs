/*
 * Loads the stored settings into cached fields and the controls each time the window is enabled,
 * then polls the controls every frame and acts only when one differs from its cached value. The
 * sound toggle also posts its new value under "state".
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Settings popup: sound on/off (sent to SoundManagerLocal as "OnSoundOnOffToggled"), the
/// effects volume (SoundManagerLocal.KEY_OtherSFX) and ball call-outs (KEY_BallsCalled).
/// Changes are applied and saved as the controls change.
/// </summary>
public class SettingsWindow : MonoBehaviour
{
	const string SOUND_ON_KEY = "settings_sound_on";

	public UICheckbox soundCheckbox;
	public UICheckbox ballCallsCheckbox;
	public UISlider volumeSlider;

	/// <summary>
	/// Last saved values; Update compares the controls against these, so PlayerPrefs is written
	/// only when a control changes, not every frame.
	/// </summary>
	bool soundOn;
	bool ballCalls;
	float volume;

	void OnEnable()
	{
		// A missing key reads as on (1), and a missing volume as 1, the full slider.
		soundOn = PlayerPrefs.GetInt(SOUND_ON_KEY, 1) == 1;
		ballCalls = PlayerPrefs.GetInt(SoundManagerLocal.KEY_BallsCalled, 1) == 1;
		volume = PlayerPrefs.GetFloat(SoundManagerLocal.KEY_OtherSFX, 1f);
		if (soundCheckbox != null)
			soundCheckbox.isChecked = soundOn;
		if (ballCallsCheckbox != null)
			ballCallsCheckbox.isChecked = ballCalls;
		if (volumeSlider != null)
			volumeSlider.sliderValue = volume;
	}

	void Update()
	{
		if (soundCheckbox != null && soundCheckbox.isChecked != soundOn)
		{
			soundOn = soundCheckbox.isChecked;
			PlayerPrefs.SetInt(SOUND_ON_KEY, soundOn ? 1 : 0);
			Hashtable data = new Hashtable();
			data.Add("state", soundOn);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnSoundOnOffToggled", data);
		}
		if (ballCallsCheckbox != null && ballCallsCheckbox.isChecked != ballCalls)
		{
			ballCalls = ballCallsCheckbox.isChecked;
			PlayerPrefs.SetInt(SoundManagerLocal.KEY_BallsCalled, ballCalls ? 1 : 0);
		}
		// Approximately keeps tiny float differences from counting as a change.
		if (volumeSlider != null && !Mathf.Approximately(volumeSlider.sliderValue, volume))
		{
			volume = volumeSlider.sliderValue;
			PlayerPrefs.SetFloat(SoundManagerLocal.KEY_OtherSFX, volume);
			MonoSingleton<SoundManagerLocal>.Instance.SetSoundVolume();
		}
	}
}
