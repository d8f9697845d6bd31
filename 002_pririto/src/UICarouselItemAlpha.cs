/*
 * Fades an item's widgets by alpha as the item moves sideways from its parent's position, and
 * shifts their depth by 2 either way by the same factor. Start records each widget's original
 * depth, and FixedUpdate reapplies the result every physics step.
 */
using UnityEngine;

public class UICarouselItemAlpha : MonoBehaviour
{
	public UICarousel carousel;
	public UIWidget[] targets;
	public float focus = 0f;
	public float transparency = 1;
	
	private int[] depths;
	private int[] minDepth;
	private int[] maxDepth;
	
	void Start()
	{
		GetCarouselInTransform(this.transform.root);
	
		if(targets.Length > 0)
		{
			depths = new int[targets.Length];
			minDepth = new int[targets.Length];
			maxDepth = new int[targets.Length];
			for(int i=0; i<depths.Length; i++)
			{
				int depth = targets[i].depth;
				depths[i] = depth;
				minDepth[i] = depth-2;
				maxDepth[i] = depth+2;
			}
		}
	}
				
	void FixedUpdate()
	{
		CalculateRotation();
	}
	
	void CalculateRotation()
	{
		if(targets.Length == 0)
			return;
		
		float radius = carousel.radius;
		float xDel = base.transform.parent.position.x - this.transform.position.x;
		// For example, with radius 100, focus 0 and transparency 1, an item 25 units to the side
		// gets alpha 0.75 and the raised depth.
		float t = transparency - Mathf.Abs(xDel / (radius - focus));
		
		SetTransparency(t);
	}
	
	void SetTransparency(float value)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i].alpha = value;
			if (value >= 0.75f)
			{
				targets[i].depth = maxDepth[i];
			}
			else if (value < 0.75f && value >= 0.25f)
			{
				targets[i].depth = depths[i];
			}
			else
			{
				targets[i].depth = minDepth[i];
			}
		}
	}
	
	/// <summary>
	/// Searches depth first from the given transform. The loop keeps going after a match, so a
	/// later UICarousel found in another branch replaces an earlier one.
	/// </summary>
	void GetCarouselInTransform(Transform t)
	{
		UICarousel c = t.GetComponent<UICarousel>();
		
		if(c == null)
		{
			foreach(Transform child in t)
			{
				GetCarouselInTransform(child);	
			}
		}
		else
		{
			carousel = c;
			return;
		}
	}
}
