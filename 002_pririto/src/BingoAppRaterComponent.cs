/*
 * Keeps the prompt flow of AppRaterComponent but reads the update-prompt configuration from the
 * knobs in BingoApp.Data, fetched again on every access.
 */
using pririto.storage;
using UnityEngine;
using Newtonsoft.Json;

public class BingoAppRaterComponent:AppRaterComponent {

	public BingoAppRaterComponent (string gameName, string gameObjectName):
						base(gameName, gameObjectName) { 
        componentName = "BingoAppRaterComponent";
    }

    /* Overriding per project */
    public override JsonDictionary UpdatePromptConfig { get { return BingoApp.Data.getKnobs().getUpdatePromptConfiguration(); } }    
};
