/*
 * One entry in the debug level list. Setup copies a LevelDefinition's name, machine type, minigame
 * and button color onto labels and sprites, and a click reloads the current scene with the chosen
 * level.
 */
using UnityEngine;

public class DebugLevelSelectButton : MonoBehaviour 
{
	public UILabel levelNameLabel;
	public UISprite buttonSprite;
	public UISprite highlightSprite;
	public UILabel reelsetLabel;
	public UILabel minigameLabel;
	public UISprite minigameBackground;
	
	/// <summary>
	/// Shared with DebugLevelSelectGrid, which reads it when this button's LevelSelected message
	/// arrives.
	/// </summary>
	public static string nextLevelToLoad = string.Empty;
	
	string levelName = string.Empty;
	
	public void Setup(LevelDefinition level)
	{
		levelName = level.levelName;
		levelNameLabel.text = level.levelName;
		reelsetLabel.text = level.machineType.ToString();
		
		// restriction for Blazing Sevens, you don't have to add the minigame data to the json for these levels
		if(level.machineType != SlotMachine.MachineType.BlazingSevens && level.machineType != SlotMachine.MachineType.FiveStar &&
			level.machineType != SlotMachine.MachineType.Knight &&
			level.machineType != SlotMachine.MachineType.Pyramid &&
			level.machineType != SlotMachine.MachineType.Starburst)
		{
			minigameLabel.text = level.miniGame.ToString();
		}
		else
		{
			minigameLabel.text = string.Empty;
			NGUITools.SetActive(minigameBackground.gameObject, false);
		}
		
		// Marks the entry for the level that is already running. The highlight is only switched on
		// here, never off.
		if(LevelManager.CurrentLevel.levelName == levelName)
		{
			NGUITools.SetActive(highlightSprite.gameObject, true);
		}
		
		buttonSprite.color = level.buttons;
		
	}
	
	void OnClick()
	{
		Invoke("ButtonClicked", 0.2f);
		// Set before the synchronous SendMessageUpwards so the grid sees this level's name.
		// ButtonClicked runs 0.2 seconds later.
		nextLevelToLoad = levelName;
		gameObject.SendMessageUpwards("LevelSelected");
	}
	
	void ButtonClicked()
	{
		DebugTweakPanel.Instance.ShowLevelSelector(false);
		
		LevelAtlasLoader.loadedFromMenu = true;
		LevelManager.Instance.SetCurrentLevel(levelName, true);
        SLCWrapper.LoadLevel(Application.loadedLevel);
	}
}
