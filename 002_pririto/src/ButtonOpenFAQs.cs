/*
 * Opens the Helpshift FAQ screen when the attached NGUI button sends its OnClick message.
 */
using UnityEngine;

public class ButtonOpenFAQs : MonoBehaviour {

	#region Handlers

	void OnClick()
	{
		HelpshiftPlugin.Instance.ShowFAQs();
	}
	#endregion
}
