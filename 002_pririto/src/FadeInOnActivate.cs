using UnityEngine;

/// <summary>
/// On enable, sets the widget's or panel's alpha to zero and tweens it to fadeToAlpha over
/// fadeTime, either at once or after delay. With runOnce set, the fade is skipped once it has run.
/// </summary>
public class FadeInOnActivate : MonoBehaviour
{
	public float fadeToAlpha = 1f;
	public float fadeTime = 1f;
	public float delay;
	public bool runOnce;
	private bool ranAlready;
	private UIWidget widget;
	private UIWidget panel;
	
	void OnEnable()
	{
		if(runOnce && ranAlready)
			return;
		
		// Alpha is reset before the tween starts, so TweenAlpha drives alpha up from zero.
		widget = gameObject.GetComponent<UIWidget>();
		
		if(widget != null)
		{
			widget.alpha = 0f;
		}else
		{
			UIPanel uiPanel = gameObject.GetComponent<UIPanel>();
			
			if(uiPanel != null)
			{
				uiPanel.alpha = 0f;
			}
		}
		
		if(delay == 0f)
		{
			FadeIt();	
		}else
		{
			// Cancelling first means re-enabling during the delay schedules only one FadeIt.
			CancelInvoke();
			Invoke("FadeIt", delay);
		}
	}
	
	void FadeIt()
	{
		// The flag is set when the fade starts, not when it is scheduled, so disabling during the
		// delay allows another attempt.
		ranAlready = true;
		TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);
	}
}
