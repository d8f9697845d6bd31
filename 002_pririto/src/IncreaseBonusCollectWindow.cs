/*
 * Each time it is enabled, fills the "+ N" label from the amount last passed to SetPlusAmount and
 * a localized current-bonus label, so SetPlusAmount must be called before enabling.
 */
using UnityEngine;

public class IncreaseBonusCollectWindow : MonoBehaviour {

    [SerializeField] UILabel increaseDailyBonusLabel;
    [SerializeField] UILabel plusLabel;
    private int plusAmount = 1;



	// Use this for initialization
	void OnEnable () {
        plusLabel.text = string.Format("+ {0}", plusAmount);
        // The flag passed to getTotalCollectAmount is true only while the player has collected no
        // bonuses.
        increaseDailyBonusLabel.text = string.Format(Localization.Localize("current_bonus"),
                                    BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0));
	}

    public void SetPlusAmount(int amt)
    {
        plusAmount = amt;
    }
}
