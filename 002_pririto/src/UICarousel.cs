/*
 * Arranges its child transforms evenly around a circle and turns them with a physics HingeJoint.
 * The joint's spring snaps the hinge to the nearest of the evenly spaced stops. Reposition
 * collects the children, derives the radius from their total width when autoRadius is set, and
 * places each one at its angle. Update then hides items past a depth cutoff, records the spin
 * direction, and engages or releases the spring according to hinge speed and dragging. isDragging,
 * hasStepped and hasTweened are shared by press handling, Update and the step methods so that only
 * one spring target is in force at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICarousel : MonoBehaviour 
{
	private const float PI = 3.14159f;
	
	private bool hasStepped = false;
	private bool isDragging = false;
	
	public HingeJoint hingeJoint;
	public bool repositionNow = false;
	public float alphaFocus = 0f;
	public SaveRotation hingeTween;
	private bool hasTweened = false;
	private float _hideZ = 0f;
	private float _hideZPercentage = 0f;
	private static float lastStopRotation = 0;
	
	private List<Transform> list = new List<Transform>();
	
	public enum DIRECTION
	{
		LEFT = 0,
		RIGHT,
	};
	
	public List<Transform> CarouselList
	{
		get
		{
			return list;
		}
	}
	
	public float widthPadding = 1f;
	public float radius = 1f;
	public bool autoRadius = true;
	public float hideZPercentage = 50f;
	public float springSnapVelocity = 60f;
	public float springCutOffVelocity = 2f;
	public float springSnapAtVelocity = 12f;
	public float nonDragSpringStrength = 60f;
	public bool sortDepth = true;
	public bool alphaFading = true;
	public float alphaTransparency = 1f;
	public bool adjustTilt = true;
	public float iconTiltAngle = 30f;
	public DIRECTION carouselSpringDirection = DIRECTION.RIGHT;

	public float ItemCount
	{
		get
		{
			return transform.childCount;
		}
	}
	
	public float StopAngle
	{
		get
		{
			// For example, 8 children give stops 45 degrees apart. The count is read from
			// childCount, not from the cached list.
			return 360f / ItemCount;
		}
	}
	
	public float HingeAngle
	{
		get
		{
			return hingeJoint.transform.localRotation.eulerAngles.y;
		}
	}
	
	public int SpinDirection
	{
		get
		{
			return (int)Mathf.Sign(hingeJoint.rigidbody.angularVelocity.y);
		}
	}
	
	public float HingeVelocity
	{
		get
		{
			return hingeJoint.velocity;
		}
	}
	
	public bool FreeSpinning
	{
		get
		{
			if (!isDragging && !hasStepped && !hasTweened)
			{
				return true;
			}
			
			return false;
		}
	}
	
	void Start ()
	{
		Reposition();
		UIEventListener.Get(hingeJoint.gameObject).onPress += OnHingePress;
	}
	
	public void OnHingePress(GameObject sender, bool isPressed)
	{
		isDragging = isPressed;
		
		if (isDragging)
		{
			hasStepped = false;
		}

		// On release a slow hinge snaps straight away; a faster one keeps spinning until Update
		// catches it in the snap window.
		if (!isDragging && !hasStepped && !hingeJoint.useSpring)
		{
			if (Mathf.Abs(hingeJoint.velocity) <= springSnapAtVelocity)
			{
				SpringHingeAtPosition(GetClosestStop(HingeAngle), nonDragSpringStrength);
			}
		}
	}
	
	void Update()
	{
		if (HingeVelocity > 0)
		{
			carouselSpringDirection = DIRECTION.RIGHT;
		}
		
		if (HingeVelocity < 0)
		{
			carouselSpringDirection = DIRECTION.LEFT;
		}
		
		if (list.Count > 0)
		{
			HideZ();
		}
		
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
		
		if (!isDragging)
		{
			// Once a sprung hinge has slowed below the cutoff but still moves, the spring is
			// released. After an initial tween, one more snap is applied to land exactly on a
			// stop.
			if (hingeJoint.useSpring
				&& Mathf.Abs(hingeJoint.velocity) <= springCutOffVelocity
				&& Mathf.Abs(hingeJoint.velocity) > 0)
			{
				hasStepped = false;
				hingeJoint.useSpring = false;
				if (hasTweened)
				{
					hasTweened = false;
					SpringHingeAtPosition(GetClosestStop(HingeAngle), springSnapVelocity);
				}
			}
			else if (!hasStepped && !hingeJoint.useSpring 
				&& Mathf.Abs(hingeJoint.velocity) <= springSnapAtVelocity
				&& Mathf.Abs(hingeJoint.velocity) >= springCutOffVelocity)
			{
				SpringHingeAtPosition(GetClosestStop(HingeAngle), springSnapVelocity);
			}
		}
	}
	
	void OnTweenComplete()
	{
		SpringHingeAtPosition(GetClosestStop(HingeAngle), nonDragSpringStrength);
	}
	
	public void InitialHingeTween(int stepCount)
	{
		if (hingeTween == null)
		{
			return;
		}
		
		hasTweened = true;
		hingeTween.RotateHinge(StopAngle * stepCount);
	}
	
	public void Reposition()
	{
		list.Clear();
		
		for (int i=0; i<transform.GetChildCount(); ++i)
		{
			Transform t = transform.GetChild(i);
			list.Add(t);
		}
		
		if (list.Count <= 0) return;

        float offset = 360f / list.Count;

        // Total ring width is the scaled collider width plus padding on both sides, times the item
        // count. For example, 8 items of width 100 with padding 1 give 816, and radius = 816 / 2π
        // ≈ 129.9, so the ring's circumference matches that width.
        float mWidth = transform.lossyScale.x * list[0].localScale.x * list.Count * (2f * widthPadding + list[0].transform.GetComponent<BoxCollider>().size.x);
	
		if (autoRadius)
		{
			radius = mWidth / (PI * 2f);
		}
		
		_hideZ = radius * (hideZPercentage / 100f);
		_hideZPercentage = hideZPercentage;

		for (int i = 0; i < list.Count; ++i)
		{
			list[i].localPosition = Vector3.zero;
			list[i].localRotation = Quaternion.Euler(0f, -(offset * i), 0f);
			// Translate moves along the item's own rotated axis, so each item ends radius units
			// out from the centre at its angle.
			list[i].Translate(0f, 0f, -radius);
		}
	}
	
	void HideZ()
	{
		if (_hideZPercentage != hideZPercentage)
		{
			_hideZ = _hideZ = radius * (hideZPercentage / 100f);
			_hideZPercentage = hideZPercentage;
		}
		
		if (hingeJoint.transform.hasChanged)
		{
			for (int i=0; i<list.Count; i++)
			{
				// An item stays active only while its world z lies more than _hideZ below the
				// carousel's z. This runs only when the hinge transform reports a change.
				NGUITools.SetActive(list[i].gameObject, (list[i].position.z < gameObject.transform.position.z - _hideZ ? true : false));
			}
		}
	}

	public void SpringHingeAtPosition(float stopAngle, float springStrength)
	{
		hingeJoint.useSpring = true;
		JointSpring hjs = hingeJoint.spring;
        hjs.targetPosition = stopAngle;
		hjs.spring = springStrength;
		hingeJoint.spring = hjs;
		hasStepped = true;
	}
	
	/// <summary>
	/// Returns the first multiple of StopAngle whose half-step window extends past angle. With
	/// StopAngle 45, an angle of 100 gives 90, and 350 runs off the loop and gives 360.
	/// </summary>
	private float GetClosestStop(float angle)
	{
		float offset = StopAngle / 2f;
		
		float i = 0;
		for (; i < 360;  i += StopAngle)
		{
			if (i + offset > angle)
			{
				lastStopRotation = i;
				return i;
			}
		}
		
		lastStopRotation = i;
		return i;
	}

	public void StepOnceCW()
	{
		// The wrap to 0 keeps the target in (0, 360]; a closest stop of 315 steps to 360, and 360
		// steps to 45.
		float nextStop = GetClosestStop(HingeAngle);
		
		if (nextStop >= 360)
		{
			nextStop = 0;
		}
		
		hingeJoint.useSpring = true;
		nextStop += StopAngle;
		JointSpring hjs = hingeJoint.spring;
		hjs.targetPosition = nextStop;
		hjs.spring = nonDragSpringStrength;
		hingeJoint.spring = hjs;
		hasStepped = true;
	}
	
	public void StepOnceCCW()
	{
		// Both checks keep the target in (0, 360]; a closest stop of 0 steps to 315, and 45 steps
		// to 0, which becomes 360.
		float nextStop = GetClosestStop(HingeAngle);
		
		if (nextStop <= 0)
		{
			nextStop = 360;
		}
		
		hingeJoint.useSpring = true;
		nextStop -= StopAngle;
		
		if (nextStop <= 0)
		{
			nextStop = 360;
		}
		
		JointSpring hjs = hingeJoint.spring;
		hjs.targetPosition = nextStop;
		hjs.spring = nonDragSpringStrength;
		hingeJoint.spring = hjs;
		hasStepped = true;
	}
}
