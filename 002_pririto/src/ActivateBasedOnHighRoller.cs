/*
 * Shows or hides target according to HighRollerManager.isEnabled, once at Start and again, after a
 * delay, on each OnHighRollerChange notification.
 */
using UnityEngine;

public class ActivateBasedOnHighRoller : MonoBehaviour {
	
	public GameObject target = null;

	//false to inverse
	public bool state = false;

	public float delay = 0.0f;

	public float showDelay = 0.0f;
	public float hideDelay = 0.0f;

	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHighRollerChange");
	}

	void Start () {
		Change();
	}

	void OnHighRollerChange() {
		this.CancelInvoke();
		// Pending Change calls are cancelled first. showDelay applies when target is about to
		// become active, and hideDelay applies otherwise.
		this.Invoke("Change", HighRollerManager.isEnabled ? (state ? showDelay : hideDelay) : (state ? hideDelay : showDelay) );
	}
	
	void Change ()
	{
		NGUITools.SetActive(target.gameObject, HighRollerManager.isEnabled ? state : !state );
	}
}
