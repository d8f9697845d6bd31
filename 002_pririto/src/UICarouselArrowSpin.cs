/*
 * A carousel arrow button: each click steps the carousel one stop clockwise, or counter-clockwise
 * when isCounterClockWise is set.
 */
using UnityEngine;

public class UICarouselArrowSpin : MonoBehaviour 
{
	public UICarousel carousel;
	public HingeJoint hinge;
	public bool isCounterClockWise = false;
	
	public void OnClick()
	{
		StepHinge();
	}
	
	void StepHinge()
	{
		if (isCounterClockWise == false)
		{
			carousel.StepOnceCW();
		}
		else if (isCounterClockWise == true)
		{
			carousel.StepOnceCCW();
		}
	}
}
