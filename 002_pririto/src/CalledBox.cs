/*
 * Shows one number in two labels and keeps a checked flag, showing the check label's object only
 * while that flag is set.
 */
using UnityEngine;

public class CalledBox:MonoBehaviour {

	public UILabel checkSprite;
	public UILabel numberLabel;
	private bool check;

	public void init(int num)
	{
		setNumber ( num );
		// Forcing hides the check object even though the flag starts false, so every newly set up
		// box starts unchecked and hidden.
		clearCheck ( true );
	}
	
	public void setNumber( int num )
	{
		if ( numberLabel ) {
			numberLabel.text = num.ToString();
			checkSprite.text = num.ToString();
		}
	}
	
	public bool isChecked()
	{
		return check;
	}
	
	public void setCheck()
	{
		if ( check ) 
			return;
		check = true;
		
		NGUITools.SetActive(checkSprite.gameObject, true);
	}
	
	public void clearCheck( bool force = false)
	{
		if ( !force && !check )
			return;
		
		check = false;
		
		NGUITools.SetActive(checkSprite.gameObject, false);
	}
}
