/*
 * Opens the Helpshift support screen when the attached NGUI button sends its OnClick message.
 */
using UnityEngine;

public class ButtonOpenHelpShift : MonoBehaviour {

	#region Handlers
	void OnClick()
	{
		HelpshiftPlugin.Instance.ShowSupport();
	}
	#endregion
}
