/*
 * Animates a UILabel from a start value to a target value with an iTween ValueTo, formatting each
 * step with formatString between prefixString and suffixString. Enabling the object starts a count
 * to targetValue, or shows the target at once when countUpOnEnable is off. A count waits
 * startDelay seconds in a coroutine before the tween begins, and startValue then moves to the
 * target so the next count continues from there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CountUpFormatLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel uiLabel;
	public float startDelay = 0; 
	public float countDuration = 2f;			  
	public string prefixString = string.Empty;
	public string formatString = string.Empty;
	public string suffixString = string.Empty;
	public decimal startValue = 0;
	public decimal targetValue;
	public bool disableAfterFinished;
	[SerializeField]
	private bool countUpOnEnable = true;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutExpo;


	/// <summary>
	/// Falls back to the UILabel on this object, adding one if none exists.
	/// </summary>
	public UILabel UiLabel {
		get {
			if (null == uiLabel) {
				uiLabel = gameObject.GetComponent<UILabel> () as UILabel;
				if (uiLabel == null) {
					uiLabel = gameObject.AddComponent<UILabel> () as UILabel;
				}
			}
			return uiLabel;
		}
	}
	
	void Update () {

	}

	IEnumerator waitSetText(decimal val)
	{
		yield return new WaitForSeconds(startDelay);
		LabelScoreCounter(val);
	}
	
	public void SetText (decimal val, bool instant = false)
	{
		if (instant)
		{
			uiLabel.text = val.ToString(formatString);
			return;
		}
	
		StartCoroutine(waitSetText(val));
	}
	
	public void SetText(decimal target, decimal newStartValue)
	{
		// Stops any pending delayed start and any running tween on this object, so the new count
		// cannot overlap an old one.
		StopAllCoroutines();
		iTween.Stop(gameObject);
		UpdateCoinLabel((double)newStartValue);
		startValue = newStartValue;
		StartCoroutine(waitSetText(target));
	}
	
	private void UpdateCoinLabel(double startValue) 
	{  
		UiLabel.text = prefixString + startValue.ToString(formatString) + suffixString;
	}
	
	void LabelScoreCounter(decimal targetValue)
	{
		Hashtable props = new Hashtable() {
			{"from",(double)startValue},
			{"to",(double)targetValue},
			{"onupdatetarget",gameObject},
			{"onupdateparams",(double)startValue},
			{"onupdate","UpdateCoinLabel"},
			{"time",countDuration},
			{"EaseType",easeType}
		};
		
		iTween.ValueTo(gameObject, props);
		startValue = targetValue;
	}
	
	public void OnEnable()
	{
		if (countUpOnEnable)
		{
			SetText(targetValue, false);
		}
		else
		{
			UiLabel.text = prefixString + targetValue.ToString(formatString) + suffixString;
		} 
	}
}
