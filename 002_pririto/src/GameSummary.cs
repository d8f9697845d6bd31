/*
 * Shows a round's rewards as a timed sequence of counting labels. A caller passes the results to
 * Initialize. When the object is enabled, OnEnable shows or hides the item rows by room type and
 * starts DoGameSummary. That coroutine waits, then starts one tween per reward type. Each tween
 * calls the matching Update...Label method by name, which writes the current number or logs an
 * error if its label is unset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSummary : MonoSingleton<GameSummary> {

	public enum E_LABEL_TYPE
	{
		BINGO,
		COIN,
		CREDIT,
		KEY,
		EXP,
		POWERUP,
		COLLECTION
	}


	#region Public Members

	
	public GameObject[] itemGroup;
	public GameObject doublePayoutGroup;

	public UILabel coinLabel;
	public UILabel creditLabel;
	public UILabel creditRewardLabel;
	public UILabel coinRewardLabel;
	public UILabel expLabel;
	public UILabel bingoLabel;
	public UILabel powerUpLabel;
	public UILabel collectionLabel;

	/// <summary>
	/// resetStatValues does not clear earnedCredits or earnedCollections. Initialize adds to the
	/// credits already held, and earnedCollections is only set from outside this class.
	/// </summary>
	[HideInInspector] public int earnedCredits;
	[HideInInspector] public int earnedCoins;
	[HideInInspector] public int earnedKeys;
	[HideInInspector] public int earnedPowerUps;
	[HideInInspector] public int earnedCollections;
	/// <summary>
	/// By default countDuration is longer than stepDelay (2 versus 1 second), so each count is
	/// still running when the next one starts.
	/// </summary>
	public float countDuration = 2.0f;
	public float stepDelay = 1.0f;

	#endregion

	#region Private Members

	private int earnedBingo;
	private int earnedExp;

	/// <summary>
	/// Shown in creditRewardLabel, not the credits earned.
	/// </summary>
	private int cardCost;

	private bool hasDoublePayout;
	private bool hasDoubleExp;

	#region Unity

	private void OnEnable()
	{
        // BlackoutEvent and MultiBingoEvent rooms hide the item rows; every other room shows them.
        if (GameRoom.room == GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.MultiBingoEvent)
        {
            this.SetItemGroupActive(false);
        }
        else
        {
            this.SetItemGroupActive(true);
        }
		// Initialize has to run before the object is enabled, because the coroutine reads
		// hasDoublePayout at once and the earned counts after the first delay.
		StartCoroutine(DoGameSummary());
	}

	#endregion

	public void resetStatValues(){
		earnedBingo = 0;
		earnedCoins = 0;
		earnedKeys = 0;
		earnedPowerUps = 0;
		earnedExp = 0;
	}

	#region Public Functions

    public void Initialize(int credits, int coins, int keys, int exp, int powerups, int bingo, bool isDoublePayout, bool isDoubleExp, int cc)
	{
		resetStatValues ();
		// Credits add to whatever earnedCredits already held, so 30 held plus 20 passed gives 50.
		earnedCredits = earnedCredits+credits;
		earnedCoins = coins;
		earnedKeys = keys;
		earnedExp = exp;
		earnedPowerUps = powerups;
		earnedBingo = bingo;
        hasDoubleExp = isDoubleExp;
        hasDoublePayout = isDoublePayout;
		cardCost = cc;
	}



	#endregion

	#region Private Functions
	public IEnumerator DoGameSummary()
	{
		
		
		// With double payout the banner shows for a fixed two seconds before the counts. With the
		// default stepDelay, the eight waits then bring the sequence to ten seconds, or eight
		// seconds without the banner.
		if(hasDoublePayout)
		{
			NGUITools.SetActive(doublePayoutGroup, true);
			yield return new WaitForSeconds(2.0f);
		}
		else
		{
			NGUITools.SetActive(doublePayoutGroup, false);
		}
		
		// a bit of delay so it starts counting up right after the window appears and doesn't immediately start counting
		yield return new WaitForSeconds(stepDelay);
		
		// do bingos
		LabelScoreCounter(this.earnedBingo, GameSummary.E_LABEL_TYPE.BINGO);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do credits
		if(creditRewardLabel == null)
		{
			Debug.LogError("creditRewardLabel is null, cant set text");
		}
		else
		{
			// The reward label shows the card cost as plain text, with no count-up.
			this.creditRewardLabel.text = cardCost.ToString();
		}

		LabelScoreCounter(this.earnedCredits, GameSummary.E_LABEL_TYPE.CREDIT);
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ADD_UP_WINNINGS);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do coins
		LabelScoreCounter(this.earnedCoins, GameSummary.E_LABEL_TYPE.COIN);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do exp
		LabelScoreCounter(this.earnedExp, GameSummary.E_LABEL_TYPE.EXP);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do powerups
		LabelScoreCounter(this.earnedPowerUps, GameSummary.E_LABEL_TYPE.POWERUP);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do collections
		LabelScoreCounter(this.earnedCollections, GameSummary.E_LABEL_TYPE.COLLECTION);
		
		yield return new WaitForSeconds(stepDelay);
		
		// do keys
		LabelScoreCounter(this.earnedKeys, GameSummary.E_LABEL_TYPE.KEY);
		
		yield return new WaitForSeconds(stepDelay);
	}

	void UpdateBingoLabel(int currentValue)
	{
		if(bingoLabel == null)
		{
			Debug.LogError("bingoLabel is null, cant set text");
		}
		else
		{
			bingoLabel.text = currentValue.ToString();
		}
	}

	void UpdateCoinLabel(int currentValue)
	{
		if(coinLabel == null)
		{
			Debug.LogError("coinLabel is null, cant set text");
		}
		else
		{
			this.coinLabel.text = currentValue.ToString();
		}
		
	}

	void UpdateCreditLabel(int currentValue)
	{
		if(creditLabel == null)
		{
			Debug.LogError("creditLabel is null, cant set text");
		}
		else
		{
			this.creditLabel.text = currentValue.ToString();
		}
	}

	void UpdateKeyLabel(int currentValue)
	{
	}

	void UpdateExpLabel(int currentValue)
	{
		if(expLabel == null)
		{
			Debug.LogError("expLabel is null, cant set text");
		}
		else
		{
			this.expLabel.text = currentValue.ToString();
		}
		
	}

	void UpdatePowerUpLabel(int currentValue)
	{
		if(powerUpLabel == null)
		{
			Debug.LogError("powerUpLabel is null, cant set text");
		}
		else
		{
			this.powerUpLabel.text = currentValue.ToString();
		}
	}

	void UpdateCollectionLabel(int currentValue)
	{
		if(collectionLabel == null)
		{
			Debug.LogError("collectionLabel is null, cant set text");
		}
		else
		{
			this.collectionLabel.text = currentValue.ToString();
		}
	}

	
	
	void SetItemGroupActive(bool trueOrFalse)
	{
		if(this.itemGroup != null && this.itemGroup.Length > 0)
		{
			for(int i = 0; i < this.itemGroup.Length; i++)
			{
				// Null entries are logged and skipped so the rest of the array still toggles. A
				// null or empty array does nothing.
				if(this.itemGroup[i] == null)
				{
					Debug.LogError("an element of the item group is null, cant set it active");
					continue;
				}
				this.itemGroup[i].SetActive(trueOrFalse);
			}
		}
	}
	
	void LabelScoreCounter(int targetValue, GameSummary.E_LABEL_TYPE label)
	{
		// Every count begins at zero, whatever the label showed before.
		int startValue = 0;
		
		Hashtable hashArgs = new Hashtable();
		hashArgs.Add("from", startValue);
		hashArgs.Add("to", targetValue);
		hashArgs.Add("onupdatetarget", this.gameObject);
		hashArgs.Add("onupdateparams", startValue);
		hashArgs.Add("time", countDuration); 
		
		// iTween looks up the chosen method name on this gameObject, so each Update...Label method
		// name must keep matching its string below.
		switch (label)
		{
		case GameSummary.E_LABEL_TYPE.BINGO:
			hashArgs.Add("onupdate", "UpdateBingoLabel");
			break;
		case GameSummary.E_LABEL_TYPE.COIN:
			hashArgs.Add("onupdate", "UpdateCoinLabel");
			break;
		case GameSummary.E_LABEL_TYPE.CREDIT:
			hashArgs.Add("onupdate", "UpdateCreditLabel");
			break;
		case GameSummary.E_LABEL_TYPE.EXP:
			hashArgs.Add("onupdate", "UpdateExpLabel");
			break;
		case GameSummary.E_LABEL_TYPE.KEY:
			hashArgs.Add("onupdate", "UpdateKeyLabel");
			break;
		case GameSummary.E_LABEL_TYPE.POWERUP:
			hashArgs.Add("onupdate", "UpdatePowerUpLabel");
			break;
		case GameSummary.E_LABEL_TYPE.COLLECTION:
			hashArgs.Add("onupdate", "UpdateCollectionLabel");
			break;
		}
		
		// The tween runs apart from the coroutine, so DoGameSummary does not wait for a count to
		// finish before its next step.
		iTween.ValueTo(gameObject, hashArgs);
	}

	#endregion

	#endregion
}
