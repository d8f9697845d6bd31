using UnityEngine;

public class LimitIntLabelTextSize : MonoBehaviour {
	
	public UILabel label;
	public Vector2 labelSize = new Vector2(33.1f,33.1f);
	public int maxWidth = 60;
	public int digitsToShrink = 3;

	// Use this for initialization
	void Start () {
	
		checkLabelDigits();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Counts only the digits in the label. More than digitsToShrink of them turns on shrink-to-fit
	/// at maxWidth; otherwise the label goes back to its fixed scale.
	/// </summary>
	public void checkLabelDigits()
	{
		string digits = intString(label.text);
		// Convert.ToInt32 throws on a digit run too large for an int, e.g. 11 or more digits.
		int val = digits.Length > 0 ? System.Convert.ToInt32(digits) : 0;
		
		int digitcount = 0;
			
		// A value of 0 counts as zero digits, so it never shrinks.
		for (int maxval = val; maxval > 0; maxval /= 10)
			digitcount++;

		if (digitcount>digitsToShrink) 
		{
			label.lineWidth = maxWidth;
			label.shrinkToFit = true;
		} else 
		{
			label.shrinkToFit = false;
			label.lineWidth = 0;
			label.gameObject.transform.localScale = new Vector3(labelSize.x, labelSize.y, 1f);
		}
	}
	
	/// <summary>
	/// to help find the digits again
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="text">Text.</param>
	private string intString( string text)
	{
		string temp = string.Empty;
		for(int i=0; i < text.Length; i++)
		{
			if(char.IsDigit(text[i]))
			{
				temp += text[i];
			}
		}
		return temp;
	}
}
