using UnityEngine;

/// <summary>
/// Debug overlay on a machine button: shows the button's debug log (ButtonLevelLoader.DebugLog),
/// refreshed whenever the button logs.
/// </summary>
public class ButtonLevelLoaderDebugger : MonoBehaviour
{
	public ButtonLevelLoader target;
	public UILabel logLabel;

	void Start()
	{
		if (target == null)
			target = GetComponentInParent<ButtonLevelLoader>();
		if (target != null)
			target.AttachToButtonDebugger(this);
	}

	public void refreshLog()
	{
		if (logLabel != null && target != null)
			logLabel.text = target.GetDebugLog();
	}
}
