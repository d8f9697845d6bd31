/*
 * Counts a UILabel up to a target at a constant rate, formatting values with
 * SlotsLiteGame.numberFormat between prefixString and suffixString. After startDelay seconds,
 * CountUp moves mStartValue toward the target each frame, and the value it ends on becomes the
 * start of the next count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CountUpLabel : MonoBehaviour 
{
	[SerializeField]
	private UILabel uiLabel;
	public float startDelay = 0; 
	public float countDuration = 2f;			  
	public string prefixString = string.Empty;
	public string suffixString = string.Empty;
	public decimal startValue = 0;
	public decimal mStartValue
	{
		get { return startValue; }
		set { startValue = value; }
	}
	

	public decimal targetValue;
	public bool disableAfterFinished;
	[SerializeField]
	private bool countUpOnEnable = true;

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


	public void OnEnable() 
	{
		if (countUpOnEnable)
		{
			SetText(targetValue);
		}
		else
		{
			UiLabel.text = prefixString + targetValue.ToString(SlotsLiteGame.numberFormat) + suffixString;
		}
	}

	IEnumerator waitSetText(decimal val)
	{
		yield return new WaitForSeconds(startDelay);
		LabelScoreCounter(val);
	}
	
	public void SetText (decimal val)
	{
		// Requests made while this object is inactive are dropped, because coroutines cannot run
		// on it.
		if (!gameObject.activeSelf)
        {
            return;
        }

        StopAllCoroutines();
		
		StartCoroutine(waitSetText(val));
	}

	public void SetTextInstant(decimal amt)
	{
		uiLabel.text = amt.ToString(SlotsLiteGame.numberFormat);
	}
	
	public void SetText(decimal target, decimal countFromValue)
	{
		if (!gameObject.activeSelf)
        {
            return;
        }

        StopAllCoroutines();
		
		UpdateCoinLabel(countFromValue);
		startValue = countFromValue;
		StartCoroutine(waitSetText(target));
	}
	
	private void UpdateCoinLabel(decimal startValue) 
	{  
		UiLabel.text = prefixString + startValue.ToString(SlotsLiteGame.numberFormat) + suffixString;
	}
	
	void LabelScoreCounter(decimal targetValue)
	{
        StartCoroutine(CountUp(targetValue));
	}

	IEnumerator CountUp(decimal targetValue)
	{
		if(countDuration <= 0)
		{
			// A duration of zero or less is replaced by 0.1 seconds in the field itself, which
			// keeps the rate division finite.
			countDuration = 0.1f; 
		}

		// The rate is per second: counting from 0 to 500 over 2 seconds gives 250, which adds
		// about 4.2 in a 1/60 second frame. If the target is not above the start, the loop is
		// skipped.
		decimal incrementPerFrame = (targetValue - mStartValue) / (decimal)countDuration;

		while(mStartValue < targetValue)
		{
			mStartValue += incrementPerFrame * (decimal)Time.deltaTime;
			UpdateCoinLabel(mStartValue);

			yield return null;
		}

		// The last frame usually passes the target, so the value is set to the exact target.
		mStartValue = targetValue;
		UpdateCoinLabel(targetValue);
   }
}
