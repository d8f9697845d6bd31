/*
 * Prices a bingo card purchase into its labels. On click it starts play and posts a PlayBingoCards
 * notification carrying the card counts and multiplier index.
 */
using System.Collections;

using UnityEngine;

public class buyCard : MonoBehaviour
{
	public bool onlyUpdateDisplay;

	public UILabel[] priceLabels;
	public int numberOfCards = 1;
	public int numberOfHiddenCards = 1;
	public bool updateOnEnable = true;
	public bool processClick = true;

	private int cachedCardCost = 0;
	private int megaCardMulIndex = 0;
	public GameObject activeGroup;
	public GameObject inactiveGroup;

	void OnEnable()
	{
		if (updateOnEnable)
		{
			UpdateCardSelection();
		}
	}
	
	void OnClick()
	{
		if(processClick)
		{
			ProcessClick();
		}
	}
	
	public void UpdateCardSelection(int megaCardIndex = 0)
	{
		megaCardMulIndex = megaCardIndex;
		// Hidden cards are priced together with the visible ones: 2 cards plus 1 hidden costs
		// TotalCost(3, index). ProcessClick checks credits against this cached value.
		cachedCardCost = BingoApp.Data.GetCurrentGame().TotalCost(numberOfCards+numberOfHiddenCards,megaCardMulIndex);
		
		for(int i = 0; i < priceLabels.Length; ++i)
		{
			priceLabels[i].text = cachedCardCost.ToString("#,##0");
		}

		NGUITools.SetActive(activeGroup,true);
		NGUITools.SetActive(inactiveGroup,false);
	}

	private void ProcessClick(){
		if(App.Player == null) {
			return;
		}
		
		decimal playerCredits = App.Player.credits;
		
		// With onlyUpdateDisplay set, the credit check and Play are skipped, but the notification
		// is still posted.
		if(onlyUpdateDisplay == false)
		{
			if (playerCredits < cachedCardCost) {
				// Too few credits ends here without posting anything.
				return;
			}
			LocationsController.Play(numberOfCards);
			
			if(BingoStoreController.Instance != null)
			{
				BingoStoreController.Instance.hideInGameContents();
			}
		}
		
		NotificationCenter.DefaultCenter.PostNotification(new Notification(this,
		                                          "PlayBingoCards",
		                                          new Hashtable(){
			{"numOfCards", numberOfCards},
			{"hiddenCards", numberOfHiddenCards},
			{"megaCardMulIndex", megaCardMulIndex}
		}));
	}
}
