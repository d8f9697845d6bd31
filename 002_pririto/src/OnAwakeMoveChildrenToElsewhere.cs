/*
 * At Start, moves this object's children under another parent and then optionally destroys this
 * object. Each child is paired by index with a ChildTransform entry. The entry records the child's
 * original local transform and holds configured target values. Per-axis preserve flags pick
 * between the two when the new local position, rotation and scale are applied.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ChildTransform
{
	/// <summary>
	/// Target local values set in the inspector. A runtime-created entry keeps these defaults:
	/// position and rotation zero, scale one.
	/// </summary>
	public Vector3 Position = new Vector3();
	public Vector3 Rotation = new Vector3();
	public Vector3 Scale = new Vector3(1f, 1f, 1f);
	 
	[HideInInspector]
	public Vector3 originalPosition = new Vector3();
	[HideInInspector]
	public Vector3 originalRotation = new Vector3();
	[HideInInspector]
	public Vector3 originalScale = new Vector3();
	
	/// <summary>
	/// Only the original values are filled. Position, Rotation and Scale keep their field defaults.
	/// </summary>
	public ChildTransform(Vector3 position, Vector3 rotation, Vector3 scale)
	{
		originalPosition = position;
		originalRotation = rotation;
		originalScale = scale;
	}
}

public class OnAwakeMoveChildrenToElsewhere : MonoBehaviour 
{
	[SerializeField] Transform elsewhereParent; 
	 
	[SerializeField] bool preservePosX = false;
	[SerializeField] bool preservePosY = false;
	[SerializeField] bool preservePosZ = false;
	
	[SerializeField] bool preserveRotX = false;
	[SerializeField] bool preserveRotY = false;
	[SerializeField] bool preserveRotZ = false;
	
	[SerializeField] bool preserveScaleX = false;
	[SerializeField] bool preserveScaleY = false;
	[SerializeField] bool preserveScaleZ = false;
	
	/************** THESE MUST CORRESPOND TO EACH OTHER AS "children" SO left click and collapse to easily edit  **************/
	[SerializeField] [Header("Apply New Local Transforms when reparenting")] List<ChildTransform> childTransforms;
	/************** THESE MUST CORRESPOND TO EACH OTHER AS "children" SO left click and collapse to easily edit  **************/
	
	[Header("OR")]
	[SerializeField] bool elsewhereIsMonolith = true;
	
	[SerializeField] bool destroyThisAfterMove = true;
	
	/// <summary>
	/// If left empty in the inspector, Start fills this list with the direct children at runtime.
	/// </summary>
	[SerializeField] List<Transform> children = new List<Transform>();
	
	// Use this for initialization
	void Start () 
	{
		if (childTransforms == null)
		{
			childTransforms = new List<ChildTransform>();
		}
		
		// Children are read into the list before any reparenting. Moving them first would shrink
		// transform.childCount while the loop runs.
		if (children.Count == 0) 
		{
			//Populate with children, for simplicity we add children on edit, and define children dynamically at runtime 
			for (int c = 0; c < transform.childCount; c ++)
			{
				children.Add(transform.GetChild(c));
			}
		}
		
		for (int c = 0; c < children.Count; c ++)
		{
			// With no entries configured, an entry is added for each child, holding its current
			// local transform as the original.
			if (childTransforms.Count != children.Count)
			{
				childTransforms.Add(new ChildTransform(children[c].localPosition, children[c].localRotation.eulerAngles, children[c].localScale));
			}
			else 
			{
				// When the counts already match, the existing entry keeps its inspector targets
				// and only its original values are refreshed.
				childTransforms[c].originalPosition = children[c].localPosition;
				childTransforms[c].originalRotation = children[c].localRotation.eulerAngles;
				childTransforms[c].originalScale = children[c].localScale;
			}
			
			// An assigned parent is always used. With none assigned and elsewhereIsMonolith false,
			// the parent becomes null, so the child moves to the scene root. With none assigned
			// and the flag true, the child goes under ConnectionlessPopupManager's object.
			if (elsewhereParent || !elsewhereIsMonolith)
			{
				children[c].parent = elsewhereParent;
			}
			else 
			{
				children[c].parent = ConnectionlessPopupManager.Instance.gameObject.transform;
			}
			
			ApplyTransform(children[c], c);
		}
		
		 
		if (destroyThisAfterMove)
		{
			// The children have already been reparented away, so destroying this object leaves
			// them in place.
			NGUITools.Destroy(gameObject);
		}
	}
	
	void ApplyTransform(Transform child, int index)
	{
		// Children with no matching entry keep whatever local transform they had after
		// reparenting.
		if (child && index < childTransforms.Count)
		{
			// Each axis takes the original value when its preserve flag is set, otherwise the
			// configured one. With only preservePosY set, original (5, 7, 0) and target (1, 2, 3),
			// the result is (1, 7, 3).
			child.localPosition = new Vector3 (preservePosX ? childTransforms[index].originalPosition.x : childTransforms[index].Position.x, preservePosY ? childTransforms[index].originalPosition.y : childTransforms[index].Position.y, preservePosZ ? childTransforms[index].originalPosition.z : childTransforms[index].Position.z);
			
			child.localRotation = Quaternion.Euler (new Vector3 (preserveRotX ? childTransforms[index].originalRotation.x : childTransforms[index].Rotation.x, preserveRotY ? childTransforms[index].originalRotation.y : childTransforms[index].Rotation.y, preserveRotZ ? childTransforms[index].originalRotation.z : childTransforms[index].Rotation.z));
	
			child.localScale = new Vector3 (preserveScaleX ? childTransforms[index].originalScale.x : childTransforms[index].Scale.x, preserveScaleY ? childTransforms[index].originalScale.y : childTransforms[index].Scale.y, preserveScaleZ ? childTransforms[index].originalScale.z : childTransforms[index].Scale.z);
		}
	}
}
