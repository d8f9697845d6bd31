using UnityEngine;

public class ChooseABonus : MonoBehaviour 
{
	public ChooseBonusButton[] chooseButtons;
	
	public UILabel winAmount;
	
	public Transform resultTweenTo;
	
	public CountUpLabel resultCountUpTotal;
	
	FiveStarSlotMachine _fiveStarSlotMachine;
	
	/// <summary>
	/// Resolved lazily because SlotsEngine may not have its machine set when this component wakes;
	/// stays null if the machine is not a FiveStarSlotMachine.
	/// </summary>
	FiveStarSlotMachine fiveStarSlotMachine
	{
		get {
			if(_fiveStarSlotMachine == null)
			{
				_fiveStarSlotMachine = SlotsEngine.Instance.machine as FiveStarSlotMachine;
			}
			return _fiveStarSlotMachine;
		}
	}
	
	void Start()
	{
		foreach(ChooseBonusButton button in chooseButtons)
		{
			UIEventListener.Get(button.button.gameObject).onClick += onButtonClicked;
			button.button.isEnabled = true;
		}
	}
	
	/// <summary>
	/// Runs each time the bonus window opens: hides the previous total and re-enables every button
	/// for a fresh pick.
	/// </summary>
	void OnEnable()
	{
		NGUITools.SetActive(resultCountUpTotal.gameObject, false);
		
		winAmount.text = fiveStarSlotMachine.totalFreespinPayout.ToString("#,##0") + " x";
		
		foreach(ChooseBonusButton button in chooseButtons)
		{
			button.button.isEnabled = true;
		}
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Called every time a button has NGUI's onClick method fired.
	/// </summary>
	/// <param name="sender">
	/// A <see cref="GameObject"/> reference to a ChooseBonusButton GameObject.
	/// </param>
	void onButtonClicked(GameObject sender)
	{
		// disable the collider, you don't want to hit the buttons more than once
		sender.collider.enabled = false;
		
		// random set of numbers. They don't have to repeat
		RandomSet randSet = new RandomSet();
		// The other buttons show decoy multipliers from 1 to 5, excluding the real one, so a decoy
		// never repeats the chosen value.
		randSet.addIntRange(1,5);
		randSet.use(fiveStarSlotMachine.freespinTotalMult);
		
		// all choose buttons
		foreach(ChooseBonusButton button in chooseButtons)
		{
            // the choice
            if (button.button.gameObject == sender)
            {
                NGUITools.SetActive(button.resultLabel.gameObject, true);

                // drops the button down to reveal the underneath
                TweenTransform dropAnimation = TweenTransform.Begin(button.fallAnimationTween.gameObject, 0.5f, button.fallTo) as TweenTransform;
                // The chosen button drops at once; the others wait 0.3s so the pick is seen first.
                dropAnimation.delay = 0f;

                // show the multiplier
                button.resultLabel.alpha = 1f;
                button.resultLabel.text = string.Empty + fiveStarSlotMachine.freespinTotalMult.ToString();

                // move it up so you can multiply it the total (tween to the fiveStarSlotMachine.totalFreespinPayout widget)
                TweenTransform moveUpAnimation = TweenTransform.Begin(button.resultRoot.gameObject, 0.35f, resultTweenTo) as TweenTransform;
                // Starts as the 0.5s drop finishes, then calls ShowTotal on this object when the
                // 0.35s move ends.
                moveUpAnimation.delay = 0.5f;
                moveUpAnimation.callWhenFinished = "ShowTotal";
                moveUpAnimation.eventReceiver = gameObject;
                moveUpAnimation.method = UITweener.Method.EaseIn;
            }
			else // the other things we hit
			{
				NGUITools.SetActive(button.resultLabel.gameObject, true);
				
				button.resultLabel.alpha = 0.6f;
				button.resultLabel.text = string.Empty + randSet.roll();
				
				// Puts the decoy result back at its stored spot, since OnEnable of
				// ChooseBonusButton zeroed it.
				button.ResetPosition();

				button.button.isEnabled = false;

                // drop down the buttons
                TweenTransform dropAnimation = TweenTransform.Begin(button.fallAnimationTween.gameObject, 0.5f, button.fallTo) as TweenTransform;
                dropAnimation.delay = 0.3f;

                // fade out the results
                TweenAlpha fadeOut = TweenAlpha.Begin(button.resultLabel.gameObject, 0.3f, 0f);
                fadeOut.delay = 0.3f;

			}
		}
	}
	void ShowTotal()
	{
		NGUITools.SetActive(resultCountUpTotal.gameObject, true);
        // Counts from the payout up to payout times multiplier, e.g. 1,200 x 3 counts from 1,200
        // to 3,600.
        resultCountUpTotal.SetText(fiveStarSlotMachine.totalFreespinPayout * (decimal)fiveStarSlotMachine.freespinTotalMult, fiveStarSlotMachine.totalFreespinPayout);
		// Waits for the count-up plus 0.3s before closing, so the final total is readable.
		Invoke("ShowFreeSpinsFinished", resultCountUpTotal.countDuration + 0.3f);
    }

	void ShowFreeSpinsFinished()
	{
        NGUITools.SetActive(this.gameObject, false);
        // Reports the multiplied payout, matching the total counted up in ShowTotal.
        FreeSpinUI.Instance.SpinResults(fiveStarSlotMachine.totalFreespinPayout * fiveStarSlotMachine.freespinTotalMult);
	}
}
