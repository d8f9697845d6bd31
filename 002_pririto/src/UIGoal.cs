/*
 * Displays one daily goal, chosen by goalIndex from DailyGoalsManager, each time it is enabled or
 * UpdateItem is called. Plain goals and completed goals show only the description label. Other
 * goals hide that label and show a styled button, whose colors and logo come from buttonUI and
 * setButtonColors. The checkbox appears when the goal is complete. Clicking the button sends the
 * goal's identifier to DailyGoalsManager.DispatchAction and closes the daily goals window a tenth
 * of a second later.
 */
using UnityEngine;


public class UIGoal : MonoBehaviour
{

	#region serialized members

	public GameObject checkbox;
	public UILabel description;
	public TweenScale checkBoxTween;
	public int goalIndex;
	[SerializeField]
	DailyGoalsWindow	dailyGoalWindow;

	#endregion
		
	#region Buttons Goal Display & Styling
		
	/// <summary>
	/// Set in UpdateItem and read by goalButtonClick, so a click dispatches the goal shown at the
	/// last refresh.
	/// </summary>
	private string identifier;
	
	public GameObject goalButton;
	public UILabel 	  buttonDescription;
	public UISprite   background;
	public UITexture  logo;
	
	UIButton uiGoalButton;
	
	void Awake()
	{
		// Cached once here, because setButtonColors writes its hover and pressed colors.
		uiGoalButton = goalButton.GetComponent<UIButton>();
	}

	void OnEnable()
	{
		UpdateItem();
	}

	// Updates UI ( completion etc )
	public void UpdateItem()
	{
		GoalInfo currGoal = DailyGoalsManager.Instance.getCurrentGoalInfo(goalIndex);
		identifier = currGoal.identifier;

		// If it has no button and is just a simple action item or
		// if it has a button but has been completed
		if (currGoal.uiType == GoalUIType.Plain || currGoal.completed)
		{
			// Each button widget is null-checked here, so a prefab for plain goals can leave the
			// button parts unassigned.
			if (goalButton != null)
				NGUITools.SetActive(goalButton, false);
			if (logo != null)
				NGUITools.SetActive(logo.gameObject, false);
			if (buttonDescription != null)
				NGUITools.SetActive(buttonDescription.gameObject, false);
				
			description.text = currGoal.description;
			NGUITools.SetActive(description.gameObject, true);
		}
		else
		{
			// The button path requires buttonDescription to be assigned, since it is written here
			// without a null check.
			buttonDescription.text = currGoal.description;
			if (currGoal.uiType == GoalUIType.FacebookButton)
				buttonUI(SocialNetwork.FACEBOOK);
			else 
			if (currGoal.uiType == GoalUIType.TwitterButton)
				buttonUI(SocialNetwork.TWITTER);
			else
				buttonUI(SocialNetwork.DEFAULT);

			buttonUI(SocialNetwork.FACEBOOK);
		}
			
		ShowCheckBox(currGoal.completed);
	}
	
	// Animation goes here
	private void showAnimation()
	{
		checkBoxTween.Reset();
		checkBoxTween.Play();
	}

	// Selects wether checkbox should be shown or not
	private void ShowCheckBox(bool isActive)
	{
		NGUITools.SetActive(checkbox, isActive);
	}

	private void goalButtonClick()
	{
		DailyGoalsManager.Instance.DispatchAction(identifier);
		// Invoke looks the method up by its name string, so renaming CloseThisWindow stops the
		// delayed close.
		Invoke("CloseThisWindow", 0.1f);
	}

	private void CloseThisWindow()
	{
		NGUITools.SetActive(dailyGoalWindow.gameObject, false);
	}
	
	private enum SocialNetwork
	{
		DEFAULT,
		FACEBOOK,
		TWITTER,
	}
	
	private void buttonUI(SocialNetwork socialNetwork = SocialNetwork.DEFAULT)
	{
		// These starting colors are replaced by whichever network branch matches. The enum has
		// exactly three values, so one branch always does.
		Color32 buttonColor = new Color32(222, 222, 222, 255);
		Color32 textColor = new Color32(222, 222, 222, 255);
		Color32 hightlightColor = new Color32(222, 222, 222, 255);
		
		bool hasLogo = false;
		
		if (socialNetwork == SocialNetwork.DEFAULT)
		{
			buttonColor = new Color32(222, 222, 222, 255);
			hightlightColor = new Color32(240, 240, 240, 255);
			textColor = new Color32(51, 51, 51, 255);
			hasLogo = false;
		}
		
		if (socialNetwork == SocialNetwork.TWITTER)
		{
			// Twitter and Facebook use the same button color. Of the three styles, only Twitter
			// turns the logo on.
			buttonColor = new Color(0.314f, 0.478f, 0.847f, 1f);
			hightlightColor = new Color32(240, 240, 240, 255);
			textColor = new Color32(51, 51, 51, 255);
			hasLogo = true;
		}
		
		if (socialNetwork == SocialNetwork.FACEBOOK)
		{
			buttonColor = new Color(0.314f, 0.478f, 0.847f, 1f);
			hightlightColor = new Color32(58, 125, 225, 255);
			textColor = new Color32(255, 255, 255, 255);
			hasLogo = false;
		}
		
		setButtonColors(buttonColor,
						hightlightColor,
						textColor,
						hasLogo);
	}

	private void setButtonColors(Color32 buttonColor,
						Color32 hightlightColor,
						Color32 textColor,
						bool showLogo = false)
	{
		// Besides coloring, this switches which widgets are visible: the plain description is
		// hidden, the button and its label are shown, and the logo follows showLogo.
		if (background != null)
			background.color = buttonColor;
			
		if (goalButton != null)
		{
			uiGoalButton.hover = hightlightColor;
			uiGoalButton.pressed = hightlightColor;
		}
			
		if (buttonDescription != null)
			buttonDescription.color = textColor;
		
		if (logo != null)
			NGUITools.SetActive(logo.gameObject, showLogo);
		if (description != null)
			NGUITools.SetActive(description.gameObject, false);
		if (goalButton != null)
			NGUITools.SetActive(goalButton, true);
		if (buttonDescription != null)
			NGUITools.SetActive(buttonDescription.gameObject, true);
	}
	
	#endregion
}
