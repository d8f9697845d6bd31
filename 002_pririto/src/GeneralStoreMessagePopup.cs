/*
 * Fills the store's message popup. The text is shown as given or looked up as a localization key,
 * and the prompt type picks which of the OK and Close buttons are visible.
 */
using UnityEngine;

public class GeneralStoreMessagePopup : MonoBehaviour
{
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private GameObject buttonOk;
	[SerializeField] private GameObject buttonClose;
	
	public void Setup(string message, PromptType prompt = PromptType.OK, bool messageIsLocalizationKey = false)
	{
		var messageToDisplay = string.Empty;
		if (messageIsLocalizationKey)
		{
			messageToDisplay = Localization.Localize(message, string.Empty);
		}
		else
		{
			messageToDisplay = message;
		}
		
		messageLabel.text = messageToDisplay;
		
		// OK and OK_CLOSE show OK, CLOSE and OK_CLOSE show Close, and any other prompt value hides
		// both buttons.
		bool okStatus = prompt == PromptType.OK || prompt == PromptType.OK_CLOSE;
		NGUITools.SetActive(buttonOk, okStatus);

		bool closeStatus = prompt == PromptType.CLOSE || prompt == PromptType.OK_CLOSE;
		NGUITools.SetActive(buttonClose, closeStatus);
	}
}
