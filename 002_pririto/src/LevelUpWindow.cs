/*
 * Shows a level-up window and pays out its rewards. On enable it shows the player's level and the
 * coin and credit amounts read from the Game instance. CollectRewards adds those amounts to the
 * player once per showing, runs a visual effect for each nonzero amount and tracks both amounts.
 * Each effect slides a stat view in and counts a label down with particle bursts. It then posts a
 * stats update, slides the view back and hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpWindow : MonoBehaviour 
{	
	public UILabel levelLabel;
	public UILabel levelCoinsLabel;
	public UILabel levelCreditsLabel;
	
	[SerializeField] TweenPosition statViewTweenCreditPos;
	[SerializeField] ParticleSystem creditSystem;
	CurrencyStatView currencyStatViewCredits;
	
	[SerializeField] TweenPosition statViewTweencoinPos;
	[SerializeField] ParticleSystem coinSystem;
	CurrencyStatView currencyStatViewcoins;
	
	/// <summary>
	/// Set by CollectRewards and cleared in OnEnable, so rewards are paid at most once each time
	/// the window is shown.
	/// </summary>
	private bool hasCollect = false;
	private string offset = "+ ";

    /// <summary>
    /// Driven by name from the GoKit tween in CollectEffect, so renaming it breaks the tween; each
    /// update writes its current value into the label being counted down.
    /// </summary>
    public int creditAnimValue { get; set; }
	
	void Awake () 
	{
		currencyStatViewCredits = statViewTweenCreditPos.GetComponent<CurrencyStatView>();
		currencyStatViewcoins = statViewTweencoinPos.GetComponent<CurrencyStatView>();
	}
	
	void OnEnable()
	{
		hasCollect = false;
		levelLabel.text = App.Player.level.ToString();
		levelCoinsLabel.text = Game.getInstance().playerLeveledCoins.ToString();
		levelCreditsLabel.text = Game.getInstance().playerLeveledCredits.ToString();
	}

    void CollectRewards()
    {
        if (hasCollect)
            return;

        hasCollect = true;
        
        int creditAmount = Game.getInstance().playerLeveledCredits;
        if (creditAmount > 0)
        {
            App.Player.AddCredits(creditAmount);
			CollectEffect(statViewTweenCreditPos, creditSystem, creditAmount, levelCreditsLabel);
			
        }

        int coinAmount = Game.getInstance().playerLeveledCoins;
        if (coinAmount > 0)
        {
            App.Player.AddCoins(coinAmount);
			CollectEffect(statViewTweencoinPos, coinSystem, coinAmount, levelCoinsLabel);
        }

        // Both events are sent even when an amount is zero, so tracking records 0 rather than
        // nothing.
        Dictionary<string, object> propertyDictionary = new Dictionary<string, object>();
        propertyDictionary.Add("Amount", creditAmount);
        App.Tracker.track(Events.LEVELUP_CREDITS, propertyDictionary);

        propertyDictionary = new Dictionary<string, object>();
        propertyDictionary.Add("Amount", coinAmount);
        App.Tracker.track(Events.LEVELUP_COINS, propertyDictionary);
    }
	
	IEnumerator waitForTimeout(TweenPosition tpos, float seconds)
    {
		// Fixed one-second pause before the stat view slides back; seconds then runs until the
		// window hides, so 1.5 from OnCompleteCollectEffect gives 2.5 seconds after the count
		// ends.
		yield return new WaitForSeconds(1);
		tpos.Play(false);
        yield return new WaitForSeconds(seconds);
        NGUITools.SetActive(gameObject, false);
    }

	void CollectEffect(TweenPosition tpos, ParticleSystem system, int amount, UILabel label)
    {
    	tpos.Play(true);
		creditAnimValue = amount;
		
        // Tweens creditAnimValue from amount to 0 over 0.5 seconds after a one-second delay; 300
        // credits count down from 300 to 0 on the label, one particle per update.
        GoTweenConfig animConfig = new GoTweenConfig()
            .intProp("creditAnimValue", 0)
            .setDelay(1)
            .onUpdate(delegate(AbstractGoTween animUpdate) 
            {
                EmitCoin(system, creditAnimValue, label);
            })
            .onComplete(delegate(AbstractGoTween animComplete) 
            {
                OnCompleteCollectEffect(tpos);
            });

        Go.to(this, 0.5f, animConfig);
    }

    void EmitCoin(ParticleSystem system, int val, UILabel label)
    {
        system.Emit(1);
        label.text = val.ToString();
    }

    void OnCompleteCollectEffect(TweenPosition tpos)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        StartCoroutine(waitForTimeout(tpos, 1.5f));
    }
	
	/// <summary>
	/// Stops both stat-view tweens and snaps their objects back to each tween's from position.
	/// </summary>
	void ResetTweenPos()
    {
		statViewTweenCreditPos.enabled = false;
		statViewTweenCreditPos.gameObject.transform.localPosition = statViewTweenCreditPos.from;
		
		statViewTweencoinPos.enabled = false;
		statViewTweencoinPos.gameObject.transform.localPosition = statViewTweencoinPos.from;
    }
}
