/*
 * Builds and releases one column of FlyingCoin objects. Init reallocates the array and spawns
 * numberOfCoins coins from the prefab, which fall into place, then marks the stack ready. CashOut
 * then sends every coin to a hidden clone of the cash-out target. Each arriving coin calls
 * PlayEffect, which plays particles and reports to the parent GeneralCoinStackManager found in
 * Awake.
 */
using UnityEngine;

public class GeneralCoinStack : MonoBehaviour {
	public int numberOfCoins = 15;
	public int baseDepth = 16;

	public float coinSpacing = 8.0f;
	public float cashOutDelay = 0.0f;
	public float CashOutSpeed = 5.0f;
	
	public float flyTime = 0.8f;
	public float fallTime = 1.0f;
	public float fallInterval = 0.05f;
	
	[System.NonSerialized]
	GoEaseType fallInTweenType;
	
	public Vector3 fallStartOffset = new Vector3(0.0f, 400.0f, 0.0f);
	public int randomX = 3;	
	
	int coinStackIndex = 1;
	public FlyingCoin[] coins;
	public GameObject coinPrefab;
	
	public Transform cashOutTarget;
		
	public ParticleSystem coinCollectedParticle;
	
	public bool chipColorChange = false;
	int chipColorIndex = 0;
	
	float fallIntervalTime = 0.0f;
	
	bool ready = false;
	
	bool firstCoinReachedDestination = false;
		
	GeneralCoinStackManager GCSM;
	
	GameObject myCashOutTarget;
	Transform originalCashOutTargetPosition;
	
	/// <summary>
	/// If no prefab was assigned, falls back to the currency theme's stack prefab and caches it in
	/// coinPrefab.
	/// </summary>
	GameObject mCoinPrefab  {
		get {
			if(coinPrefab == null)
				coinPrefab = App.StoreConfig.CurrencyTheme.GetCurrencyStackPrefab().gameObject;
			return coinPrefab;
		}
	}
	
	void Awake()
	{
		GCSM = NGUITools.FindInParents<GeneralCoinStackManager>(gameObject);
	}
	
	void Start () {
		if(cashOutTarget == null){
			GameObject t = GameObject.FindGameObjectWithTag("CoinDestinationParticle");
			
			if(t){
				cashOutTarget = t.transform;
				
				// Coins fly to an inactive clone at the target's local position under the same
				// parent, not to the tagged object itself.
				myCashOutTarget = NGUITools.AddChild(cashOutTarget.parent.gameObject);
				
				myCashOutTarget.transform.localPosition = cashOutTarget.transform.localPosition;
				
				myCashOutTarget.name = cashOutTarget.name + " clone";
				
				NGUITools.SetActive(myCashOutTarget, false);
				
				cashOutTarget = myCashOutTarget.transform;
				
				// Remembered so ResetToDefaultPosition can return to this clone after
				// ChangeCashOutTarget.
				originalCashOutTargetPosition = myCashOutTarget.transform;
			}
		}
		else{
			myCashOutTarget = NGUITools.AddChild(cashOutTarget.parent.gameObject);
				
			myCashOutTarget.transform.localPosition = cashOutTarget.transform.localPosition;
			
			myCashOutTarget.name = cashOutTarget.name + " clone";
			
			NGUITools.SetActive(myCashOutTarget, false);
			
			cashOutTarget = myCashOutTarget.transform;
			
			originalCashOutTargetPosition = myCashOutTarget.transform;
		}
		
		// NGUI's TweenTransform blends scale toward the target too, so the target is given the
		// coin's scale.
		cashOutTarget.localScale = mCoinPrefab.transform.localScale;
	}
	
	void Update () {
		if(cashOutASAP && ready){
			cashOutASAP = false;
			CashOut();
		}
	}
	
	public void Init()
	{
		cashOutASAP = false;
		
		Clear();
				
		for (int i = 0; i <  numberOfCoins; i++)
		{
			// This is the delay step per coin. A fallInterval of 0.05 over 15 coins gives about
			// 0.0033 s between coins.
			fallIntervalTime = fallInterval/(float)numberOfCoins;
			GameObject newCoin = NGUITools.AddChild(gameObject, mCoinPrefab, false);
			newCoin.GetComponent<FlyingCoin>().transform.localScale = mCoinPrefab.transform.localScale;
			newCoin.GetComponent<FlyingCoin>().SetupEnter(UITweener.Method.Linear, this, fallIntervalTime, chipColorChange, i);
			// The array has exactly numberOfCoins slots, because Clear has just reallocated it.
			coins[i] = newCoin.GetComponent<FlyingCoin>();
		}
		
		ready = true;
	}
	
	bool cashOutASAP = false;
	
	public void CashOut()
	{
		// Without Init there are no coins to send, so the request is only flagged.
		if(!ready){
			cashOutASAP = true;
			return;
		}
		
		firstCoinReachedDestination = false;
		
		for (int i = 0; i < numberOfCoins; i++)
		{
			coins[i].SetupExit(UITweener.Method.EaseIn, i);
		}
		
		// Clearing ready means a second CashOut before the next Init does not re-tween the coins.
		ready = false;
		
		if(GCSM != null && GCSM.sparkles){
			GCSM.sparkles.Stop();
		}
	}
	
	public void Clear()
	{
		// Counts below 0 or above 5000 are replaced by 100 before the array is sized.
		if(numberOfCoins < 0 || numberOfCoins > 5000){
			numberOfCoins = 100;
		}
		
		coins = new FlyingCoin[numberOfCoins];
		ready = false;
	}
	
	public void PlayEffect(){
		if(coinCollectedParticle){
			coinCollectedParticle.Play();
		}
		
		// Every arriving coin calls this, but the manager passes on only the first arrival per
		// cash-out.
		GCSM.FirstCoinInAStackReachedDestination();
	}
	
	public void ChangeCashOutTarget(Transform newTarget)
	{
		cashOutTarget = newTarget;
	}
	
	public void ResetToDefaultPosition()
	{
		cashOutTarget = originalCashOutTargetPosition;
	}
	
	/// <summary>
	/// Restarts the sparkles and rebuilds the stack with its current numberOfCoins.
	/// </summary>
	public void OnCollectBonusReady()
	{
		if(GCSM.sparkles){
			GCSM.sparkles.Play();
		}
		
		Init();
	}
}
