/*
 * Writes the managed heap size, in bytes with thousands separators, to this object's UILabel from
 * the FrameSkipper base's UpdateLogic.
 */
using UnityEngine;
using System;

public class MemoryUseLabel : FrameSkipper
{
	private UILabel label;
	private long totalMemory;
	
	public float TotalMemory
	{
		// Gives decimal megabytes: 2,500,000 bytes returns 2.5.
		get { return (float)totalMemory/1000000f; }
	}
	
	// Use this for initialization
	private void Start ()
	{
		label = gameObject.GetComponent<UILabel>();
		
		if (!label)
		{
			// With no UILabel the component turns itself off.
			enabled = false;
			return;
		}
		
		framesToSkip = 60;
	}
	
	protected override void UpdateLogic ()
	{
		{
			totalMemory = System.GC.GetTotalMemory(false);
		
			label.text = totalMemory.ToString("#,##0");
		}
	}
}
