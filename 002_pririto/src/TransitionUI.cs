/*
 * Shows a transition overlay that outlives a scene load and then removes itself. Either loading
 * notification may activate it. Activation marks the object DontDestroyOnLoad and shows target.
 * After the next level loads, the panels fade out and the objects shrink, and the object destroys
 * itself selfDestructTime seconds later.
 */
using UnityEngine;

public class TransitionUI : MonoBehaviour
{
	public GameObject target;
	public UIPanel[] panelsToFadeOut;
	public Transform[] objectsToScaleOut;
	public bool machineToMachine = false;
	
	private bool isActivated = false;
	public float selfDestructTime = 4f;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMenuLoadingSoon");
	}
	
	void OnLevelLoadingSoon(Notification n)
	{
		// Level loads activate only when the notification carries no data, unless machineToMachine
		// is set, which accepts any data.
		if(n.data != null && machineToMachine == false)
			return;
		
		DontDestroyOnLoad(gameObject);
		isActivated = true;
		NGUITools.SetActive(target, true);
	}
	
	void OnMenuLoadingSoon(Notification n)
	{
		// Menu loads mirror the level case: a null-data notification is ignored only when
		// machineToMachine is set.
		if(n.data == null && machineToMachine == true)
			return;
					
		DontDestroyOnLoad(gameObject);
		isActivated = true;
		NGUITools.SetActive(target, true);
	}
	
	void OnLevelWasLoaded()
	{		
		if(isActivated == false)
			return;
		
		// Without isActivated, copies that never received a notification would fade and destroy
		// themselves on every level load.
		Invoke("Destroy", selfDestructTime);
		
		foreach(UIPanel panel in panelsToFadeOut)
		{
			if(panel != null)
			{
				TweenAlpha ta = TweenAlpha.Begin(panel.gameObject, 1f, 0f);
				ta.delay = 0.25f;
			}	
		}
		
		foreach(Transform trans in objectsToScaleOut)
		{
			if(trans != null)
			{
				TweenScale ts = TweenScale.Begin(trans.gameObject, 0.66f,  new Vector3(0.005f,0.005f,0.005f));
				ts.delay = 0.25f;
				ts.method = UITweener.Method.EaseIn;
			}	
		}
	}
	
	void Destroy()
	{
		NGUITools.Destroy(gameObject);
	}
}
