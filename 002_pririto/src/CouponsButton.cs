/*
 * Shows the player's coupon count on a badge. UpdateCounter writes the count, or blanks the label
 * when it is zero, and switches the numberBG child on or off only when the count differs from the
 * previous call.
 */
using UnityEngine;

public class CouponsButton : MonoBehaviour {
    public GameObject amountLabel;
    public UILabel titleLabel;
	private int frameSkipper = 0;
	/// <summary>
	/// A count is never -1, so the first call with coupons present always sets the badge
	/// visibility.
	/// </summary>
	private int previousValue = -1;

	void Start() {
		// initial state
		amountLabel.GetComponent<UILabel>().text = string.Empty;
	}

	public void UpdateCounter() {
		// Returns early until the app's data handler exists. Nothing is shown before that.
		if(App.DataHandler == null) {
			return;
		}
        if( App.Player.coupons != null ) {
            // check coupon current amount
            int currentAmount = App.Player.coupons.Count;
            // display only positive numbers
            if( currentAmount != 0 ) {
                amountLabel.GetComponent<UILabel>().text = currentAmount.ToString();
                if( currentAmount != previousValue ) {
                    repositionButton( true );
                }
                previousValue = currentAmount;
            } else {
                amountLabel.GetComponent<UILabel>().text = string.Empty;
                if( currentAmount != previousValue ) {
                    repositionButton( false );
                }
                previousValue = currentAmount;
            }
        }
	}

    private void repositionButton( bool show ) {
        if( show ) {
            NGUITools.SetActive( transform.FindChild( "numberBG" ).gameObject, true );
        } else {
            NGUITools.SetActive( transform.FindChild( "numberBG" ).gameObject, false );
        }
    }
}
