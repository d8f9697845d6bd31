using UnityEngine;

/// <summary>
/// Shows or hides one group of controls (the spin controls or the top status bar): its tween plays
/// forward to hide and back to show; without a tween the object is switched off and on.
/// </summary>
public class HideSpinControlsTween : MonoBehaviour
{
	public enum ControlsType
	{
		SpinControls,
		TopStatusBar
	}

	public ControlsType controlsType = ControlsType.SpinControls;
	public UITweener tween;

	public void Show(bool show, ControlsType type)
	{
		if (type != controlsType)
		{
			return;
		}
		if (tween)
		{
			tween.Play(!show);
		}
		else
		{
			NGUITools.SetActive(gameObject, show);
		}
	}
}
