/*
 * LocationTransform pairs a location with a saved position. Each PlayerProgressNode shows one of
 * four stage objects for its state and moves to the position saved for the current game's
 * location.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocationTransform
{
	public Location _location;
	public Vector3 _position = new Vector3();
}

public class PlayerProgressNode : MonoBehaviour {
	public enum NodeState 
	{
		EMPTY,
		CURRENT,
		COMPLETE,
		PRESENT
	}

	public NodeState nodeState;
	[SerializeField] public List<LocationTransform> locations;

	private int nodeNum;
	public int NodeNumber {
		get{return nodeNum;}
		set{nodeNum = value;}
	}

	/// <summary>
	/// Indexed in NodeState order: empty, current, complete, present.
	/// </summary>
	public GameObject[] stages = new GameObject[4];
	
	public void SetState(NodeState state)
	{
		// PRESENT is sticky: once set, later states are ignored, but stages and position are still
		// refreshed.
		if(nodeState != NodeState.PRESENT)
			nodeState = state;
		ChangeStages(nodeState);
		SetTransform();
	}
	
	private void ChangeStages(NodeState state)
	{
		GameObject desiredNode = GetNodeFromState(state);
		for(int i=0; i < stages.Length; i++)
		{
			if(desiredNode == stages[i]){
				NGUITools.SetActive(stages[i], true);
			}else{
				NGUITools.SetActive(stages[i], false);
			}
		}
	}
	
	private GameObject GetNodeFromState(NodeState state)
	{
		GameObject node = null;
		switch(state)
		{
		case NodeState.EMPTY: node = stages[0]; break;
		case NodeState.CURRENT: node = stages[1]; break;
		case NodeState.COMPLETE: node = stages[2]; break;
		case NodeState.PRESENT: node = stages[3]; break;
		}
		return node;
	}

	public void SetTransform()
	{
		foreach (LocationTransform lt in locations)
		{
			// Compares the enum name with the location id string. The first match wins, and no
			// match leaves the position unchanged.
			if (lt._location.ToString() == MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex))
			{
				gameObject.transform.localPosition = lt._position;
				
				return;
			}
		}
	}
	public void SaveLocationTransform(Location id)
	{
		// Updates the entry for this location if one exists, otherwise appends a new one.
		foreach (LocationTransform lt in locations)
		{
			if (id == lt._location)
			{
				lt._position = transform.localPosition;
				return;
			}
		}
		
		LocationTransform newlt = new LocationTransform();
		newlt._location = id;
		newlt._position = transform.localPosition;
		locations.Add(newlt);
	}
}
