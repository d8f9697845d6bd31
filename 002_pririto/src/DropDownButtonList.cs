/*
 * Sizes a drop-down's background to its visible buttons each time it is enabled. After a short
 * wait it collects the table's active children, repositions the table and sorts the buttons by
 * name. It then moves scaleNode onto the last one and stretches the background's y scale to reach
 * it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DropDownButtonList : MonoBehaviour {
	
	public GameObject background;
	public UITable table;
	public float yOffset = 20f;
	public GameObject scaleNode;
	
	/// <summary>
	/// Scratch list shared by the two collider methods and cleared on each lookup.
	/// </summary>
	private List<Collider> colliders = new List<Collider>();
	private List<GameObject> activeButtons = new List<GameObject>();
	
	void OnEnable(){
		StartCoroutine(FitBackground());
	}
	
	private void InitializedList(){
		activeButtons.Clear();
		int counter = table.transform.childCount;

		if(counter>0){
			for(int count=0; count<counter; count++){
				GameObject button = table.transform.GetChild(count).gameObject;
				if(button.activeSelf)activeButtons.Add(button);
				else continue;
			}
		}
	}
	
	/// <summary>
	/// Depth-first search that returns the first collider found, the node's own before its
	/// children's, or null.
	/// </summary>
	private Collider GetColliderInButton(Transform t){	
		
		colliders.Clear();
		GetColliderRecursively(t);
		
		Collider rtnCol=null;
		if(colliders.Count>0){
			rtnCol = colliders[0];
		}
		
		return rtnCol;
	}
	
	private void GetColliderRecursively(Transform t){
		Collider c = t.GetComponent<Collider>();
		
		if(c!=null){
			colliders.Add(c);
		}
		
		if(t.childCount>0){
			foreach(Transform child in t){
				GetColliderRecursively(child);
			}
		}
	}
	
	public IEnumerator FitBackground(){
		yield return new WaitForSeconds(0.1f);

		InitializedList();
		table.Reposition();
		
		//Keep menu item list of active menu item      
		
		activeButtons.Sort(delegate(GameObject go1, GameObject go2) {
			return go1.name.CompareTo(go2.name); 
		});
		
		if(background!= null && scaleNode!=null){
			GameObject lastButton = GetLastButton();
			scaleNode.transform.position = lastButton.transform.position;
			
			// Example: yOffset 20 with two buttons adds 30 more, and a collider 0.2 high under a
			// root scaled 0.005 adds 40, giving 90.
			float moreOffset = activeButtons.Count>2?0f:30f;
			float trueOffset = yOffset + moreOffset + GetColliderInButton(lastButton.transform).bounds.size.y/transform.root.localScale.y;
			background.transform.localScale = new Vector3(background.transform.localScale.x, Mathf.Abs(scaleNode.transform.localPosition.y)+trueOffset, background.transform.localScale.z);
		}
	}
	
	private GameObject GetLastButton(){
		// Needs at least one active button in the list.
		GameObject rtnObj = activeButtons[activeButtons.Count-1];
		for(int i=0; i< activeButtons.Count; i++){
			if(rtnObj.activeSelf){
				rtnObj = activeButtons[i];
			}
		}
		
		return rtnObj;
	}
	
}
