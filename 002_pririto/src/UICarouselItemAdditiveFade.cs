/*
 * Darkens an item's widgets toward black as the item moves sideways from its parent's position,
 * and shifts their depth by 2 either way so items near the front draw over those at the sides.
 * Start looks up a UICarousel from the root and records each widget's depth and colour;
 * FixedUpdate recomputes the factor every physics step.
 */
using UnityEngine;

public class UICarouselItemAdditiveFade : MonoBehaviour
{
	public UICarousel carousel;
	public UIWidget[] targets;
	public float focus = 0f;
	public float transparency = 1;
	
	private int[] depths;
	private int[] minDepth;
	private int[] maxDepth;
	private Color[] colors;
	
	void Start()
	{
		GetCarouselInTransform(this.transform.root);
	
		if(targets.Length > 0)
		{
			depths = new int[targets.Length];
			minDepth = new int[targets.Length];
			maxDepth = new int[targets.Length];
			colors = new Color[targets.Length];
			for(int i=0; i<depths.Length; i++)
			{
				int depth = targets[i].depth;
				depths[i] = depth;
				minDepth[i] = depth-2;
				maxDepth[i] = depth+2;
				colors[i] = targets[i].color;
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
		// For example, with radius 100, focus 0 and transparency 1, an item 50 units to the side
		// gives 1 - 0.5 = 0.5.
		float t = transparency - Mathf.Abs(xDel / (radius - focus));
		
		SetTransparency(t);
	}
	
		
	void SetTransparency(float value)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			// Color.Lerp clamps the factor to 0..1, so far-side items end at black. Depth is
			// raised at 0.75 or above, kept between 0.25 and 0.75, and lowered below that.
			targets[i].color = Color.Lerp(Color.black, colors[i], value);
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
