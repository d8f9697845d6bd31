using UnityEngine;

/// <summary>
/// This simple script allows you to activate an object with a delay.
/// It's useful for animations tied to the NGUITools.SetActive call,
/// making it possible to see some transitions that would otherwise
/// end up working in zero time.
/// </summary>

public class ActivateWithDelay: MonoBehaviour
{
	public float delay = 1f;
	public GameObject target;
	
	private float timer = 0f;
	
	/// <summary>
	/// Disabling this component also hides the target. Enabling it again restarts the full delay.
	/// </summary>
	void OnDisable () { NGUITools.SetActive(target, false); }
	void OnEnable () { timer = delay; }

	void Update ()
	{
		// The countdown stops once the target is active.
		if (target.activeSelf) return;

		timer -= Time.deltaTime;
		
		if (timer <= 0f)
		{
            NGUITools.SetActive(target, true);
		}
	}
}
