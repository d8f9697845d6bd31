/*
 * Animates a UILabel's number toward a target value. The TickTo overloads store target, format,
 * options and an optional start delay, then StartTickTo either sets the text at once or runs the
 * CountUp coroutine, which raises _currentValue each frame and rewrites the label. SetText makes
 * current and target equal, and OnEnable restarts a tick left unfinished, since coroutines stop
 * when the object goes inactive.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class TickUpLabel : MonoBehaviour 
{
	public enum TickOptions
	{
		TickTo,
		TickUpOnly,
		TickDownOnly,
		Instant,
	}

	[SerializeField] private float countDuration = 2f;

	private UILabel _Label;
	private decimal _currentValue;
	private decimal _targetValue;
	
	private string format = "#,##0";
	private TickOptions tickOptions = TickOptions.TickUpOnly;

	private float delay = 0;

	public bool useMetricDisplay = false;
	
	[SerializeField] string prefix = string.Empty;
	[SerializeField] string suffix = string.Empty;

	private UILabel Label {
		get {
			if (null == _Label){
				_Label = GetComponent<UILabel>();
			}
			return _Label;
		}
	}

	private float CountUpStartTime = 0;
	private float CountUpEndTime = 0;

	/// <summary>
	/// Tick duration, shortened to a quarter when targetValue - currentValue is less than 100.
	/// </summary>
	private float ScaledTickDuration { 
		get {
			// Example with countDuration 2: 0 to 50 differs by less than 100 and takes 0.5 s,
			// while 0 to 1000 takes 2 s.
			float scale = (System.Math.Abs(_targetValue - _currentValue) < 100) ? .25f : 1; 
			return countDuration * scale;
		} 
	}

	void OnEnable ()
	{
			if (_currentValue != _targetValue) {
					StartTickTo ();
			}       
	}
	
	public void TickTo(decimal toValue, string numberFormat, TickOptions options = TickOptions.TickUpOnly)
	{
		_targetValue = toValue;
		format = numberFormat;
		tickOptions = options;

		StartTickTo ();
	}

	public void TickTo (decimal toValue, string numberFormat, float startDelay, TickOptions options = TickOptions.TickUpOnly)
	{
		delay = startDelay;
		TickTo (toValue, numberFormat, options);
	}
	
	/// <summary>
	/// Shows fromValue immediately, so the count starts from it rather than from the last displayed
	/// value.
	/// </summary>
	public void TickTo(decimal toValue, decimal fromValue, string numberFormat, float startDelay, TickOptions options = TickOptions.TickUpOnly)
	{
		SetText (fromValue, numberFormat);
		delay = startDelay;
		TickTo (toValue, numberFormat, options);			
	}

	private void StartTickTo ()
	{
			// On an inactive object nothing starts; the target is kept and OnEnable picks it up.
			if (!gameObject.activeInHierarchy) {
					return;
			}
		
			// TickTo and TickUpOnly both run CountUp; TickDownOnly reaches the default and changes
			// nothing.
			switch (tickOptions) {
			case TickOptions.TickTo:
					StopAllCoroutines ();
					StartCoroutine (CountUp (_targetValue, format));
					break;
			case TickOptions.TickUpOnly:
					StopAllCoroutines ();
					StartCoroutine (CountUp (_targetValue, format));
					break;
			case TickOptions.Instant:
					StopAllCoroutines ();
					SetText (_targetValue, format);
					break;
			default:
					break;
			}
	}
	
	public void SetText(decimal targetValue, string numberFormat)
	{
		_currentValue = targetValue;
		_targetValue = _currentValue;

		UpdateLabel(targetValue, numberFormat);
	}


	private void UpdateLabel(decimal targetValue, string numberFormat)
	{
		if (!useMetricDisplay) {
				Label.text = prefix + targetValue.ToString (numberFormat);
		} else {
				Label.text = prefix + MetricSystem.ConvertCurrencyToMetric(targetValue, 2, 2, 2, 10);
		}
	}

	IEnumerator CountUp(decimal targetValue, string numberFormat)
	{
			CountUpStartTime = Time.time;
			CountUpEndTime = CountUpStartTime + delay + ScaledTickDuration;

			if (delay > 0) 
			{
					yield return new WaitForSeconds (delay);
			}

			// A rate per second, scaled by deltaTime below: 0 to 1000 over 2 s is 500 per second,
			// so a 0.02 s frame adds 10.
			decimal incrementPerFrame = (targetValue - _currentValue) / (decimal)ScaledTickDuration;
			
			// A target at or below the current value skips the loop and is shown straight away
			// after it.
			while (_currentValue < targetValue) 
			{

					decimal realIncrement = incrementPerFrame * (decimal)Time.deltaTime;
					if ((_currentValue + realIncrement) >= targetValue) 
					{
							_currentValue = targetValue;

							UpdateLabel (_currentValue, numberFormat);
							yield return null;
							break;
					}
					
					_currentValue += realIncrement;
					UpdateLabel (_currentValue, numberFormat);
					yield return null;
			}
			

			_currentValue = targetValue;
			// The delay is cleared only here, so a delay given to one call stays for later calls
			// until a count finishes.
			delay = 0;

		CountUpStartTime = 0;
	CountUpEndTime = 0;
			
			UpdateLabel (targetValue, numberFormat);
	
	}

	/// <summary>
	/// Returns the whole planned span, delay plus tick duration, while a count runs, and 0 once it
	/// has finished.
	/// </summary>
	public float GetCountUpTimeLeft ()
{
		return CountUpEndTime - CountUpStartTime;
	}

}
