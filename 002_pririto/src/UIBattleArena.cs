/*
 * Runs the battle arena bonus screen, where the player opens chests to learn a prize, a multiplier
 * and, on one machine, a spin count. Each time it is enabled it reads the current machine from
 * SlotsEngine and sizes each chest grid to one chest per alternative value plus one for the
 * awarded value, then shows the prize group first. A click puts the awarded value under the picked
 * chest and the alternatives, in order, under the rest. A second later the others are revealed
 * greyed out and the next group is scheduled. Once both the prize and odds selections are flagged,
 * FreeSpinUI is notified and the window hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBattleArena : MonoBehaviour
{
	public Color disableColor = Color.gray;
	
	public List<UIArenaChest> prizeChests = new List<UIArenaChest>();
	public List<UIArenaChest> oddsChests = new List<UIArenaChest>();
	public List<UIArenaChest> spinChests = new List<UIArenaChest>();
	
	public UILabel knightsOddsLabel;
	public UILabel oddsLabel;
	
	public GameObject prizeGroup;
	public GameObject oddsGroup;
	public GameObject spinGroup;
	
	public GameObject arenaChestPrefab;
	
	public UICenterableGrid oddsGrid;
	public UICenterableGrid prizeGrid;
	public UICenterableGrid spinGrid;
	
	/// <summary>
	/// -1 means nothing picked yet; the Set*Values loops then give every chest an alternative
	/// value.
	/// </summary>
	private int prizeSelected = -1;
	private int multiSelected = -1;
	private int spinSelected = -1;
	
	private bool oddSelectionMade = false;
	private bool prizeSelectionMade = false;
	
	public enum E_MODE
	{
		KNIGHTS = 0,
		PYRAMID,
		ATLANTIS,
		CHICKEN,
	}
	
	E_MODE arenaMode;
	SlotsEngine slotsEngine;
	KnightSlotMachine knightMachine;
	PyramidSlotMachine pyramidMachine;
	AtlantisSlotMachine atlantisMachine;
	ChickenSlotMachine chickenMachine;

	private static UIBattleArena instance = null;
	
	public static UIBattleArena Instance
	{
		get
		{
			if (instance == null)
			{
				// Found lazily on first access; it stays null if no UIBattleArena exists in the
				// scene.
				instance = (UIBattleArena)FindObjectOfType(typeof(UIBattleArena));
			}
			
			return instance;
		}
	}

	void OnEnable()
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		// The as casts leave every field null except the one matching the running machine's class;
		// the value getters switch on arenaMode so that they only read the matching field.
		knightMachine = slotsEngine.machine as KnightSlotMachine;
		pyramidMachine = slotsEngine.machine as PyramidSlotMachine;
		atlantisMachine = slotsEngine.machine as AtlantisSlotMachine;
		chickenMachine = slotsEngine.machine as ChickenSlotMachine;
		
		Initialize();
	}

	void Initialize()
	{
		arenaMode = SetMode(slotsEngine.machine.type);
		prizeSelected = -1;
		multiSelected = -1;
		spinSelected = -1;
		oddsLabel.text = string.Empty;
		prizeSelectionMade = false;
		oddSelectionMade = false;
		
		// The extra chest holds the awarded prize, so four alternative prizes give five chests,
		// indexed 0 to 4.
		CreateChests(GetOtherBonusPrizes().Length+1, prizeGrid.gameObject, prizeChests);
		PrepareChests(prizeChests, UIArenaChest.ArenaChestType.PRIZE);
		// Only the pyramid prize grid uses 3; every other getter case returns 0.
		prizeGrid.maxPerLine = MaxPerLineForPrize;
		prizeGrid.Reposition();
		
		CreateChests(GetOtherSpinCounts().Length+1, spinGrid.gameObject, spinChests);
		PrepareChests(spinChests, UIArenaChest.ArenaChestType.SPIN);
		spinGrid.maxPerLine = MaxPerLineForSpin;
		spinGrid.Reposition();
		
		CreateChests(GetOtherBonusMultis().Length+1, oddsGrid.gameObject, oddsChests);
		PrepareChests(oddsChests, UIArenaChest.ArenaChestType.ODDS);
		oddsGrid.maxPerLine = MaxPerLineForMultiplier;
		oddsGrid.Reposition();

		NGUITools.SetActive(prizeGroup, true);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, false);
	}
	
	void CreateChests(int count, GameObject group, List<UIArenaChest> list)
	{
		// Chests are added only when the count differs; if a list already has some but not the
		// right number, extra chests are removed or missing ones appended.
		if(list.Count == count)
			return;
		
		while(list.Count > count)
		{
			NGUITools.Destroy(list[list.Count-1].gameObject);
			list.RemoveAt(list.Count-1);
		}
		
		for(int i=list.Count; i< count; i++)
		{
			GameObject go = NGUITools.AddChild(group, arenaChestPrefab, false);
			UIArenaChest chest = go.GetComponent<UIArenaChest>();
			list.Add(chest);
		}	
	}
	
	/// <summary>
	/// Puts every chest back in its covered state, with a white label, the sprite shown and the
	/// collider on. Its index is its list position, which the Reveal methods use to find it again.
	/// </summary>
	void PrepareChests(List<UIArenaChest> list, UIArenaChest.ArenaChestType type)
	{
		for(int i=0; i<list.Count; i++)
		{
			list[i].numberLabel.color = Color.white;
			NGUITools.SetActive(list[i].chestSprite.gameObject, true);
			NGUITools.SetActive(list[i].numberLabel.gameObject, false);
			list[i].buttonCollider.enabled = true;
			list[i].SetButton(type, i);
		}		
	}
	
	/// <summary>
	/// Machine types not listed fall back to the knight layout.
	/// </summary>
	private E_MODE SetMode(SlotMachine.MachineType reelSet)
	{
		switch(reelSet)
		{
			case SlotMachine.MachineType.Knight:
				return E_MODE.KNIGHTS;
				
			case SlotMachine.MachineType.Pyramid:
				return E_MODE.PYRAMID;
			
			case SlotMachine.MachineType.AtlantisCity:
				return E_MODE.ATLANTIS;
			
			case SlotMachine.MachineType.Chicken:
				return E_MODE.CHICKEN;
			
			default:
				return E_MODE.KNIGHTS;
		}		
	}
	
	/// <summary>
	/// Called after each group's reveal; the 1.5 second delay lets the last reveal stay visible
	/// before the window closes.
	/// </summary>
	private void OnComplete()
	{
		if(prizeSelectionMade && oddSelectionMade)
		{
			Invoke("CloseWindow", 1.5f);
		}
	}
	
	private void CloseWindow()
	{
		MonoSingleton<FreeSpinUI>.Instance.SubmitBattleArena();
		NGUITools.SetActive(gameObject, false);
	}
	
	private int MaxPerLineForSpin
	{
		get
		{
			switch (arenaMode)
			{
				case E_MODE.PYRAMID:
					return 0;

				default:
					return 0;
			}
		}
	}
	
	private int MaxPerLineForPrize
	{
		get
		{
			switch(arenaMode)
			{
				case E_MODE.KNIGHTS:
					return 0;
				
				case E_MODE.PYRAMID:
					return 3;
					
				case E_MODE.ATLANTIS:
					return 0;
					
				case E_MODE.CHICKEN:
					return 0;
									
				default:
					return 0;
							
			}
		}
	}
	
	private int MaxPerLineForMultiplier
	{
		get
		{
			switch(arenaMode)
			{
				case E_MODE.KNIGHTS:
					return 0;
					
				case E_MODE.PYRAMID:
					return 0;
				
				default:
					return 0;
			}
		}
	}
	
	#region asked values
	private decimal GetBonusPrize()
	{
		switch(arenaMode)
		{
			case E_MODE.KNIGHTS:
				return knightMachine.freegamePrize;
				
			case E_MODE.PYRAMID:
				return pyramidMachine.freegamePrize;
			
			case E_MODE.ATLANTIS:
				return atlantisMachine.freegamePrize;
			
			case E_MODE.CHICKEN:
				return chickenMachine.bonusPrize;
			
			default:
				return 0;
		}
	}
	
	private decimal[] GetOtherBonusPrizes()
	{
		switch(arenaMode)
		{
			case E_MODE.KNIGHTS:
				return knightMachine.freegameOtherPrizes;
				
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameOtherPrizes;
			
			case E_MODE.ATLANTIS:
				return atlantisMachine.freegameOtherPrizes;
			
			case E_MODE.CHICKEN:
				return chickenMachine.bonusOtherPrizes;
						
			default:
				// Four zeros: any other mode would still get five chests showing 0.
				return new decimal[4];
		}
	}
	
	/// <summary>
	/// Alternatives fill the unpicked chests in list order, skipping the picked one. For example,
	/// with five chests and chest 2 picked, chests 0, 1, 3 and 4 get otherPrizes[0..3], and chest 2
	/// gets the awarded prize. "#,##0" adds group separators and drops decimals, so 12345.6 shows
	/// as 12,346.
	/// </summary>
	private void SetPrizeValues()
	{
		decimal[] otherPrizes = GetOtherBonusPrizes();
	
		int j = 0;
		for (int i=0; i<prizeChests.Count; i++)
		{
			if(i != prizeSelected)
			{
				prizeChests[i].numberLabel.text = otherPrizes[j].ToString("#,##0");
				j++;
			}
			else
			{
				prizeChests[i].numberLabel.text = GetBonusPrize().ToString("#,##0");
			}
		}
	}
	
	private decimal GetBonusMulti()
	{
		switch(arenaMode)
		{
			case E_MODE.KNIGHTS:
				return knightMachine.colosseumMult;

			case E_MODE.PYRAMID:
				return pyramidMachine.freegameMult;
				
			default:
				return 0;
		}
	}
	
	private int[] GetOtherBonusMultis()
	{
		switch(arenaMode)
		{
			case E_MODE.KNIGHTS:
				return knightMachine.colosseumOtherMults;
				
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameOtherMults;
						
			default:
				// Atlantis and chicken take this branch, so their odds grid gets five zero-valued
				// chests, though their flow never shows it.
				return new int[4];
		}
	}	
	
	private void SetMultiValues()
	{
		int[] otherMultipliers = GetOtherBonusMultis();
		
		int j = 0;
		for (int i=0; i<oddsChests.Count; i++)
		{
			if(i != multiSelected)
			{
				oddsChests[i].numberLabel.text = "x"+otherMultipliers[j].ToString();
				j++;
			}
			else
			{
				oddsChests[i].numberLabel.text = "x"+GetBonusMulti().ToString();
			}
		}
		
		// The status bar line uses NGUI's [ff0000] colour tag to draw the multiplier in red.
		MonoSingleton<FreeSpinUI>.Instance.freeSpinStatusBar.oddsLabel.text = "payout [ff0000]x"+GetBonusMulti();
		oddsLabel.text = "x"+GetBonusMulti();
	}
	
	private int GetSpinCount()
	{
		switch(arenaMode)
		{
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameSpins;

			default:
				return 0;
		}
	}
	
	private int[] GetOtherSpinCounts()
	{
		switch(arenaMode)
		{
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameOtherSpins;

			default:
				// Every mode but pyramid gets four spin chests showing 0.
				return new int[3];
		}
	}
	
	private void SetSpinValues()
	{
		int[] otherSpins = GetOtherSpinCounts();
		
		int j = 0;
		for (int i=0; i<spinChests.Count; i++)
		{
			if(i != spinSelected)
			{
				spinChests[i].numberLabel.text = otherSpins[j].ToString();
				j++;
			}
			else
			{
				spinChests[i].numberLabel.text = GetSpinCount().ToString();
			}
		}		
	}	
	
	private void ActivateColliders(List<UIArenaChest> chest, bool isActive)
	{
		for (int i=0; i<chest.Count; i++)
		{
			chest[i].buttonCollider.enabled = isActive;
		}		
	}

	#endregion
	
	private void SwitchToOdds()
	{
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, true);
		NGUITools.SetActive(spinGroup, false);
	}
	
	private void SwitchToSpins()
	{
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, true);		
	}
	
	#region Button Clicks

	/// <summary>
	/// Colliders go off first so no second chest can be picked. Labels are filled for every chest,
	/// but only the picked one is uncovered now; the rest wait for the delayed RevealOtherPrizes.
	/// </summary>
	public void RevealPrizeChest(int index)
	{
		prizeSelected = index;
		ActivateColliders(prizeChests, false);
		SetPrizeValues();
		
		NGUITools.SetActive(prizeChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(prizeChests[index].numberLabel.gameObject, true);
		
		// Invoke resolves the method by its name string, so renaming RevealOtherPrizes silently
		// breaks the reveal.
		Invoke("RevealOtherPrizes", 1f);
	}
	
	public void RevealOddsChest(int index)
	{
		multiSelected = index;
		ActivateColliders(oddsChests, false);
		SetMultiValues();
		
		NGUITools.SetActive(oddsChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(oddsChests[index].numberLabel.gameObject, true);
		
		Invoke("RevealOtherOdds", 1f);
	}
	
	public void RevealSpinChests(int index)
	{
		spinSelected = index;
		ActivateColliders(spinChests, false);
		SetSpinValues();
		
		NGUITools.SetActive(spinChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(spinChests[index].numberLabel.gameObject, true);
		
		Invoke("RevealOtherSpins", 1f);
	}
	#endregion

	#region Reveals

	private void RevealOtherPrizes()
	{
		for (int i=0; i<prizeChests.Count; i++)
		{
			if(i != prizeSelected)
			{
				prizeChests[i].numberLabel.color = disableColor;
				NGUITools.SetActive(prizeChests[i].chestSprite.gameObject, false);
				NGUITools.SetActive(prizeChests[i].numberLabel.gameObject, true);
			}
		}
		prizeSelectionMade = true;
		// Knights go from prize to odds; pyramid goes from prize to spins, which then goes to
		// odds. Atlantis and chicken have no odds stage, so their odds flag is set here and
		// OnComplete closes the window at once.
		switch (arenaMode)
		{
			case E_MODE.KNIGHTS:
				Invoke("SwitchToOdds", 1.5f);
			break;

			case E_MODE.PYRAMID:
				Invoke("SwitchToSpins", 1.5f);

				break;

			case E_MODE.ATLANTIS:
				oddSelectionMade = true;
			break;

			case E_MODE.CHICKEN:
				oddSelectionMade = true;
				break;
		}
		
		OnComplete();
	}
	
	private void RevealOtherOdds()
	{
		for (int i=0; i<oddsChests.Count; i++)
		{
			if(i != multiSelected)
			{
				oddsChests[i].numberLabel.color = disableColor;
				NGUITools.SetActive(oddsChests[i].chestSprite.gameObject, false);
				NGUITools.SetActive(oddsChests[i].numberLabel.gameObject, true);
			}
		}
		oddSelectionMade = true;
		OnComplete();
	}	
	
	/// <summary>
	/// Spins set no completion flag; finishing them only moves on to the odds group, whose reveal
	/// sets the final flag.
	/// </summary>
	private void RevealOtherSpins()
	{
		for (int i=0; i<spinChests.Count; i++)
		{
			if(i != spinSelected)
			{
				spinChests[i].numberLabel.color = disableColor;
				NGUITools.SetActive(spinChests[i].chestSprite.gameObject, false);
				NGUITools.SetActive(spinChests[i].numberLabel.gameObject, true);
			}
		}
		Invoke("SwitchToOdds", 1.5f);
	}
	#endregion
}
