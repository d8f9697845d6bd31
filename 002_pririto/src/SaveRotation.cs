using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a hinge about its y axis with a tween and keeps the angle it reached, so a hinge of the
/// same name starts there again after a scene load.
/// </summary>
public class SaveRotation : MonoBehaviour
{
	private static readonly Dictionary<string, float> savedAngles = new Dictionary<string, float>();

	public float duration = 0.5f;

	private void Awake()
	{
		float angle;
		if (savedAngles.TryGetValue(name, out angle))
		{
			transform.localRotation = Quaternion.Euler(0f, angle, 0f);
		}
	}

	public void RotateHinge(float angle)
	{
		float target = transform.localRotation.eulerAngles.y + angle;
		savedAngles[name] = target;
		TweenRotation.Begin(gameObject, duration, Quaternion.Euler(0f, target, 0f));
	}
}
