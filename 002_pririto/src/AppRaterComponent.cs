/*
 * Re-initializes the update prompt with UpdatePromptConfig after the first and every later server
 * update. Subclasses supply the config, which defaults to an empty JsonDictionary, and the rating
 * values.
 */
using pririto.storage;
using UnityEngine;
using Newtonsoft.Json;

public class AppRaterComponent:AppComponent {

	public AppRaterComponent (string gameName, string gameObjectName):
						base(gameName, gameObjectName) { 
		componentName = "AppRaterComponent";
	}
	
	public override void onStartApp() {
	}
	
	public override void onInitialServerUpdate () {
        ShowUpdatePrompt();
	}
	
	public override void onServerUpdate () {
        ShowUpdatePrompt();
	}

    // Command the updatePrompt to show up
    private void ShowUpdatePrompt () {
        UpdatePrompt.Init(UpdatePromptConfig);
    }
    
    /* Methods to be implemented by sub-classes */    
	public virtual JsonDictionary UpdatePromptConfig { get { return new JsonDictionary(); } }
	/// <summary>
	/// These are defaults for subclasses to override; nothing in this class reads them.
	/// </summary>
	public virtual int CreditsForRating { get { return 500; } }
    public virtual int DaysUntilPrompt { get { return 1; } }
    public virtual int LaunchesUntilPrompt { get { return 2; } }
};
