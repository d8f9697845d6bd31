/*
 * Shows the bingo count during a game and, when the mega card multiplier is above 1, a row of
 * wheels that each unlock at their Economy.megaCardsWheelBingos threshold. setInitialMegaCardsUI
 * picks the mode and resets the wheels, and refreshMegaCardsUI then passes the current bingo count
 * to them.
 */
using UnityEngine;

public class MegaCardsGameUI : MonoBehaviour {
	
	[SerializeField] private UILabel bingosLabel;
	[SerializeField] private MegaCardsGameWheel[] megaCardsGameWheels;
	[SerializeField] private GameObject megaCardsWith;
	[SerializeField] private GameObject megaCardsWithout;
	
	private bool megaCardsPlayed;
	
    public void setInitialMegaCardsUI() {
		UpdateBingosNum();
		if(Game.getInstance().getMegaCardMultiplier() > 1){
			for(int i = 0; i < megaCardsGameWheels.Length; i++){
				megaCardsGameWheels[i].setInitialWheelUI(Economy.megaCardsWheelBingos[i]);
			}
			NGUITools.SetActive(megaCardsWith, true);
			NGUITools.SetActive(megaCardsWithout, false);
			// Remembers the mode so that refreshMegaCardsUI updates the wheels only when they were
			// set up.
			megaCardsPlayed = true;
		}
		else {
			NGUITools.SetActive(megaCardsWith, false);
			NGUITools.SetActive(megaCardsWithout, true);
			megaCardsPlayed = false;
		}
    }
	
	public void refreshMegaCardsUI(){
		UpdateBingosNum();
		if(megaCardsPlayed){
			for(int i = 0; i < megaCardsGameWheels.Length; i++){
				megaCardsGameWheels[i].updateWheelUI(Game.getInstance().getBoardInfo()["bingos"]);	
			}	
		}
	}
	
	private void UpdateBingosNum() {
		int numBingos = Game.getInstance().getBoardInfo()["bingos"];
		// Uses the plural text only above one bingo, so 0 and 1 both read as singular.
		bingosLabel.text = string.Format(Localization.Localize((numBingos > 1) ? "bingos_won_upper" : "bingo_won_upper", (numBingos > 1) ? "{0} BINGOS" : "{0} BINGO"), numBingos);
	}
}
