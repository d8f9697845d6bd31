/*
 * Coordinates several GeneralCoinStack columns into one coin-shower effect. BuildStacks splits a
 * credit amount into per-stack coin counts, initializes every stack, grows a glow, and schedules a
 * ground-hit sound and an end sound from the stacks' timings. CashOutStacks then flies the coins
 * away. It runs on a 1.35 s timer from PlayStackAnimation, on the OnSpinStarted notification, or
 * when called directly. The first coin to arrive posts UpdatePlayerStats once per cash-out.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class GeneralCoinStackManager : MonoBehaviour {
	public AudioClip coinEndSound;
	public GeneralCoinStack[] coinStacks;
	public float defaultCoins = 0.0f;
	public ParticleSystem sparkles;
	public GameObject coinGlow;
	public GameObject buttonGlow;
	public UIPanel parentPanel;
	public bool disableParentPanelWhenFinished = false;
	public GameObject SendCoinReachedEventTo;
	
	public int minAmt = 25;
	public int maxAmt = 600;
	
	public float stackVariance = 5.0f;
	
	public float particleStrength = 10.0f;
	
	/// <summary>
	/// In seconds. BuildStacks lowers this to the smallest cashOutDelay plus fallTime of any stack.
	/// </summary>
	float coinStackGroundHitDelay = 320.0f;
	float coinStackLastCoinDelay = 0.0f;
	
	/// <summary>
	/// Once the default animation sets this, BuildStacks keeps each stack's configured coin count
	/// and leaves sparkle emission alone.
	/// </summary>
	bool keepDefaultCoins = false;
	
	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	}
	
	void Start () {
		if(sparkles){
			sparkles.Stop();
		}
		
		
		if(defaultCoins > 0.0f){
			PlayDefaultStackAnimation();
		}
	}
	
	public void PlayDefaultStackAnimation()
	{
		keepDefaultCoins = true;
		BuildStacks((decimal)defaultCoins, 1.7f);
	}
	
	public void PlayStackAnimation(decimal amt)
	{
		BuildStacks(amt, 1.0f);
		Invoke("CashOutStacks", 1.35f);
	}
	
	public void CancelAutoCashOut()
	{
		StartCoroutine(CancelAutoCashOutDelayed());
	}
	
	IEnumerator CancelAutoCashOutDelayed()
	{
		// After one frame, CancelInvoke without arguments cancels every pending Invoke on this
		// component, including the sound timers, not only the cash-out.
		yield return null;
		
		CancelInvoke();
	}
	
	void BuildStacks(decimal creditsAmount, float glowStrength)
	{
		if(sparkles){
			sparkles.Clear();
			sparkles.Play();
		}
		
		CancelInvoke();
		
		float divAmt = 0.04f;
		float amt = (float)creditsAmount;
		
		amt *= divAmt;
		
		// Credits are scaled twice by 0.04, with a floor of minAmt in between. For example, 1000
		// credits gives 40, stays 40, then 1.6, while 100 credits gives 4, is raised to 25, then
		// becomes 1.0.
		amt = Mathf.Max(amt, (float)minAmt) * divAmt;
		
		coinStackGroundHitDelay = 320.0f;
		coinStackLastCoinDelay = 0.0f;
		
		for (int i = 0; i < coinStacks.Length; i++)
		{
			if(!keepDefaultCoins){
				// Earlier stacks get more coins. With 3 stacks, amt 1.6 and stackVariance 5, stack
				// 0 gets 8, stack 1 gets 5 and stack 2 gets 2 after truncation.
				float divide = (coinStacks.Length-i)/(0.0f + coinStacks.Length);
				int coinsPerStack = (int)Mathf.Clamp(amt * (divide * stackVariance), 0, 2000000000);
				
				// Counts above maxAmt are capped at maxAmt minus 0 to 5, so capped stacks differ
				// slightly.
				if(coinsPerStack > maxAmt){
					coinsPerStack = Mathf.Clamp(coinsPerStack, 1, maxAmt - UnityEngine.Random.Range(0, 6));
				}
				
				coinStacks[i].numberOfCoins = coinsPerStack;
			}
			
			if(coinStackGroundHitDelay > coinStacks[i].cashOutDelay + coinStacks[i].fallTime){
				coinStackGroundHitDelay = coinStacks[i].cashOutDelay + coinStacks[i].fallTime;
			}
			
			if(coinStackLastCoinDelay < coinStacks[i].cashOutDelay + coinStacks[i].fallTime){
				// Adds 0.02 s per coin minus 0.2 s to estimate when the last coin lands. For
				// example, fallTime 1.0 with no delay and 15 coins gives 1.1 s.
				coinStackLastCoinDelay = coinStacks[i].cashOutDelay + coinStacks[i].fallTime + ((0.02f) * coinStacks[i].numberOfCoins) - 0.2f;
			}
			
			coinStacks[i].Init();
		}
		
		SetCoinGlow(glowStrength);
		
		if(buttonGlow){
			buttonGlow.SendMessage("GlowOn", SendMessageOptions.DontRequireReceiver);
		}
		
		if(audio){
			CancelInvoke("PlayGroundHitSound");
			CancelInvoke("StopSound");
			
			audio.Stop();
			// The AudioSource clip starts when the first stack lands. StopSound cuts it and plays
			// coinEndSound at the estimated last landing.
			Invoke("PlayGroundHitSound", coinStackGroundHitDelay);
			Invoke("StopSound", coinStackLastCoinDelay);
		}
		
	}
	
	public void BuildStacks1()
	{
		BuildStacks(400.0M, 0.5f);
	}
	public void BuildStacks2()
	{
		BuildStacks(700.0M, 1.0f);
	}
	public void BuildStacks3()
	{
		BuildStacks(1000.0M, 1.5f);
	}
	public void BuildStacks4()
	{
		BuildStacks(1500.0M, 1.7f);
	}
	public void BuildStacks5()
	{
		BuildStacks(2200.0M, 1.9f);
	}
	public void BuildStacks6()
	{
		BuildStacks(3500.0M, 2.4f);
	}
	
	public void BuildStacksPreset(int num)
	{
		// Calls BuildStacks1 to BuildStacks6 by name, and only 1 to 6 name an existing method.
		Invoke("BuildStacks" + num, 0.0f);
	}
	
	public void CashOutStacks()
	{
		if(sparkles){
			sparkles.Stop();
		}
		
		float longestDelay = 0.0f;
		for (int i = 0; i < coinStacks.Length; i++)
		{
			if(coinStacks[i].flyTime > longestDelay){
				// Tracks the longest flyTime plus 0.25 s, which times when the panel is disabled.
				longestDelay = coinStacks[i].flyTime + 0.25f;
			}
			
			coinStacks[i].CashOut();
		}
		
		if(disableParentPanelWhenFinished){
			Invoke("DisableParentPanel", longestDelay+1.0f);
		}
		
		if(coinGlow){
			SetCoinGlow(0.001f);
		}
		
		
		if(sparkles){
			sparkles.Stop();
		}
		
		// Re-arms the one-shot UpdatePlayerStats post for this cash-out, before any coin can
		// arrive.
		firstStackReachedDestination = false;
	}
	
	void OnSpinStarted(){
		CashOutStacks();
	}
	
	public void ClearStacks()
	{
		for (int i = 0; i < coinStacks.Length; i++)
		{
			coinStacks[i].Clear();
		}
		
		if(coinGlow){
			SetCoinGlow(0.001f);
		}
		
		
		if(sparkles){
			sparkles.Stop();
			sparkles.Clear();
		}
	}
	
	bool firstStackReachedDestination = false;
	
	public void FirstCoinInAStackReachedDestination()
	{
		// Only the first call after a cash-out posts the notification, and later arrivals are
		// ignored.
		if(!firstStackReachedDestination){
			firstStackReachedDestination = true;
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
	}
	
	void SetCoinGlow(float strength)
	{
		if(coinGlow){
			// The glow restarts from near-zero scale and, after 0.45 s, grows over 0.8 s to the
			// given strength on both axes.
			coinGlow.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
			
			TweenScale glowTween = TweenScale.Begin (coinGlow, 0.8f, new Vector3(strength, strength, 1.0f));
			glowTween.delay = 0.45f;
			
			Vector3 temp = coinGlow.transform.localPosition;
			// Reads coinStacks[2] and coinStacks[0], so at least three stacks are needed whenever
			// coinGlow is set.
			temp.y = coinStacks[2].fallStartOffset.y + 32.0f;
			
			coinGlow.transform.localPosition = temp;
			
			TweenPosition glowTween2 = TweenPosition.Begin(coinGlow, coinStacks[2].fallTime + 0.3f, 
				new Vector3(0, coinGlow.transform.localPosition.y - coinStacks[0].fallStartOffset.y + (strength*15), 0));
			
			glowTween2.method = UITweener.Method.EaseIn;
		}
		
		if (!keepDefaultCoins && sparkles != null)
		{
			// For example, strength 1.7 with particleStrength 10 gives 17 particles per second.
			sparkles.emissionRate = (strength* particleStrength);
		}
	}
	
	void DisableParentPanel()
	{
		if(parentPanel){
			NGUITools.SetActive(parentPanel.gameObject, false);
		}
		else{
			// Without a parentPanel, the transform's parent object is hidden instead.
			NGUITools.SetActive(transform.parent.gameObject, false);
		}
	}
	
	void PlayGroundHitSound()
	{
		audio.Play();
	}
	
	void StopSound()
	{
		audio.Stop();
		AudioSource.PlayClipAtPoint(coinEndSound, transform.position);
	}
	
	public void ChangeCashOutTarget(Transform target, bool delayOneFrame = false)
	{
		// With delayOneFrame, the retarget runs on the next frame through a coroutine.
		if(!delayOneFrame){
			foreach(GeneralCoinStack gcs in coinStacks)
			{
				gcs.ChangeCashOutTarget(target);
			}
		}
		else{
			StartCoroutine(ChangeCashOutTargetDelayed(target));
		}
	}
	
	IEnumerator ChangeCashOutTargetDelayed(Transform target)
	{
		yield return null;
		
		foreach(GeneralCoinStack gcs in coinStacks)
		{
			gcs.ChangeCashOutTarget(target);
		}
	}
	
	public void ResetToDefaultPosition()
	{
		foreach(GeneralCoinStack gcs in coinStacks)
		{
			gcs.ResetToDefaultPosition();
		}
	}
	
}
