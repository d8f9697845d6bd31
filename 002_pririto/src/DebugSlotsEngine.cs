/*
 * Extends the debug panel to show live SlotsEngine state, rewriting its lines and repositioning
 * the table every frame instead of once per tick. It counts the SlotsEngine objects in the scene.
 * When the machine is a FiveStar one, it keeps a typed reference for the locked-stars line.
 */
using UnityEngine;

using System.Net.Sockets;

public class DebugSlotsEngine : DebugInfoPanel
{
	SlotsEngine slotsEngine;
	int slotsEnginesCount; // check for two instances of SlotsEngine.cs
	FiveStarSlotMachine fiveStarSlotMachine;
	
	void Start()
	{
		NGUITools.SetActive(label.gameObject, false); // "prefab"
		
		slotsEngine = SlotsEngine.Instance;
		slotsEnginesCount = FindObjectsOfType<SlotsEngine>().Length;
		// More than one SlotsEngine adds a red ERROR line, once, at start.
		if(slotsEnginesCount > 1)
		{
			AddInfo("ERROR", "[ff2222]" + slotsEnginesCount.ToString() + " SlotsEngine(s) found.[-]");
		}
		
		if(slotsEngine.machine.type == SlotMachine.MachineType.FiveStar)
		{
			fiveStarSlotMachine = SlotsEngine.Instance.machine as FiveStarSlotMachine;
		}
	}
	
	void Update()
	{	
		UpdateInfo("lastResults: ", LastSlotResults(), false);
		
		UpdateInfo("spinType: ", slotsEngine.machine.spinType.ToString());
		// Values ending in "\n" leave a blank gap after that group of lines.
		UpdateInfo("NextToken: ", slotsEngine.machine.NextToken().ToString() + "\n");
		
		UpdateInfo("lineLevelSelection: ", slotsEngine.machine.lineLevelSelection.ToString());
		UpdateInfo("betLevelSelection: ", slotsEngine.betLevelSelection.ToString());
		UpdateInfo("currentPlayPrice: ",  slotsEngine.machine.currentPlayPrice.ToString() + "\n");
		
		
		UpdateInfo("machine.type: ", slotsEngine.machine.type.ToString());
		UpdateInfo("machinePrice: ", slotsEngine.machinePrice.ToString(SlotsLiteGame.numberFormat) + "\n");
		
		UpdateInfo("OVERLAY: ", slotsEngine.HasState(SlotsEngine.State.OVERLAY).ToString());
		UpdateInfo("AUTOSPIN: ", slotsEngine.HasState(SlotsEngine.State.AUTOSPIN).ToString());
		
		if(slotsEngine.machine.type == SlotMachine.MachineType.FiveStar)
		{
			UpdateInfo("locked:\n", PrettyPrint.printJSON(fiveStarSlotMachine.freespinStarsLocked, false));
		}
		
		UpdateInfo("machine.creditWinningsMult: ", slotsEngine.machine.creditWinningsMult.ToString() + "x\n");
		
		table.Reposition();
	}
	
	string LastSlotResults()
	{
		string resultStr = "\n";
		// Rows are the outer loop and reels the inner one, since GetSymbol takes the reel first.
		// For example, 3 rows of 5 reels give three lines of five symbols, each symbol followed by
		// three spaces.
		for(int r = 0; r < SlotsEngine.Instance.machine.numberOfRows; r++)
		{
			for(int c = 0; c < SlotsEngine.Instance.machine.numberOfReels; c++)
			{
				resultStr += SlotsEngine.Instance.machine.GetSymbol(c, r) + "   ";
			}
			
			resultStr += "\n";
		}
		
		return resultStr;
	}
}
