/*
 * Fills its UIGrid with up to five buttons from a prefab, one per data entry, and asks the grid to
 * reposition on its next update.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class StoreItemGrid : MonoBehaviour {

	public StoreItemButton buttonPrefab;
	public StoreItemButton[] buttons;
	private UIGrid grid;


	void Awake()
	{
		grid = GetComponent<UIGrid>();
	}

	void Start() 
	{
		// This is only an editor thing.
		if(buttons.Length == 0)
		{
			// Runs only when no buttons are assigned; the five placeholder ids give five buttons.
			PopulateGrid(new string[] {"slots_credits1", "slots_credits2", "slots_credits3", "slots_credits4", "slots_credits5"}, "credits");
		}
	}

	private void PopulateGrid(string[] data, string itemType)
	{
		int maxButtons = 5;

		// Entries past maxButtons are ignored, so seven ids still give five buttons.
		for(int i = 0; i < data.Length; ++i)
		{
			if(i >= maxButtons)
			{
				break;
			}

			GameObject newItemButton = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			StoreItemButton newButton = newItemButton.GetComponent<StoreItemButton>();
		}

		grid.repositionNow = true;
	}
}
