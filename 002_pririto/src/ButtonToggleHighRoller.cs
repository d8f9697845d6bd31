using UnityEngine;

/// <summary>
/// Attach this script to a button for toggling high-roller mode on it.
/// </summary>
public class ButtonToggleHighRoller : MonoBehaviour 
{
	/// <summary>
	/// HighRollerManager reference, found in the scene on Awake
	/// </summary>
	private HighRollerManager highRollerManager;
	
	/// <summary>
	/// Looked up once in Awake, so the HighRollerManager must already be in the scene when this
	/// button wakes.
	/// </summary>
	void Awake()
	{
		highRollerManager = FindObjectOfType(typeof(HighRollerManager)) as HighRollerManager;
	}
	
	void OnClick()
	{
		highRollerManager.ToggleHighRollerMode();
	}
}
