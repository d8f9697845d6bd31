/*
 * Shows the daily goals reward panel. On enable it refreshes DailyGoalsManager, closes itself if
 * the manager is not initialized, and sets the collect button from whether three goals are done
 * and whether the reward was already taken. Collecting calls the manager, slides in the currency
 * stat view and tweens creditAnimValue down to zero, emitting a coin and updating the amount label
 * on each tween step. When the tween completes it posts UpdatePlayerStats and starts
 * waitForTimeout, which slides the stat view back and deactivates the window. The timedOut flag
 * tells OnDisable whether that cleanup already ran.
 */
using System.Collections;
using UnityEngine;

public class DailyGoalsWindow : MonoBehaviour
{
	/// <summary>
	/// Read and written by the tween in CollectEffect through the string "creditAnimValue", so the
	/// property name must match that string.
	/// </summary>
	public int creditAnimValue { get; set; }
	
	public UILabel collectButtonLabel;
	public UILabel collectButtonLabelAmount;
	public UILabel timerLabel;
	public UIButton collectButton;
	public GameObject waitingGroup;
	public TweenPosition statViewTweenPos;

	CurrencyStatView		currencyStatView;
	DailyGoalsManager		DGManager;
	
	/// <summary>
	/// Set only at the end of waitForTimeout. While it is false, OnDisable stops that coroutine and
	/// retracts the stat view itself.
	/// </summary>
	bool					timedOut;
	bool 					collected;
	
	public ParticleSystem 	coinSystem;
	
	void Awake()
	{
		currencyStatView = statViewTweenPos.GetComponent<CurrencyStatView>();
		NotificationCenter.DefaultCenter.AddObserver (this, "UpdatePlayerStats");
	}

	void OnEnable()
	{
		DGManager = DailyGoalsManager.Instance;
		DGManager.RefreshDailyGoals();
		
		if (!DGManager.isInitialized)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		collected = DGManager.RewardCollected;
		collectButtonLabelAmount.text = DGManager.TotalReward.ToString();
		collectButtonCheck();
		ResetTweenPos();
		timedOut = false;
	}

	void OnDisable()
	{
		if (!timedOut)
		{
			StopCoroutine("waitForTimeout");
			statViewTweenPos.Play(false);
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	void Update()
	{
		System.TimeSpan remainTime = DGManager.remainTime();
		// Hours are truncated from TotalHours instead of taken from the Hours component, so 1 day
		// 2 h 5 min 9 s shows as 26:05:09.
		timerLabel.text = System.Math.Truncate(remainTime.TotalHours).ToString("#00") + ":" + remainTime.Minutes.ToString("00") + ":" + remainTime.Seconds.ToString("00");
	}
	
	bool collectButtonCheck()
	{
		// The reward can be collected only when exactly three goals are completed. The return
		// value feeds the check in collectReward.
		bool completedDGs = DGManager.completedGoals == 3;
		if ( collected ) {
			collectButtonLabel.text = Localization.Localize("collected");
			collectButton.isEnabled = false;
		} else if (!collected &&  completedDGs ) {
			collectButtonLabel.text = Localization.Localize("collect_lower");
			collectButton.isEnabled = true;
		} else if (!collected && !completedDGs) {
			collectButtonLabel.text = Localization.Localize("continue_lower");
			collectButton.isEnabled = true;
		}
		return completedDGs;
	}
	
	void collectReward()
	{
		// When the reward is already collected or the goals are unfinished, the button acts as
		// Continue and only closes the window.
		if(!collected && collectButtonCheck())
		{
			DGManager.collectReward();
			collected = true;
			
			SoundManagerLocal.Instance.PlaySound(SoundType.SELECT03);
			CollectEffect();
			collectButtonCheck();
		} else {
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	IEnumerator waitForTimeout( float seconds )
	{
		yield return new WaitForSeconds(1f);
		statViewTweenPos.Play(false);
		yield return new WaitForSeconds(seconds);
		timedOut = true;
		NGUITools.SetActive(gameObject, false);
	}
	
	void CollectEffect()
	{
		statViewTweenPos.Play(true);
		// The counter starts at the full reward. The tween counts it to 0 over 1 s after a 1.5 s
		// delay.
		creditAnimValue = (int)DGManager.TotalReward;
		var tweenConfig = new GoTweenConfig()
			.intProp("creditAnimValue",0)
			.setDelay(1.5f)
			.onUpdate(animUpdate => {
				EmitCoin(creditAnimValue);
			})
			.onComplete(animComplete => {
				OnCompleteCollectEffect();
			});
		Go.to( this, 1f, tweenConfig );
	}
	
	void EmitCoin(int val)
	{
		coinSystem.Emit(1);
		collectButtonLabelAmount.text = val.ToString();
	}

	void OnCompleteCollectEffect()
	{
		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");
		StartCoroutine(waitForTimeout( 1.5f ));
	}
	
	void ResetTweenPos()
	{
		statViewTweenPos.enabled = false;
		statViewTweenPos.gameObject.transform.localPosition = statViewTweenPos.from;
	}
}
