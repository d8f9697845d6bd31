/*
 * Lays out the transform's children around its origin, alternating right and left. With maxPerLine
 * at 0 every child goes on one row; otherwise children fill rows of maxPerLine, each row
 * cellHeight lower than the one before. It runs in edit mode, and setting repositionNow triggers a
 * layout on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UICenterableGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public int maxPerLine;
	public bool repositionNow;
	
	bool  mStarted;
	int startingPoint;
	int yPos;
	List<GameObject> children = new List<GameObject>();
	
	void Start()
	{
		mStarted = true;
		Reposition();
	}
	
	void Update()
	{
		if (repositionNow == true)
		{
			repositionNow = false;
			Reposition();
		}
	}
	
	public void Reposition()
	{
		GrabObjects();
		
		// Before Start, the request is only recorded in repositionNow; Start itself then runs a
		// full layout.
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		
		startingPoint = 0;
		yPos = 0;
		if (maxPerLine > 0)
		{
			for (int i = 0; i < children.Count; i++)
			{
				if (startingPoint >= children.Count)
				{
					break;
				}
				Create(maxPerLine, yPos);
			}
		}
		else
		{
			Create(children.Count, 0);
		}
	}
	
	void Create(int count, int y)
	{
		int multiplier = 1;
		int oddValue = 0;
		if (maxPerLine == 0)
		{
			if (count % 2 == 0)
			{
				oddValue = 1;
				for (int i = 0; i < count; i++)
				{
					Transform t = children[i].transform;
					multiplier = i % 2 == 0 ? 1 : -1;
					float depth = t.localPosition.z;

					// For four children and cellWidth 200 this gives x = 100, -100, 300, -300, so
					// even counts leave the centre empty and stay symmetric.
					t.localPosition = new Vector3((cellWidth / 2) * oddValue * multiplier, -cellHeight * y * multiplier, depth);
					if (multiplier == -1)
					{
						oddValue += 2;
					}
				}
			}
			else 
			{
				for (int i = 0; i < count; i++)
				{
					Transform t = children[i].transform;
					multiplier = i % 2 == 0 ? 1 : -1;

					float depth = t.localPosition.z;
					
					// For three children and cellWidth 200 this gives x = 0, -200, 200, so the
					// first child takes the centre.
					t.localPosition = new Vector3(cellWidth * oddValue * multiplier, -cellHeight * y * multiplier, depth);
					if (i % 2 == 0)
					{
						oddValue++;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				if (startingPoint >= children.Count)
				{
					return;
				}
				Transform t = children[startingPoint].transform;
				float depth = t.localPosition.z;
				
				multiplier = i % 2 == 0 ? 1 : -1;
				// Each row restarts at the centre: its children get x = 0, -w, w, -2w and so on,
				// with y = -cellHeight times the row index. startingPoint carries on across rows.
				t.localPosition = new Vector3(cellWidth * oddValue * multiplier, -cellHeight * y, depth);
				if (i % 2 == 0)
				{
					oddValue++;
				}
				startingPoint++;
			}
			yPos++;

		}
	}
	
	void GrabObjects()
	{
		// With no children the list is left empty, so nothing is placed.
		children.Clear();
		if (transform.childCount > 0)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform t = transform.GetChild(i);
				if (hideInactive)
				{
					if (t.gameObject.activeSelf)
					{
						children.Add(t.gameObject);
					}
					else
					{
						continue;
					}
				}
				else
				{
					children.Add(transform.GetChild(i).gameObject);
				}
			}
		}
	}
}
