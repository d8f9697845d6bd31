/*
 * Each time the object is enabled, shows the current game's card cost times numberOfCards on its
 * UILabel, so a cost of 50 with 4 cards shows 200.
 */
using UnityEngine;

public class SetCardCost : MonoBehaviour {
    public int numberOfCards = 0;

	void OnEnable()
	{
        UILabel myLabel = GetComponent(typeof(UILabel)) as UILabel;
        int cardCost = BingoApp.Data.GetCurrentGame().CardCost;
        myLabel.text = (cardCost * numberOfCards).ToString(); 
    }
}
