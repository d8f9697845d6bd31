using UnityEngine;

/// <summary>
/// Fades this object to fadeToAlpha, either on request or automatically on enable, optionally after
/// a delay. When the tween finishes, Hide either deactivates the object or, if only
/// fadeOutThenFadeBackIn is set, tweens it back to full alpha.
/// </summary>
public class FadeOutWhenTriggered : MonoBehaviour
{
	public float fadeToAlpha;
	public float fadeTime = 1f;
	public bool onlyRunOnce;
	private bool ranAlready = false;
	public float delay;
	public bool autoFadeOutOnActivate;
	public bool fadeOutThenFadeBackIn;
	public bool disableWhenComplete = true;
	
	private void OnEnable()
	{
		if(autoFadeOutOnActivate)
		{
			FadeOut();
		}
	}
	
	public void FadeOut()
	{
		if(onlyRunOnce && ranAlready)
		{    
			return;
		}
		
		// A zero delay fades at once. Otherwise any earlier scheduled fade is cancelled and the
		// fade is rescheduled.
		if(delay == 0f)
		{
			FadeOutNow();	
		}else
		{
			CancelInvoke();
			Invoke("FadeOutNow", delay);
		}
	}
	
	public void FadeOutNow()
	{
		// A delayed call that arrives after the object was deactivated does nothing and leaves
		// ranAlready unchanged.
		if(!gameObject.activeSelf)
		{
		    return;
		}
		
		ranAlready = true;
		
		UIWidget widg = gameObject.GetComponent<UIWidget>();
		
		if(widg != null)
		{
			// Starts the widget from full alpha before the tween starts.
			widg.alpha = 1f;	
		}
		
		TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);
		
		// The finish callback is needed only when something must happen after the fade. Otherwise
		// the tween ends at fadeToAlpha.
		if(disableWhenComplete || fadeOutThenFadeBackIn)
		{
			tween.callWhenFinished = "Hide";
			tween.eventReceiver = gameObject;
		}
	}
	
	void Hide()
	{   
		// disableWhenComplete takes priority, so setting both flags deactivates the object without
		// fading back in.
		if(disableWhenComplete)
		{
			NGUITools.SetActive(gameObject, false);
		}else if(fadeOutThenFadeBackIn)
		{
			FadeIn();	
		}
	}
	
	void FadeIn()
	{
		if(disableWhenComplete || fadeOutThenFadeBackIn)
		{
			UIWidget widg = gameObject.GetComponent<UIWidget>();
			
			TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeTime, 1f);	
			// Clearing the callback stops Hide from running again when the fade-in finishes.
			tween.callWhenFinished = string.Empty;
		}
	}
	
	private void CancelFadeOut()
	{
		CancelInvoke();
	} 
}
