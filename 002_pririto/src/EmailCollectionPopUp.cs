/*
 * Collects an email address in a popup. The input callback stores the text and hides the error
 * label, and the global OnClickUpdateMail event validates it. A valid address is saved on the
 * player and the popup closes. The subscribe-by-email action goal is then sent, and a data flush
 * is requested when the API is reachable.
 */
using System;
using System.Text.RegularExpressions;
using Com.EpixCode.Util.Events.EpixEvents;
using UnityEngine;


public class EmailCollectionPopUp : MonoBehaviour
{
	[SerializeField] UILabel errorMessageLabel;
	[SerializeField] UILabel emailInputLabel;

	string userEmail = string.Empty;

	public void Awake()
	{
		this.AddGlobalEventListener("OnClickUpdateMail", OnClickUpdateMail, 1);
	}

	public void OnEnable()
	{
		NGUITools.SetActive(errorMessageLabel.gameObject, false);
		emailInputLabel.text = Localization.Localize("add_email_address", "Email Address");
	}

	public void OnEmailLabelInput(string input)
	{
		userEmail = input;
		NGUITools.SetActive(errorMessageLabel.gameObject, false);
	}

	public void OnClickUpdateMail(IEventObject obj)
	{
		// Empty input and malformed input both show the same error label and leave the popup open.
		if(userEmail.Length == 0)
		{
			NGUITools.SetActive(errorMessageLabel.gameObject, true);
			return;
		}
		
		if(!isValidEmail(userEmail))
		{
			NGUITools.SetActive(errorMessageLabel.gameObject, true);
			return;
		}
		
		App.Player.Email = userEmail;
		App.Player.SaveState();
		
		NGUITools.SetActive(gameObject, false);

		// Update goal to notice the the email has been updated
		DailyGoalsManager.sendEvent(GoalType.Action, 0, 0, "goal_subscribe_by_email");
		
		if(App.ApiRequester.Reachable())
			ServerHandler.Instance.RequestDataFlush();
	}
	
	bool isValidEmail(string email)
	{
		// Anchored with \A and \Z and matched with IgnoreCase, so uppercase letters are accepted.
		const string pattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
		Regex emailRegex = new Regex (pattern, RegexOptions.IgnoreCase);
		return emailRegex.IsMatch(email);
	}

	private void OnDestroy()
	{
		this.RemoveGlobalEventListener("OnClickUpdateMail", OnClickUpdateMail);
	}
}
