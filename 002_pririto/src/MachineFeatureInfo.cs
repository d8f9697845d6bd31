/*
 * Fills two labels with feature text for the current level each time the object is enabled. The
 * reel-set label gets one bullet-prefixed line chosen by testing the level's machine type against
 * a chain of enum values. The minigame label gets whatever SetMinGameInfo returns.
 */
using UnityEngine;

public class MachineFeatureInfo : MonoBehaviour 
{
	public UILabel minigameLabel;
	public UILabel reelsetLabel;
	
	private void OnEnable()
	{
		// CurrentLevel is read again on every enable, so disabling and re-enabling the object
		// refreshes both labels after the level changes.
		minigameLabel.text = SetMinGameInfo(LevelManager.CurrentLevel.miniGame);
		reelsetLabel.text = SetReelSetInfo(LevelManager.CurrentLevel.machineType);
	}
	
	public string SetReelSetInfo(SlotMachine.MachineType reelset)
	{ 
		// Any machine type missing from the chain below keeps this error key as its text. For
		// example, a type not tested here displays "reelset_info_error".
		string returnedString = "reelset_info_error";
		if(reelset == SlotMachine.MachineType.ReelsOne)
		{
			returnedString = "• Free Spins with Multiplier!";
		}
		else if(reelset == SlotMachine.MachineType.Stacked)
		{
			returnedString = "• Stacked Wilds!";
		}
		else if(reelset == SlotMachine.MachineType.Tumble)
		{
			returnedString = "• Tumbling Reels";
		}
		else if(reelset == SlotMachine.MachineType.BlazingSevens)
		{
			returnedString = "• Three Reels!";
		}
		else if(reelset == SlotMachine.MachineType.FiveStar)
		{
			returnedString = "• Sticky Stacks Wilds!";
		}
		else if(reelset == SlotMachine.MachineType.Knight)
		{
			returnedString = "• Free Spins with Stacked Wilds!";
		}
		else if(reelset == SlotMachine.MachineType.Pyramid)
		{
			returnedString = "• Megastacks!";
		}
		else if(reelset == SlotMachine.MachineType.Starburst)
		{
			returnedString = "• Expanding Wilds!";
		}
		else if(reelset == SlotMachine.MachineType.AtlantisCity)
		{
			returnedString = "• Treasure Hunter Free Spins!";
		}
		else if(reelset == SlotMachine.MachineType.BirthdayParty)
		{
			returnedString = "• Choose Your Spin!";
		}
		else if(reelset == SlotMachine.MachineType.Plato)
		{
			returnedString = "• Hot Re-spin Mode!";
		}
		else if(reelset == SlotMachine.MachineType.Werewolf)
		{
			returnedString = "• Hot Streak Mode!";
		}
		else if(reelset == SlotMachine.MachineType.Casino)
		{
			returnedString = "• Streak Mode!";
		}
		else if(reelset == SlotMachine.MachineType.Chicken)
		{
			returnedString = "• Increasing Multipliers";
		}
		else if(reelset == SlotMachine.MachineType.FortunateWheel)
		{
			returnedString = "• Bonus Wheel";
		}
		else if(reelset == SlotMachine.MachineType.WaysOne)
		{
			returnedString = "• All Wways Pay!";
		}
		else if(reelset == SlotMachine.MachineType.MysteryStacks)
		{
			returnedString = "• Mystery Stacks";
		}
		return returnedString;
	}
	
	/// <summary>
	/// The minigame argument is never inspected, so every call returns the same fixed string.
	/// </summary>
	public string SetMinGameInfo(LevelManager.MiniGame minigame)
	{
		string returnedString = "minigame_info_error";
		return returnedString;
	}
}
