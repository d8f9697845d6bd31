/*
 * Popup announcing a newly unlocked machine. SetGame stores the machine name and loads its logo
 * from Resources. It shows a localized, typewriter-style subtitle unless the language is English.
 * Spin controls are hidden while the window is enabled and shown again in OnFinished. The play
 * button loads the unlocked level at once through LevelManager.
 */
using UnityEngine;

public class NewMachineUnlockedWindow : MonoBehaviour 
{
	public string gameName = "BibleSlots";
	public GameObject playNowButton;
	public UILabel subtitleLabel;
	
	public UITexture gameTexture;
	
	private string unlockedGame;
		
	// Use this for initialization  
	void Awake () 
	{
		if (playNowButton != null)
		{
			// The click handler is attached only when a play button is assigned.
			UIEventListener.Get(playNowButton.gameObject).onClick += onPlayButtonClicked;
		}
	}
	
	void OnEnable()
	{
		GameControlUI.Instance.HideSpinControls();
	}
	
	public void SetGame(string gameName)
	{
		unlockedGame = gameName;
		
		loadTexture(unlockedGame);
		
		if(Localization.instance.currentLanguage != "en")
		{	
			ShowGameTitleSubtitle();		
		}
		else
		{
			// In English the subtitle's parent object is hidden as a whole, so nothing of the
			// subtitle area shows.
			NGUITools.SetActive(subtitleLabel.transform.parent.gameObject, false);
		}
	}
	
	void ShowGameTitleSubtitle()
	{
		NGUITools.SetActive(subtitleLabel.transform.parent.gameObject, true);
		subtitleLabel.text = Localization.Localize((unlockedGame).ToString(), string.Empty);
		subtitleLabel.gameObject.AddComponent("TypewriterEffect");
	}
	
	void loadTexture(string unlockedGame)
	{
		// The path is built from gameName and the unlocked name, as in
		// "atlas/<gameName>/GameLogos/<name>".
		string path = "atlas/" + gameName + "/GameLogos/" + unlockedGame;
		
		Texture tempTexture = Resources.Load(path) as Texture;
		
		gameTexture.mainTexture = tempTexture;
		gameTexture.MakePixelPerfect();
	}
	
	void OnFinished()
	{
		// The texture reference is cleared before UnloadUnusedAssets so the logo is no longer in
		// use and can be unloaded.
		gameTexture.mainTexture = null;
		Resources.UnloadUnusedAssets();
		
		NGUITools.SetActive(gameObject, false);
		GameControlUI.Instance.ShowSpinControls();
	}
	
	void onPlayButtonClicked(GameObject sender)
	{
		LevelManager levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
		if(levelManager == null)
		{
			
		}
		else
		{
			// The load delay is set to zero before SetCurrentLevel is called, so the chosen level
			// starts without waiting.
			levelManager.loadLevelDelay = 0;
			levelManager.SetCurrentLevel(unlockedGame, true);
		}
	}
	
	void onCancelButtonClicked(GameObject sender)
	{
		OnFinished();
	}
}
