using UnityEngine;

/// <summary>
/// used in the smart windows manager to display how many credits were gained from a slot win. 
/// 
/// </summary>
public class CreditsGainMessage : MonoBehaviour 
{
    /// <summary>
    /// NGUI label used to display the number
    /// </summary>
    public UILabel label;
	
	public UILabel extraMessage;
	
	/// <summary>
	/// how long the message stays visible; raised in Awake to the longest duration of the child tweens
	/// </summary>
	[HideInInspector]
	public float duration = 1f;

	public void Awake()
	{
		// Includes inactive-free children only; duration never drops below its starting 1s.
		UITweener[] tweeners = transform.GetComponentsInChildren<UITweener>();
		
		for(int i = 0; i < tweeners.Length; i++)
		{
			if(tweeners[i].duration > duration)
			{
				duration = tweeners[i].duration;
			}
		}
		
		if(extraMessage != null)
		{
			extraMessage.text = string.Empty;
		}
	}

    /// <summary>
    /// called when gameObject.SetActive(true) is used
    /// </summary>
    public void OnEnable()
    {
        // Restarts the hide timer on every enable so a re-shown message gets its full duration.
        CancelInvoke();
        Invoke("HideSelf", duration);
    }

    /// <summary>
    /// disables the game object by calling SetActive(false)
    /// </summary>
    void HideSelf()
    {
        NGUITools.SetActive(gameObject, false);
		
		if(extraMessage != null)
		{
			extraMessage.text = string.Empty;
		}
    }

    /// <summary>
    /// set the number to be displayed with NGUI's UILabel.text = val.ToString();
    /// </summary>
    /// <param name="val">
    /// A <see cref="System.Single"/> : the amount to be displayed
    /// </param>
    public void SetValue(float val)
    {
        // The float is formatted with the shared game number format, not a plain ToString.
        label.text = val.ToString(SlotsLiteGame.numberFormat);
    }
	
	/// <summary>
	/// display an extra message (like bonus game text)
	/// </summary>
	/// <param name="msg"></param>
	public void SetExtraMessage(string msg)
	{
		if(extraMessage != null)
		{
			extraMessage.text = msg;
		}
	}
	
	public void close()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
