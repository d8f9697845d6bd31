/*
 * On Start, reads the current level's machine type and deactivates this GameObject through
 * NGUITools.SetActive when any enabled flag's condition holds. Each flag pairs one machine type
 * with either a hide-if-equal or a hide-if-not-equal test. The tests run independently, so enabled
 * flags combine as an OR: any single match hides the object. The script never reactivates it.
 */
using UnityEngine;

public class HideBasedOnGameMode : MonoBehaviour {

	[Header("try HideBasedOnReelSets instead")]
	[Header("Use of this script is NOT RECOMMENDED")]
	[Space(10)]
	[Space(30)]
	public bool hideIfReelsOne = false;
	public bool hideIfNotTumbler = false;
	public bool hideIfStacked = false;
	public bool hideIfNotStacked = false;
	public bool hideIfBlazingReels = false;
	public bool hideIfNotBlazingReels = false;
	public bool hideIfFiveStar = false;
	public bool hideIfNotFiveStar = false;
	public bool hideIfKnight = false;
	public bool hideIfNotKnight = false;
	public bool hideIfPyramid = false;
	public bool hideIfNotPyramid = false;
	public bool hideIfStarburst = false;
	public bool hideIfNotStarburst = false;
	/// <summary>
	/// Unlike the other flags, this defaults to true, so a newly added component hides the object
	/// on Tumble machines unless it is cleared in the Inspector.
	/// </summary>
	public bool hideIfTumbler = true;

	// Use this for initialization
	void Start () {

		// Every check reads LevelManager.CurrentLevel, so the current level must already be
		// assigned when Start runs.
		if (hideIfReelsOne) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.ReelsOne) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfTumbler) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Tumble) { NGUITools.SetActive (gameObject, false); }	}
		// With the default hideIfTumbler still true, also enabling this flag hides the object on
		// every machine type, since one of the two tests always matches.
		if (hideIfNotTumbler) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Tumble) { NGUITools.SetActive (gameObject, false); }	}

		if (hideIfStacked) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Stacked) { NGUITools.SetActive (gameObject, false); }	}
		// Enabling both Stacked flags likewise hides the object on every machine: on Stacked the
		// equal test matches, and on any other type the not-equal test does.
		if (hideIfNotStacked) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Stacked) { NGUITools.SetActive (gameObject, false); }	}

		// These flags compare against MachineType.BlazingSevens.
		if (hideIfBlazingReels) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.BlazingSevens) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfNotBlazingReels) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens) { NGUITools.SetActive (gameObject, false); }	}

		if (hideIfFiveStar) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.FiveStar) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfNotFiveStar) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.FiveStar) { NGUITools.SetActive (gameObject, false); }	}


		if (hideIfKnight) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Knight) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfNotKnight) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Knight) { NGUITools.SetActive (gameObject, false); }	}

		if (hideIfPyramid) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Pyramid) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfNotPyramid) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Pyramid) { NGUITools.SetActive (gameObject, false); }	}

		if (hideIfStarburst) { if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Starburst) { NGUITools.SetActive (gameObject, false); }	}
		if (hideIfNotStarburst) { if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Starburst) { NGUITools.SetActive (gameObject, false); }	}

	}
}
