/*
 * Tracks one mega card wheel that stays locked until the bingo count reaches its threshold. With
 * threshold 3, 2 bingos change nothing and 3 unlock it, and it stays unlocked until
 * setInitialWheelUI resets it.
 */
using UnityEngine;

public class MegaCardsGameWheel : MonoBehaviour {
	[SerializeField] private UILabel bingoNumLabel;
	[SerializeField] private UISprite wheelSprite;
	[SerializeField] private Color wheelDisabledColor;
	[SerializeField] private GameObject tickObject;
	
	private int bingoNumUnlocked;
	private bool unlocked;
	
	public void setInitialWheelUI(int bingoNum){
		bingoNumUnlocked = bingoNum;
		bingoNumLabel.text = bingoNumUnlocked.ToString();
		NGUITools.SetActive(bingoNumLabel.gameObject, true);
		wheelSprite.color = wheelDisabledColor;
		NGUITools.SetActive(tickObject, false);
		unlocked = false;
	}
	
	public void updateWheelUI(int bingos){
		if(!unlocked && bingos >= bingoNumUnlocked){
			wheelSprite.color = new Color(1f, 1f, 1f, 1f);
			NGUITools.SetActive(bingoNumLabel.gameObject, false);
			NGUITools.SetActive(tickObject, true);
			unlocked = true;
		}
	}
}
