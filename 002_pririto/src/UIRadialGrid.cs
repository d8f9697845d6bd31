using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays its active children out on a circle, like UIGrid does on rows: child i sits at
/// startAngle minus i steps of 360/count degrees, radius from the centre, and is turned to face
/// out (so wheel wedges fan round the middle with radius 0).
/// </summary>
public class UIRadialGrid : MonoBehaviour
{
	public float radius = 0f;
	public float startAngle = 90f;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
				children.Add(t);
		}
		if (children.Count == 0)
			return;
		float step = 360f / children.Count;
		for (int i = 0; i < children.Count; i++)
		{
			float angle = startAngle - i * step;
			float rad = angle * Mathf.Deg2Rad;
			Transform t = children[i];
			t.localPosition = new Vector3(Mathf.Cos(rad) * radius, Mathf.Sin(rad) * radius, t.localPosition.z);
			t.localRotation = Quaternion.Euler(0f, 0f, angle - 90f);
		}
	}
}
