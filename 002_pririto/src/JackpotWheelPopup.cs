/*
 * Runs a prize wheel popup. It builds wedges from the Economy jackpot wheel data, spins the wedge
 * grid with a three-stage tween chain toward the wedge Economy picks, and adds each result to
 * running totals for credits, coins, keys and powerups. ShowJackpotWheel must run first, because
 * it fills the Economy wheel and lays out the wedges that every spin reads. Spin and
 * OnSpinComplete share isSpinning and the spin button collider to block overlapping spins, and
 * numOfSpins decides whether the spin or the continue button is shown. Continue hands the totals
 * to the player and the game summary, then zeroes them.
 */
using UnityEngine;

public class JackpotWheelPopup : MonoBehaviour {
	
	/* COMING FROM INSPECTOR ONLY */
	[SerializeField] private UIRadialGrid grid;
	[SerializeField] private GameObject wedge;
	[SerializeField] private Color[] wedgesColors;
	/// <summary>
	/// Number of wedges built and read by index from Economy.jackpotWheel, so it must not exceed
	/// that array.
	/// </summary>
	[SerializeField] private int count = 20;
	/// <summary>
	/// Full turns added in the main stage; 2 gives 720 degrees before the target angle.
	/// </summary>
	[SerializeField] private int rotations = 2;
	
	/// <summary>
	/// Applied relative to the current rotation in stage one, so it moves the wheel by an offset
	/// rather than to a fixed angle.
	/// </summary>
	[SerializeField] private float startForce = -36;
	[SerializeField] private float stage1Duration = 3;
	[SerializeField] private GoEaseType spinStage1Type;
	
	[SerializeField] private GoEaseType spinStage2Type = GoEaseType.CubicInOut;
	[SerializeField] private float stage2Duration = 10;
	
	[SerializeField] private GoEaseType spinStage3Type = GoEaseType.Punch;
	[SerializeField] private float stopForce = 36;
	[SerializeField] private float stage3Duration = 3;
	
	[SerializeField] private GameObject spinButton;
	[SerializeField] private UILabel numSpinsLabel;
	[SerializeField] private GameObject continueButton;
	
	[SerializeField] private GameObject wheelGroup;
	[SerializeField] private GameObject winGroup;
	[SerializeField] private GameObject wedgeHighlight;
	[SerializeField] private UISprite spinButtonSprite;
	
	[SerializeField] private GameObject jackpotGroup;
	[SerializeField] private UILabel jackpotBaseLabel;
	[SerializeField] private UILabel jackpotCardsLabel;
	[SerializeField] private UILabel jackpotLabel;
	
	[SerializeField] private CountUpLabel[] resourcesLabels;
	
	[SerializeField] private AudioClip wheelSpinSound;
	[SerializeField] private AudioClip wheelStopSound;
	[SerializeField] private AudioClip wheelWinSound;
	
	/* MODIFIED BY OUTSIDER*/
	private AudioSource wheelSpinLooping;
	
	private System.Collections.Generic.List<WheelWedgeData> wheelWedges = new System.Collections.Generic.List<WheelWedgeData>();
	private GoTweenChain tweenChain;
	private bool isSpinning;
	
	private int numOfSpins;
	/// <summary>
	/// Running win totals: 0 credits, 1 coins, 2 keys, 3 powerups. They add up across spins and are
	/// zeroed only in Continue.
	/// </summary>
	private int[] resourcesTotal = new int[4];
	private int jackpotTotal;
	
	/// <summary>
	/// Passed unchanged to Economy.spinJackpotWheel on each spin and set through
	/// setDebugJackpotAlways.
	/// </summary>
	private bool debugJackpotAlways;
	
	public void ShowJackpotWheel(int spinsNum, int priority = 0) {
		AbstractWindowsManager.Instance.AddToQueue(this.gameObject, priority);
		this.numOfSpins = spinsNum;
		this.SetJackpot();
		this.UpdateSpinCountLabel();
		this.resourcesLabels[0].SetTextInstant(0m);
		this.resourcesLabels[1].SetTextInstant(0m);
		this.resourcesLabels[2].SetTextInstant(0m);
		this.resourcesLabels[3].SetTextInstant(0m);

        // Must come before PrepareWheel, which reads Economy.jackpotWheel for each wedge.
        Economy.constructJackpotWheel();
		PrepareWheel();
		NGUITools.SetActive(winGroup, false);
		CheckSpinContinueButton();
	}
	
	private void PopulateList() {
		// Wedges are created only when the list size differs from count, so reopening the popup
		// reuses the existing wedge objects.
		if (wheelWedges.Count != count) {
			for(int i = 0; i < count; i++) {
				GameObject g = NGUITools.AddChild(grid.gameObject, wedge);
				WheelWedgeData comp = g.GetComponent<WheelWedgeData>();
				wheelWedges.Add(comp);
			}
		}
		grid.Reposition();
	}
	
	private void PrepareWheel() {
		PopulateList();
		int indexFixed = 0;
		for(int i = 0; i < count; i++) {

			// Turns the wedge's z rotation into the grid angle that brings that wedge into place.
			// For example, z 120 gives -30, which wraps to 330; values above -1 are left
			// unwrapped.
			float angle = 90f - wheelWedges[i].transform.localRotation.eulerAngles.z;
			if(angle <= -1f) {
				angle += 360f;
			}
			
			// Each wedge gets its slice's credits, coins, keys and powerups plus a random colour,
			// and the boolean argument is true only for wedge 0.
			wheelWedges[i].SetWedge(Economy.jackpotWheelSliceCredits(Economy.jackpotWheel[i]), Economy.jackpotWheelSliceCoins(Economy.jackpotWheel[i]), Economy.jackpotWheelSliceKeys(Economy.jackpotWheel[i]), Economy.jackpotWheelSlicePowerups(Economy.jackpotWheel[i]), wedgesColors[UnityEngine.Random.Range(0, wedgesColors.Length)], angle, (i == indexFixed), string.Empty);
		}
		
		int randomMin = indexFixed;
		int randomMax = indexFixed;
		// Both bounds equal indexFixed, so Next(0, 1) always returns 0 and the wheel starts on
		// wedge 0; the wrap-from-end branch below applies only to negative results.
		int randNumber = new System.Random().Next(randomMin, randomMax + 1);
		int randIndex = randNumber >= 0 ? randNumber : wheelWedges.Count - (System.Math.Abs(randNumber) - indexFixed);
		
		grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, wheelWedges[randIndex].angle));
	}
	
	private void SetJackpot() {
		// Jackpot is slice 0 credits times visible plus hidden boards, e.g. 500 × 4 = 2,000.
		// DetermineWin uses the same multiplier for index 0.
		jackpotBaseLabel.text = Economy.jackpotWheelSliceCredits(0).ToString("#,##0");
		jackpotCardsLabel.text = (Game.getInstance().getBoardCount() + Game.getInstance().getNumberOfHiddenBoards()).ToString("#,##0");
		jackpotTotal = Economy.jackpotWheelSliceCredits(0) * (Game.getInstance().getBoardCount() + Game.getInstance().getNumberOfHiddenBoards());
		jackpotLabel.text = jackpotTotal.ToString("#,##0");
	}
	
	private void UpdateSpinCountLabel() {
		// Uses the plural key and format only above one spin, so both 0 and 1 use the singular
		// form.
		this.numSpinsLabel.text = string.Format(Localization.Localize((this.numOfSpins > 1) ? "spins_num" : "spin_num", (this.numOfSpins > 1) ? "{0} SPINS" : "{0} SPIN"), this.numOfSpins);
	}
	
	private void SetResourcesLabels() {
		this.resourcesLabels[0].SetText(this.resourcesTotal[0]);
		this.resourcesLabels[1].SetText(this.resourcesTotal[1]);
		this.resourcesLabels[2].SetText(this.resourcesTotal[2]);
		this.resourcesLabels[3].SetText(this.resourcesTotal[3]);
	}
	
	private void CheckSpinContinueButton() {
		if (this.numOfSpins > 0) {
			NGUITools.SetActive(spinButton, true);
			NGUITools.SetActive(continueButton, false);
		}
		else {
			NGUITools.SetActive(spinButton, false);
			NGUITools.SetActive(continueButton, true);
		}
	}
	
	private void Spin() {
		// Blocks re-entry while the tween chain runs and when no spins remain.
		if (this.isSpinning || this.numOfSpins <= 0) {
			return;
		}
		
		NGUITools.SetActive(this.winGroup, false);
		NGUITools.SetActive(continueButton, false);
		
		this.isSpinning = true;

        // Economy picks the result here, so jackpotWheelResultIndex and the result amounts must be
        // read only after this call.
        Economy.spinJackpotWheel(debugJackpotAlways);
        float targetAngle = this.wheelWedges[Economy.jackpotWheelResultIndex].angle;
		
		this.numOfSpins--;
		this.UpdateSpinCountLabel();
		
        // Stays disabled until OnSpinComplete, so the button cannot start another spin
        // mid-animation.
        this.spinButton.collider.enabled = false;
		
		float mainAngle = 360 * this.rotations;

		//Chain sequences together

		tweenChain = new GoTweenChain();

		//Tween to starting animation
		GoTweenConfig spinStage1 = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, startForce), true).setEaseType(spinStage1Type);
		// Stage two is absolute. With rotations 2 and a target of 330 it ends at 1050 degrees, two
		// full turns onto the target wedge, and the win is credited as it finishes, before the
		// punch stage.
		GoTweenConfig spinStage2 = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, mainAngle + targetAngle), false)
			.setEaseType(spinStage2Type)
			//Once this is done, tween into end animation
			.onComplete(delegate(AbstractGoTween spinStage2Complete){ 
				this.DetermineWin();
			});
		
		// Stage three nudges the wheel by stopForce relative to its position using the punch ease;
		// OnSpinComplete then snaps it to exactly targetAngle.
		GoTweenConfig punchTween = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, stopForce), true)
			.setEaseType(spinStage3Type)
			//When punch end
			.onComplete(delegate(AbstractGoTween punchComplete){ 
				OnSpinComplete(targetAngle);
			});
		
		GoTween tween1 = new GoTween(grid.gameObject.transform, stage1Duration, spinStage1);
		GoTween tween2 = new GoTween(grid.gameObject.transform, stage2Duration, spinStage2);
		GoTween tween3 = new GoTween(grid.gameObject.transform, stage3Duration, punchTween);
		
		// The tweens run in order (wind-up, main spin, punch), and the chain removes itself when
		// done.
		tweenChain.append(tween1).append(tween2).append(tween3).autoRemoveOnComplete = true;
		
		tweenChain.play();
	}
	
	private void OnSpinComplete(float angle) {
		// Snapping clears any offset left by the punch, so the wheel rests on the winning wedge.
		grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        this.spinButton.collider.enabled = true;
		this.isSpinning = false;
		// Hides the win group that DetermineWin showed, so it is visible only during the punch
		// stage.
		NGUITools.SetActive(this.winGroup, false);
		CheckSpinContinueButton();
	}
	
	private void StopWheelSound() {
		if (this.wheelSpinLooping) {
			SoundManager.StopSFXObject(this.wheelSpinLooping);
		}
		SoundManager.PlaySFX(this.wheelStopSound);
		SoundManager.PlaySFX(this.wheelWinSound, false, .30f);
	}
	
	private void DetermineWin() {
        // The jackpot slice's credits are multiplied by visible plus hidden boards, as in
        // SetJackpot; other slices add their credits unchanged.
        if (Economy.jackpotWheelResultIndex == 0) { // 0 = Jackpot cards' base credits
            this.resourcesTotal[0] += Economy.jackpotWheelResultCredits * (Game.getInstance().getBoardCount() + Game.getInstance().getNumberOfHiddenBoards());
        } else {
            this.resourcesTotal[0] += Economy.jackpotWheelResultCredits;
        }
        this.resourcesTotal[1] += Economy.jackpotWheelResultCoins;
        this.resourcesTotal[2] += Economy.jackpotWheelResultKeys;
        this.resourcesTotal[3] += Economy.jackpotWheelResultPowerups;
		SetResourcesLabels();
		NGUITools.SetActive(this.winGroup, true);
	}
	
	private void Continue() {
		// Totals are granted and saved, then added to the game summary's earned values, and only
		// after that zeroed.
		App.Player.AddCredits(this.resourcesTotal[0], true);
		App.Player.AddCoins(this.resourcesTotal[1], true);
		App.Player.AddKeys(this.resourcesTotal[2], true);
		App.Player.AddPowerups(this.resourcesTotal[3], true);
		App.Player.SaveState();
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCredits += this.resourcesTotal[0];
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCoins += this.resourcesTotal[1];
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedKeys += this.resourcesTotal[2];
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedPowerUps += this.resourcesTotal[3];
		
		for (int i = 0; i < this.resourcesTotal.Length; i++){
			this.resourcesTotal[i] = 0;
		}
		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

        NGUITools.SetActive(this.gameObject, false);
	}
	
	public void setDebugJackpotAlways(bool valueSet) {
		debugJackpotAlways = valueSet;
	}
}
