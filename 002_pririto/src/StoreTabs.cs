/*
 * Builds the store's tab bar at Start: clears any children under the button grid and contents
 * root, then creates one tab button and one contents panel per available consumable not listed in
 * hideInStore, activating only index 0. Clicks and SwitchToTab go through a coroutine that waits
 * for end of frame, checks only the sender's tab and updates the stat view to the selected
 * currency. tabButtons is indexed like the config array, so hidden consumables leave null entries,
 * which the loops check for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreTabs : MonoBehaviour 
{
	#region Public Serialized Fields
	public StoreTabButton tabButtonPrefab;
	public StoreTabContents tabContentsPrefab;

	public UIGrid tabButtonsGrid;
	public Transform tabContentsRoot;

	[SerializeField]
	public List<Consumable> hideInStore; 
	#endregion

	#region Private/Protected Fields
	private StoreTabButton[] tabButtons;
	#endregion

	#region Properties
	public Consumable CurrentTab
	{
		get 
		{ 
			foreach(StoreTabButton button in tabButtons)
			{
				if(button != null && button.IsSelectedTab)
				{
					return button.tabCurrency;
				}
			}

			// With no checked tab it falls back to index 0, the first configured consumable.
			return tabButtons[0].tabCurrency;
		}
	}
	#endregion

	#region MonoBehaviour
	void Start()
	{
		foreach(Transform t in tabContentsRoot)
		{
			// Destroy is deferred to the end of the frame, so the old children still exist while
			// CreateTabs runs.
			Destroy(t.gameObject);
		}

		foreach(Transform t in tabButtonsGrid.transform)
		{
			Destroy(t.gameObject);
		}

		CreateTabs(App.StoreConfig.availablePurchases);
	}
	#endregion

	#region Private Impl
	private void CreateTabs(Consumable[] data)
	{
		tabButtons = new StoreTabButton[data.Length];
		
		for(int i = 0; i < data.Length; ++i)
		{
			Consumable datum = data[i];

			// A skipped consumable leaves tabButtons[i] null.
			if(hideInStore.Contains(datum))
			{
				continue;
			}

			GameObject newTabButton = NGUITools.AddChild(tabButtonsGrid.gameObject, tabButtonPrefab.gameObject);
			GameObject newTabContents = NGUITools.AddChild(tabContentsRoot.gameObject, tabContentsPrefab.gameObject);
			
			tabButtons[i] = newTabButton.GetComponent<StoreTabButton>();
			// Example: index 2 with keys names the tab "2 - keys".
			tabButtons[i].name = i + " - " + data[i];
			tabButtons[i].SetSprite(datum);
			tabButtons[i].SetTabContents(newTabContents.transform);
			
			UIEventListener.Get(tabButtons[i].gameObject).onClick += onTabButtonClicked;
			
			StoreTabContents contents = newTabContents.GetComponent<StoreTabContents>();
			contents.Setup(datum);

			// Only index 0 is activated, so if the first consumable is hidden no tab starts
			// selected.
			if(i == 0)
			{
				tabButtons[i].ActivateTab(true);
			}
			else
			{
				NGUITools.SetActive(newTabContents.gameObject, false);
			}
		}
		
		tabButtonsGrid.Reposition(false);
	}

	// Needed a call to the method after 
	// the store starts through a Queued Activity.
	public void SwitchToTab(Consumable selection)
	{
		// Before Start has run, tabButtons is null and the call does nothing.
		if(tabButtons == null || tabButtons.Length < 0) {
			return;
		}

		foreach(StoreTabButton button in tabButtons) {
			// Each button matching the selection is switched to through its own coroutine.
			if(button != null && button.tabCurrency == selection) {
				MonoSingleton<StatViewDisplay>.Instance.UpdateCurrency(button.tabCurrency);
				onTabButtonClicked(button.gameObject);
			}
		}
	}

	private void onTabButtonClicked(GameObject sender)
	{
		StartCoroutine(switchToTab (sender));
	}

	// fixes a bug where clicking buttons while waiting for loadstates to complete
	// would cause multiple tab contents to be active at once
	private IEnumerator switchToTab (GameObject sender) {
		// Each switch applies its state at end of frame in the order started, so the last click in
		// a frame wins.
		yield return new WaitForEndOfFrame();
		for(int i = 0; i < tabButtons.Length; ++i)
		{
			// Checks the sender's tab and unchecks every other, showing and hiding their contents
			// to match.
			if(tabButtons[i] != null) tabButtons[i].ActivateTab((sender == tabButtons[i].gameObject) ? true : false);
		}
		
		// CurrentTab reads the checkboxes just set, so the stat view follows the tab now selected.
		MonoSingleton<StatViewDisplay>.Instance.UpdateCurrency(this.CurrentTab);
	}

	private void PickRandomTab()
	{
		// The integer Range excludes the upper bound, giving an index from 0 to Length-1, whose
		// object is sent OnClick.
		int tabNum = Random.Range(0, tabButtons.Length);
		tabButtons[tabNum].gameObject.SendMessage("OnClick");
	}

	public void RefreshTabContents()
	{
		// Passing true includes inactive panels, so hidden tabs are refreshed too.
		StoreTabContents[] contentsInChildren = tabContentsRoot.GetComponentsInChildren<StoreTabContents>(true);
		
		foreach(StoreTabContents contents in contentsInChildren)
		{
			contents.Refresh();
		}
	}
	#endregion

}
