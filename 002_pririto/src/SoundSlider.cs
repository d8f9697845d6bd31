/*
 * Binds a slider to a float stored under settingString. It loads the value on start, using 1 when
 * none is saved, and saves each change.
 */
using UnityEngine;

public class SoundSlider : MonoBehaviour
{
	private UISlider mSlider;

	public string settingString;

	public GameObject eventReceiver;

	public string functionName = string.Empty;

	private void Start()
	{
		mSlider = GetComponent<UISlider>();
		float num = 1f;
		if (PlayerPrefs.HasKey(settingString))
		{
			num = PlayerPrefs.GetFloat(settingString);
		}
		mSlider.sliderValue = num;
		// Sends the slider's change events back to OnSliderChange on this object.
		mSlider.eventReceiver = base.gameObject;
	}

	private void OnSliderChange(float val)
	{
		if (!(mSlider != null))
		{
			return;
		}
		mSlider.sliderValue = val;
		PlayerPrefs.SetFloat(settingString, val);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying)
		{
			eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
		// Only this setting also tells the sound manager to reapply its volume.
		if (settingString == "OtherSFX")
		{
			MonoSingleton<SoundManagerLocal>.Instance.SetSoundVolume();
		}
	}
}
