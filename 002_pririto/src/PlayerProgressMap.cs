/*
 * Controls one page of the progress map. Refresh numbers the nodes from 1 and then sets each
 * node's state from playerProgressLevel, and the character and present helpers place objects on
 * those nodes. In the editor, ticking SaveNodeTransforms stores every node's current position for
 * currentLocation, then clears the tick and resets the location to none.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Player Progress Map
/// </summary>
[ExecuteInEditMode]
public class PlayerProgressMap : MonoBehaviour 
{
	public List<PlayerProgressNode> mapNodes = new List<PlayerProgressNode>();
	public Vector3 charStartPos;
	public Vector3 offsetCharPos;
	[HideInInspector] public int playerProgressLevel = 0;
	
	[Header("Editor Use Only")]
	public bool SaveNodeTransforms = false;
	public Location currentLocation;

	private int startLevel = 1;

	void Update()
	{
		if (SaveNodeTransforms)
		{
			SetLocationTransforms();
		}
	}

	private void SetLocationTransforms()
	{
		foreach (PlayerProgressNode node in mapNodes)
		{
			node.SaveLocationTransform(currentLocation);
		}
		SaveNodeTransforms = false;
		currentLocation = Location.none;
	}
	
	public void Refresh(){
		// Numbering must come first because SetCurrentNode compares NodeNumber with the level.
		SetNodeNumbers();
		SetCurrentNode(playerProgressLevel);
	}

	public void SetCurrentNode(int level)
	{		
		if (level < startLevel)
		{
			ClearMap();
			return;
		}
		
		// With 5 nodes numbered 1 to 5, a level of 5 or more hides and completes every node. Level
		// 3 marks nodes 1 and 2 complete, node 3 current, and nodes 4 and 5 empty.
		if (level >= startLevel + mapNodes.Count - 1)
		{
			CompleteMap();
			return;
		}
		
		for(int i=0; i < mapNodes.Count; i++)
		{
			mapNodes[i].gameObject.SetActive(true);
			if (mapNodes[i].NodeNumber < level)
			{
				mapNodes[i].SetState(PlayerProgressNode.NodeState.COMPLETE);
			}
			else if (mapNodes[i].NodeNumber == level)
			{
				mapNodes[i].SetState(PlayerProgressNode.NodeState.CURRENT);
			}
			else 
			{
				mapNodes[i].SetState(PlayerProgressNode.NodeState.EMPTY);
			}
		}
	}
	
	private void ClearMap()
	{
		for (int i=0; i<mapNodes.Count; i++)
		{
			mapNodes[i].SetState(PlayerProgressNode.NodeState.EMPTY);
		}
	}
	
	private void CompleteMap()
	{
		for (int i=0; i<mapNodes.Count; i++)
		{
			mapNodes[i].gameObject.SetActive(false);
			mapNodes[i].SetState(PlayerProgressNode.NodeState.COMPLETE);
		}
	}

	public void SetCharPos(GameObject charNode)
	{
		// The level counts reached nodes, so the character stands on node index level-1, or at
		// charStartPos before the first node.
		if(playerProgressLevel <= 0){
			charNode.transform.localPosition = charStartPos;
		}else{
			charNode.transform.localPosition = mapNodes[playerProgressLevel - 1].gameObject.transform.localPosition + offsetCharPos;
		}
	}

	public void MoveCharInMapOnce(TweenPosition tp){
		// Clamps the stored level itself to the last index. The tween then runs from node level-1
		// (or the start position) to node level; for example, level 2 moves from node 1 to node 2.
		if(playerProgressLevel >= mapNodes.Count)
			playerProgressLevel = mapNodes.Count - 1;
		
		if(playerProgressLevel <= 0){
			tp.from = charStartPos;
		}else{
			tp.from = mapNodes[playerProgressLevel - 1].gameObject.transform.localPosition + offsetCharPos;
		}
		tp.to = mapNodes[playerProgressLevel].gameObject.transform.localPosition + offsetCharPos;
		tp.Reset();
		tp.enabled = true;
		tp.Play();
	}

	public void ShowPresent(GameObject present, TweenPosition presentTP){
		// Only acts when the last node is in PRESENT state. The present object takes that node's
		// place and the node is hidden.
		if(mapNodes[mapNodes.Count - 1].nodeState != PlayerProgressNode.NodeState.PRESENT)
			return;
		
		presentTP.transform.localPosition = mapNodes[mapNodes.Count - 1].gameObject.transform.localPosition;
		presentTP.from = mapNodes[mapNodes.Count - 1].gameObject.transform.localPosition;
		present.SetActive(true);
		mapNodes[mapNodes.Count - 1].gameObject.SetActive(false);
	}

	private void SetNodeNumbers(){
		for(int i = 0; i < mapNodes.Count; i++){
			mapNodes[i].NodeNumber = startLevel + i;
		}
	}
}
