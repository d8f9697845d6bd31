/*
 * Asks a VIP player for feedback. Each activation starts on the feedback prompt, and either answer
 * marks the player as already prompted. No closes the popup, and yes swaps in the thank-you
 * prompt.
 */
using UnityEngine;

public class VipFeedbackPopup : MonoBehaviour {
	#region Public Members	
	[SerializeField]
	private GameObject feedbackPrompt;

	[SerializeField]
	private GameObject thankYouPrompt;
	#endregion

	#region Monobehaviour Methods
	/// <summary>
	/// Prepare UI for display.
	/// </summary>
	void OnEnable()
	{
		NGUITools.SetActive(feedbackPrompt, true);
		NGUITools.SetActive(thankYouPrompt, false);
	}
	#endregion

	#region Button Methods
	private void noFeedback(){
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(gameObject, false);
	}

	private void yesFeedback(){
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(thankYouPrompt, true);
		NGUITools.SetActive(feedbackPrompt, false);
	}
	#endregion
}
