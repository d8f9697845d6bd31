/*
 * Each physics step, turns rotationalTarget about Y by tiltAngle times the item's sideways offset
 * over the carousel radius. For example, tiltAngle 30 with the offset equal to the radius gives
 * -30 degrees.
 */
using UnityEngine;

public class UICarouselItemTiltAngle : MonoBehaviour
{
	public UICarousel carousel;
	public Transform rotationalTarget;
	public Camera cam;
	public float tiltAngle = 30f;
	public float damping = 60f;
	
	void FixedUpdate()
	{
		CalculateRotation();
	}
	
	void CalculateRotation()
	{
		float radius = carousel.radius;
		float xDel = base.transform.parent.position.x - this.transform.position.x;
		float t = xDel / radius;

		rotationalTarget.localRotation = Quaternion.Euler(new Vector3(0f, -(tiltAngle*t), 0f));
	}
}
