using UnityEngine;

/// <summary>
/// The auto-spin button: a click starts auto-spin, or stops it when running; CancelAutoSpin stops
/// it from code (bet changes, power-up choice).
/// </summary>
public class ButtonAutoSpin : MonoBehaviour
{
	public static ButtonAutoSpin Instance { get; private set; }

	public UILabel label;
	public string startText = "AUTO";
	public string stopText = "STOP";

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	bool autoSpinning
	{
		get { return SlotsEngine.Instance.HasState(SlotsEngine.State.AUTOSPIN); }
	}

	void OnClick()
	{
		if (autoSpinning)
		{
			CancelAutoSpin();
		}
		else
		{
			SlotsLiteGame.StartAutoSpin();
			UpdateLabel();
		}
	}

	public void CancelAutoSpin()
	{
		if (autoSpinning)
		{
			SlotsLiteGame.StopAutoSpin();
		}
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label)
		{
			label.text = autoSpinning ? stopText : startText;
		}
	}
}
