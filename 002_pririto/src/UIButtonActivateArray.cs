/*
 * On every click, flips each entry's stored state and applies it to that entry's target as its
 * active flag.
 */
using System;
using UnityEngine;

public class UIButtonActivateArray : MonoBehaviour 
{	
	[Serializable]
	public class ToggleActivePanel
	{
		public GameObject target;		
		public bool state;
	}
	
	public ToggleActivePanel[] ToggleActivePanels;	
		
	void OnClick ()
	{		
		for (int i = 0; i < ToggleActivePanels.Length; i++) 
		{
			// The state flips even when the target is null, so it stays in step for later clicks.
			ToggleActivePanels[i].state = !ToggleActivePanels[i].state;
			
			if (ToggleActivePanels[i].target != null)
			{
				NGUITools.SetActive(ToggleActivePanels[i].target, ToggleActivePanels[i].state);
			}
		}
	}
}
