/*
 * Pause screen that lets the player pick one of four ball-calling speeds, remembers the choice
 * under the "BallDelay" PlayerPrefs key and pushes the matching delay to Economy and Balls. It
 * also offers forfeit, resume and powerup purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausePopup : MonoBehaviour {
	/// <summary>
	/// Values follow the order of speedLocalizationKey, so a speed index doubles as this enum.
	/// </summary>
	private enum BallDelayType {
		BEGINNER = 0,
		ADVANCED = 1,
		EXPERT = 2,
		PRO = 3
	}

	public UILabel currSpeedLabel;
	// Speeds settings
	public static int beginnerSpeed = 6000;
	public static int advancedSpeed = 5000;
	public static int expertSpeed = 4000;
	public static int proSpeed = 3000;
	public static int miscSpeed = 1000;

	public GameObject nextBtn;
	public GameObject prevBtn;
	private int currSpeed = 0;
	private List<string> speedLocalizationKey;
	private string playerPrefDelayKey = "BallDelay";

	void Awake(){
		speedLocalizationKey = new List<string>();
		speedLocalizationKey.Add("beginner_upper");
		speedLocalizationKey.Add("advanced_upper");
		speedLocalizationKey.Add("expert_upper");
		speedLocalizationKey.Add("pro_upper");
	}

	/// <summary>
	/// Awake has already built the key list that AdjustSpeed reads. The saved index is reapplied,
	/// or 0 when none is stored.
	/// </summary>
	void OnEnable(){
		if(PlayerPrefs.HasKey(playerPrefDelayKey))
			currSpeed = PlayerPrefs.GetInt(playerPrefDelayKey);
		AdjustSpeed(currSpeed);
	}

	private void NextSpeed(){
		AdjustSpeed(++currSpeed);
	}

	private void PreviousSpeed(){
		AdjustSpeed(--currSpeed);
	}

	private void AdjustSpeed(int value){
		//Catching boundaries
		currSpeed = value >= speedLocalizationKey.Count ? speedLocalizationKey.Count - 1 : value < 0 ? 0 : value;
		bool prevState = true, nextState = true;
		// Index 0 hides the previous button, index 3 hides the next button, and the middle indexes
		// show both.
		if(currSpeed == 0){
			prevState = false;
			nextState = true;
		}else if(currSpeed == speedLocalizationKey.Count - 1){
			prevState = true;
			nextState = false;
		}
		nextBtn.SetActive(nextState);
		prevBtn.SetActive(prevState);

		currSpeedLabel.text = Localization.Localize(speedLocalizationKey[currSpeed],string.Empty);
		ChangeBallDelay();
		
		//Save current game speed as a playerPref
		PlayerPrefs.SetInt(playerPrefDelayKey, currSpeed);
		PlayerPrefs.Save();
	}

	private void ChangeBallDelay(){
		int newDelay = 350;
		switch((BallDelayType)currSpeed){
		case BallDelayType.BEGINNER:
			newDelay = PausePopup.beginnerSpeed;
			break;
		case BallDelayType.ADVANCED:
			newDelay = PausePopup.advancedSpeed;
			break;
		case BallDelayType.EXPERT:
			newDelay = PausePopup.expertSpeed;
			break;
		case BallDelayType.PRO:
			newDelay = PausePopup.proSpeed;
			break;
		}

		// More than two boards adds miscSpeed, so EXPERT with three boards gives 4000 + 1000 =
		// 5000.
		if(Game.getInstance().getBoardCount()>2){
			newDelay += miscSpeed;
		}	

		Economy.delayPerBall = newDelay;
		Balls.getInstance().Delay = newDelay;
	}

	private void ShowForfeitPopup(){
		ConnectionlessPopupManager.EnableWindow<ForfeitPopup>(128, true);
	}

	private void ResumeGame(){
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_1);
		Game.getInstance().ResumeGame();
	}

	private void ShowBuyPowerupsPopup(){
		gameObject.SetActive(false);
		ConnectionlessPopupManager.GetWindow<NewPurchasesPopup>().showPurchasePopup(Consumable.powerups);
	}
}
