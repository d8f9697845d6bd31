/*
 * Shows the secret gift reward. On enable it fills the level and amount labels from Economy and
 * shows only the credit and power-up entries above zero. CollectRewards grants those amounts to
 * the player, records them for stat tracking, clears the Economy totals and saves. For each amount
 * it plays a stat-view tween and a property tween that counts the label down to zero while
 * emitting particles. When a count ends, a stat update is posted, and after further delays the
 * stat tween plays back and this window is hidden.
 */
using UnityEngine;
using System.Collections;

public class SecretGiftAnimation : MonoBehaviour 
{
	public UILabel levelLabel;
	public UILabel giftCreditLabel;
	public UILabel giftPowerUpLabel;
    public GameObject powerUpsGO;
    public GameObject creditsGO;
    public UIGrid currencyGrid;
	
	/// <summary>
	/// Prefix for the amount labels: 1500 credits shows as "+ 1,500".
	/// </summary>
	private string offset = "+ ";

	[SerializeField]
	private TweenPosition 	statViewTweenCreditPos;
	[SerializeField]
	private ParticleSystem	creditSystem;
	private CurrencyStatView	currencyStatViewCredits;
	
	
	[SerializeField]
	private TweenPosition			statViewTweenPowerupPos;
	[SerializeField]
	private ParticleSystem 	powerUpSystem;
	private CurrencyStatView	currencyStatViewPowerUps;
	
    public int creditAnimValue { get; set; }
    public int powerUpAnimValue { get; set; }

    /// <summary>
    /// Each position tween's object must also carry a CurrencyStatView.
    /// </summary>
    private void Awake()
    {
		currencyStatViewCredits = statViewTweenCreditPos.GetComponent<CurrencyStatView>();
		currencyStatViewPowerUps = statViewTweenPowerupPos.GetComponent<CurrencyStatView>();
    }

    private void OnEnable()
    {
        levelLabel.text = Economy.receivedSecretGiftLevel.ToString();
		
		// Both entries are hidden first, so a zero reward stays hidden when the window is shown
		// again; the grid is then repositioned around the entries still visible.
		DisableBoth();
		
		if (Economy.totalSecretGiftCredit > 0) 
		{
			giftCreditLabel.text = offset + Economy.totalSecretGiftCredit.ToString("#,##0");
			EnableCreditSprite();
		}
		
		if (Economy.totalSecretGiftPowerUp > 0) 
		{
			giftPowerUpLabel.text = offset + Economy.totalSecretGiftPowerUp.ToString("#,##0");
			EnablePowerupSprite();
		}
		
        currencyGrid.Reposition(false);
    }

    private void EnableCreditSprite()
    {
        if (creditsGO) { creditsGO.SetActive(true); }
    }

    private void EnablePowerupSprite()
    {
        if (powerUpsGO) { powerUpsGO.SetActive(true); }
    }

    private void DisableBoth()
    {
        if (creditsGO) { creditsGO.SetActive(false); }
        if (powerUpsGO) { powerUpsGO.SetActive(false); }
    }
	

    /// <summary>
    /// The Economy totals feed the grant, the effect and the tracker map before being set to zero,
    /// so the cleanup must stay after those steps.
    /// </summary>
    private void CollectRewards()
    {
		if (Economy.totalSecretGiftCredit > 0)
		{
    	    App.Player.AddCredits(Economy.totalSecretGiftCredit, false);
			CollectEffect(statViewTweenCreditPos, creditSystem, Economy.totalSecretGiftCredit, giftCreditLabel);
        }
		
		if (Economy.totalSecretGiftPowerUp > 0)
		{
			App.Player.AddPowerups(Economy.totalSecretGiftPowerUp, false);
			CollectEffect(statViewTweenPowerupPos, powerUpSystem, Economy.totalSecretGiftPowerUp, giftPowerUpLabel);
        }
		
		//update player stat tracker
		System.Collections.Generic.Dictionary<Consumable, decimal> currMap = new System.Collections.Generic.Dictionary<Consumable, decimal>(2);

        // The map gets one entry per currency with a positive total, and the tracker is called
        // only when at least one exists.
        if (Economy.totalSecretGiftCredit > 0)
        {
            currMap.Add(Consumable.credits, Economy.totalSecretGiftCredit);
        }
        if (Economy.totalSecretGiftPowerUp > 0)
        {
            currMap.Add(Consumable.powerups, Economy.totalSecretGiftPowerUp);
        }

        if (currMap.Count > 0)
        {
            App.Player.AddMultipleFreeCurrencyAndTrack(currMap);
        }

		//some cleanup
        if (Economy.totalSecretGiftCredit > 0)
        {
            Economy.totalSecretGiftCredit = 0;
        }

		if (Economy.totalSecretGiftPowerUp > 0)
        {
            Economy.totalSecretGiftPowerUp = 0;
        }

		//save state
        App.Player.SaveState();
		
    }
	
	/// <summary>
	/// The first wait is always one second whatever seconds is; Play(false) runs the stat-view
	/// tween backwards before the window is hidden.
	/// </summary>
	private IEnumerator waitForTimeout(TweenPosition tpos, float seconds)
	{
		yield return new WaitForSeconds(1.0f); //hardcoded for the time being
		tpos.Play(false);
		
		yield return new WaitForSeconds(seconds);
		NGUITools.SetActive(this.gameObject, false);
	}
	
	private void CollectEffect(TweenPosition tpos, ParticleSystem system, int amount, UILabel label)
	{
		tpos.Play(true);
		// Credits and power-ups each count down their own value.
		bool isCredit = label == giftCreditLabel;
		// The chosen property starts at the full amount, and the tween brings it to 0 over 0.5
		// seconds after a 1 second delay. The label is compared by reference to choose the
		// property.
		if (isCredit) creditAnimValue = amount; else powerUpAnimValue = amount;
		
		// intProp tweens the property by name and needs both values to stay public properties.
		GoTweenConfig config = new GoTweenConfig()
		  .intProp(isCredit ? "creditAnimValue" : "powerUpAnimValue", 0, false)
		  .setDelay(1.0f)
		  .onUpdate(delegate(AbstractGoTween animUpdate)
		  {
				EmitCoin(system, isCredit ? creditAnimValue : powerUpAnimValue, label);
			})
		  .onComplete(delegate(AbstractGoTween animComplete) 
		  {
		  		OnCompleteCollectEffect(tpos);
			});

		// let's go
		Go.to(this, 0.5f, config);
	}
	
	private void EmitCoin(ParticleSystem system, int val, UILabel label)
	{
		// Runs on each tween update, so the particle count follows the number of updates rather
		// than the amount; the label shows the value without thousands separators.
		system.Emit(1);
		label.text = val.ToString();
	}
	
	private void OnCompleteCollectEffect(TweenPosition tpos)
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats");
	
		// When both rewards are collected this runs once per effect, each scheduling its own
		// playback and hide.
		StartCoroutine( waitForTimeout( tpos, 1.5f ) );
	}
	
	
	/// <summary>
	/// Stops both stat-view tweens and puts their objects back at the tweens' start positions.
	/// </summary>
	private void ResetTweenPos()
	{
		statViewTweenCreditPos.enabled = false;
		statViewTweenCreditPos.gameObject.transform.localPosition = statViewTweenCreditPos.from;
		
		statViewTweenPowerupPos.enabled = false;
		statViewTweenPowerupPos.gameObject.transform.localPosition = statViewTweenPowerupPos.from;
	}
}
