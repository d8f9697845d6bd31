/*
 * Cycles a preview of win-pattern icons. Start picks the icon set by room and shows its first
 * entry, then Begin repeats the matching step method every holdDuration seconds; all step methods
 * share index.
 */
using UnityEngine;

/// <summary>
/// Card animator.
/// </summary>
public class CardIconsAnimator : MonoBehaviour 
{	
	public GameObject[] cards;
	public GameObject[] cardsRow;
	public GameObject fullCard;
	public GameObject[] cardsLoteria;
	public UISprite cardBGSprite;

	public float holdDuration = 1.0f;
	private int index = 0;

	void Start() {

		// The WaterWell room hides the whole preview and never starts cycling.
		if (GameRoom.room == GameRoom.Room.WaterWell) {
			gameObject.SetActive(false);
			return;
		}

		cardBGSprite.spriteName = "emptyCardIcon";

		// Cover-all patterns show one full-card icon and never start cycling.
		if (BoardPatterns.WINS == BoardPatterns.COVER_ALL || BoardPatterns.WINS == BoardPatterns.SMALL_BOARD_COVER_ALL)
		{
			NGUITools.SetActive(fullCard,true);
			return;
		}
		else if(GameRoom.room == GameRoom.Room.TowerFall){
			NGUITools.SetActive(cardsRow[index],true);
		}
		else if(GameRoom.room == GameRoom.Room.Loteria){
			cardBGSprite.spriteName = "emptyCardIcon4x4";
			NGUITools.SetActive(cardsLoteria[index],true);
		}
		else
		{
			NGUITools.SetActive(cards[index],true);
		}
		
		Begin();
	}

	void Begin(){
		//	Game room select beginnings
		if (GameRoom.room == GameRoom.Room.TowerFall) {
			// A start delay of 0 means the first step runs without waiting, so entry 0 gives way
			// to entry 1 at once.
			this.InvokeRepeating ("ShowNextRow", 0, holdDuration);
		} else if(GameRoom.room == GameRoom.Room.Loteria) {
			this.InvokeRepeating ("ShowNextLoteria", 0, holdDuration);
		} else {
			this.InvokeRepeating ("ShowNext", 0, holdDuration);
		}
	}
	
	void ShowNext() {
		// A single icon stays shown as it is.
		if (cards.Length == 1) {
			return;
		}
		NGUITools.SetActive(cards[index],false);
		
		// HighStakes wraps one step early, so the last card never shows: with 5 cards, index runs
		// 0 to 3.
		if(index >= cards.Length-1 
		   || (GameRoom.room == GameRoom.Room.HighStakes && index >= cards.Length-2))
		{
			index = -1;		//	remind us to go back to the first card
		}
		
		++index;
		
		NGUITools.SetActive(cards[index],true);
	}

	void ShowNextRow() {
		if (cardsRow.Length == 1) {
			return;
		}

		NGUITools.SetActive(cardsRow[index],false);
		
		if(index >= cardsRow.Length-1)
		{
			index = -1;		//	remind us to go back to the first card
		}
		
		++index;
		
		NGUITools.SetActive(cardsRow[index],true);
	}

	void ShowNextLoteria() {
		if (cardsLoteria.Length == 1) {
			return;
		}
		
		NGUITools.SetActive(cardsLoteria[index],false);
		
		if(index >= cardsLoteria.Length-1)
		{
			index = -1;		//	remind us to go back to the first card
		}
		
		++index;
		
		NGUITools.SetActive(cardsLoteria[index],true);
	}
}
