/*
 * Animates a spend progress bar from empty up to the player's total purchases, updating the spent
 * amount, bar color, background scale and bonus label on each tween step. OnEnable reads the spend
 * and card level, fills the tier labels and starts an iTween value tween that calls
 * UpdateTotalSpent. OnDisable stops the tween and resets the bars. In isSmall mode the card shows
 * only the previous and current tiers taken from the knob configuration.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player card.
/// Tweens the progress bar up to the amount the player has spent and shows the matching bonus.
/// </summary>
public class UIPlayerCard : MonoBehaviour {

	#region Public Exposed Variables
	public bool  	ignoreTimeScale;
	public float 	sliderTime   = 3.0f;

	public iTween.EaseType easeType      = iTween.EaseType.easeInExpo;
	public UISlider		   progressBar;
	public UISlider 	   progressBar2;

	public UILabel 		   totalSpentLabel;

	public UILabel 		   currentBonus;

	public UILabel 		   xAwayLabel;

	public UISprite 	   barForegroundSprite;

	/// <summary>
	/// Index i of bonusPercents pairs with index i of totalAmounts; each array must be at least as
	/// long as its label array.
	/// </summary>
	public int[] 		   bonusPercents = new int[]{ 0, 10, 20, 30, 40, 75, 100, 125, 150, 175, 200 };
	public int[]  		   totalAmounts	 = new int[]{ 0, 100 , 200 , 300 , 400 , 500, 600, 700, 800, 900, 1000  };

	public Transform 	   background;

	public Color[]       tierColors;

	//UI Labels
	public UILabel[]     amountLabels;
	public UILabel[]     percentLabels;
	#endregion

	#region Private Variables
	private int             dollarsSpent;
	private bool 			isReady;
	#endregion

	#region Editor Defined Variables
	public bool isSmall = false;
	#endregion

	#region Monobehaviour Methods
	void  Awake(){
		Init();
	}

	void OnEnable (){
		// isReady is false when either label array is empty, and then nothing is shown or
		// animated.
		if(isReady){

			dollarsSpent = (int) System.Math.Round( (double) App.Player.TotalPurchase);

			int theIndex = App.DataHandler.getCardLevel();
			int listSize = App.Storage.getKnobs().getPlayerCardConfiguration().Count;

			if(isSmall){
				// Small mode shows two points: the previous tier's amount (capped at 900) and the
				// current tier's amount, or 1000 past the end of the configured list.
				totalAmounts[0] = theIndex-1 >=0 ? App.Storage.getKnobs().getPlayerCardAmountByIndex(theIndex-1) : 0;
				if(totalAmounts[0] > 900){
					totalAmounts[0] = 900;
				}
				totalAmounts[1] = theIndex < listSize ? App.Storage.getKnobs().getPlayerCardAmountByIndex(theIndex) : 1000;

				bonusPercents[0] = theIndex-1 >= 0 ? App.Storage.getKnobs().getPlayerCardBonusByIndex(theIndex-1) : 0;
				if(bonusPercents[0] > 175){
					bonusPercents[0] = 175;			
				}
				bonusPercents[1] = theIndex < listSize ? App.Storage.getKnobs().getPlayerCardBonusByIndex(theIndex) : 200;

			}				

			UpdateLabels(amountLabels, totalAmounts, false);
			UpdateLabels(percentLabels, bonusPercents, true);

			// The previous-tier amount passed here is not capped, so the bar's start point can
			// differ from the label in totalAmounts[0].
			TweenSlider(dollarsSpent, theIndex-1 >= 0 ? App.Storage.getKnobs().getPlayerCardAmountByIndex(theIndex-1) : 0);
		}
	}

	void OnDisable() {
		iTween.Stop(gameObject);
		// The tween is stopped first so no pending update can overwrite the reset values.
		ResetSlider();
	}
	#endregion Monobehaviours

	#region Private Methods
	private void Init() {
		if (amountLabels.Length <= 0 || percentLabels.Length <= 0){
			isReady = false;
			return;
		}

		UpdateLabels(amountLabels, totalAmounts, false);
		UpdateLabels(percentLabels, bonusPercents, true);

		isReady = true;
		return;
	}
	#endregion Private Methods

	#region Public Methods	
	public int SetTotalSpent{
		get { return dollarsSpent; }
		set { dollarsSpent = value; }
	}
	/// <summary>
	/// Sets the bonus values to show.
	/// Must call this before enabling the object
	/// </summary>
	/// <param name="values">Values.</param>
	public void SetBonusValues(int[] values) {
			// The array is stored, not copied, so the isSmall path in OnEnable writes into the
			// caller's array.
			bonusPercents    = values;

			UpdateLabels(percentLabels, bonusPercents, true);
	}	

	public void SetSpendValues(int[] values) {
			totalAmounts = values;

			UpdateLabels(amountLabels, totalAmounts, false);
	}


	public void SetMessage(string msg) {
		if (xAwayLabel != null) {
			xAwayLabel.text = msg;
		}
	}

	public void ResetSlider() {
		if (progressBar2 != null) {
			progressBar2.sliderValue = 0.01f;
		}
		progressBar.sliderValue = 0.01f;        
	}

	#endregion Public Methods

	#region Utility Methods
	private void UpdateLabels(UILabel[] labels, int[] values, bool isPercent) {
		for (int i = 0; i < labels.Length; i++) {
			labels[i].text = isPercent ? values[i] + "%" : "$" + values[i];
		}
	}


	private void TweenSlider(float totalSpent , int previousOne) {
		float val;
		if (totalSpent < 1000) {
			if(isSmall){
				// Small mode assumes tiers 100 apart: spending 350 with a previous tier of 300
				// gives 0.5. The full card divides by the last amount, so 350 of 1000 gives 0.35,
				// and 1500 gives 1.5.
				val  = (totalSpent - previousOne) / 100f;
			} else {
				val = totalSpent / totalAmounts [totalAmounts.Length - 1];
			}
		} else {
			val = (float) dollarsSpent / (float) totalAmounts [totalAmounts.Length - 1];
		}

		float temp = 0.0f;
		

		var to     = new Hashtable();

		to.Add("from" , temp);

		to.Add("to" , val);

		to.Add("time", sliderTime);
		to.Add("easetype" , easeType);
		to.Add("ignoretimescale" , ignoreTimeScale); 
		// iTween calls UpdateTotalSpent by name on each step with the interpolated value, and
		// OnComplete at the end.
		to.Add("onupdate", "UpdateTotalSpent");
		to.Add("onupdateparams", temp);
		to.Add("oncomplete" , "OnComplete");
		
		var  hash = to;
		iTween.ValueTo(gameObject, hash);

	}

	/// <summary>
	/// Raises the complete event.
	/// </summary>
	private void OnComplete(){
		iTween.Stop(gameObject);
	}

	/// <summary>
	/// Gets the index from slider value.
	/// </summary>
	/// <returns>The index from slider value.</returns>
	/// <param name="val">Value to tween to.</param>
	private int GetIndexFromSliderValue(float val){
		// Each tenth of the bar moves one bonus step: 0.35 gives index 3, which is 30% with the
		// default array. The index is capped at the array's end, so a two-entry small card stays
		// at index 1.
		int temp = Mathf.Min(Mathf.FloorToInt(val * 10), bonusPercents.Length - 1);
		return temp;
	}

	private void UpdateTotalSpent(float val) {
		progressBar.sliderValue     = Mathf.Max(val , 0.01f);

		float theTempVal = val * 10;
		// The second bar snaps down to whole tenths: 0.37 gives 0.3.
		float internalVal = Mathf.Floor(theTempVal) / 10;
        if (progressBar2 != null) {
            
			progressBar2.sliderValue = Mathf.Max(internalVal , 0.01f);
        }

		float tempAmt;

		if(isSmall){

			if(dollarsSpent<1000){
				// This traces back to the spend: with a previous tier of 300 and val 0.5 it shows
				// $350.
				tempAmt = totalAmounts[0] + (100f*val);
			} else {
				tempAmt = totalAmounts[1] * val;
			}
		} else {
			tempAmt = totalAmounts[totalAmounts.Length-1] * val;
		}

		int tempDollars = Mathf.FloorToInt(tempAmt);

		totalSpentLabel.text  =  "$" + tempDollars;

		// tierColors needs at least six entries, because ReflectColorFromValue returns indexes 0
		// to 5.
		barForegroundSprite.color = tierColors[ReflectColorFromValue(val)];
		if (currentBonus != null) {
			currentBonus.text = bonusPercents[GetIndexFromSliderValue(val)] + "%";
		}

		MatchForegroud();
	}

	private void MatchForegroud(){
		background.localScale = progressBar.foreground.localScale;
	}

	private void UpdateBarColor(Color c){
		barForegroundSprite.color = c;
	}	

	private int ReflectColorFromValue(float val){
		int index = 0;
		// Thresholds 0.1, 0.3, 0.5, 0.7 and 0.9 give indexes 1 to 5; negative values fall through
		// to 0.
		if(val >= 0.9f){
			index = 5;
			return index;
		} else if(val >= 0.7f){
			index = 4;
			return index;
		} else if(val >= 0.5f){
			index = 3;
			return index;
		} else if(val >= 0.3f){
			index = 2;
			return index;
		} else if(val >= 0.1f){
			index = 1;
			return index;
		} else if(val >= 0.0f){
			index = 0;
			return index;
		}

		return index;
	}

	#endregion Utility Methods
}
