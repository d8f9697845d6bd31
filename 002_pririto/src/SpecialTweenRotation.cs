using UnityEngine;

/// <summary>
/// Tween the object's rotation.
/// </summary>

public class SpecialTweenRotation : UITweener
{
	/// <summary>
	/// Tween the value.
	/// </summary>

	public Vector3 from, to;

	/// <summary>
	/// Filled on first access so later reads skip the transform lookup.
	/// </summary>
	Transform mTrans;

	/// <summary>
	/// CachedTransform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Rotation of the object.
	/// </summary>

	public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { 
	// Each Euler axis is lerped on its own, so a tween from 350 to 10 degrees turns the long way
	// through 180 instead of 20 degrees.
	cachedTransform.localRotation = Quaternion.Euler(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor));
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public SpecialTweenRotation Begin (GameObject go, float duration, Quaternion rot)
	{
		SpecialTweenRotation comp = UITweener.Begin<SpecialTweenRotation>(go, duration);
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot.eulerAngles;

		// With zero or negative duration the end pose is applied at once and the tweener disabled,
		// so nothing animates afterwards.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
