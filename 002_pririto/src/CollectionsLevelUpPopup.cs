/*
 * Shows a tier-completion popup for one of two room kinds and pays out its credit reward.
 * showPopup fills the labels from the tier number and a reward table. For tier 3 it also saves a
 * per-room PlayerPrefs flag that blocks any later showing for that room kind. onCollect grants the
 * credits for the stored tier and starts CollectEffect, which slides the stat view in and emits
 * coin particles. It then posts a stats refresh and runs waitForTimeout, which slides the view
 * back and deactivates this object. levelto carries the tier from showPopup to onCollect, so
 * showPopup must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionsLevelUpPopup : MonoBehaviour
{
	public GameObject popupGO;
	
	public UILabel tierHeaderLabel;
	public UILabel tierSubLabel;
	public UILabel rewardLabel;
	public UILabel buttonLabel;
	
	public UISprite rewardSprite;
	public UIButton collectButton;
	public TweenPosition statViewTweenPos;
	
	private int levelto;
	
	public ParticleSystem creditsSystem;
	
	private bool highStakesRoom = true;

	public void showPopup(int level, bool highStakes = true)
	{
		//if the player has already levelup the current level, don't level it up again.
		if((PlayerPrefs.GetInt("PlayerClaimedHS", 0) != 1 && highStakes) || (PlayerPrefs.GetInt("PlayerClaimedLOM", 0) != 1 && !highStakes))
		{
			Balls.getInstance().stopCalling();
			levelto = level;
			popupGO.SetActive(true);
			
			tierHeaderLabel.text = Localization.Localize("collection_tier", "")+" "+levelto.ToString() + " " + Localization.Localize("collection_complete_tier");
            tierSubLabel.text = Localization.Localize("collection_complete_congrats1") + " " +levelto.ToString() + " " + Localization.Localize("collection_complete_congrats2");
			// The reward art is picked by tier number, so tier 2 uses sprite tier_reward_2; both
			// text labels embed the number between localized fragments.
			rewardSprite.spriteName = "tier_reward_" + levelto.ToString();
			
			// Only tiers 1 to 3 get reward and button text: tier n reads
			// collectionTierRewardsPRnJ[n - 1], and the button names the next tier, or the
			// last-collect text at tier 3.
			if(levelto == 1)
			{
                rewardLabel.text = string.Format(Localization.Localize("{0}_credits_upper", "{0} CREDITS"), Economy.collectionTierRewardsPRnJ[0]);
				buttonLabel.text = Localization.Localize("collection_complete_collect")+" 2";
			}
			else if(levelto == 2)
			{
                rewardLabel.text = string.Format(Localization.Localize("{0}_credits_upper", "{0} CREDITS"), Economy.collectionTierRewardsPRnJ[1]);
				buttonLabel.text = Localization.Localize("collection_complete_collect")+" 3";
			}
			else if(levelto == 3)
			{
                rewardLabel.text = string.Format(Localization.Localize("{0}_credits_upper", "{0} CREDITS"), Economy.collectionTierRewardsPRnJ[2]);
                buttonLabel.text = Localization.Localize("collection_complete_collect_last");
				// The claimed flag is written and saved when the tier-3 popup is shown, not on
				// collect; from then on the outer check skips the whole popup for that room kind.
				if(highStakes)
				{
					PlayerPrefs.SetInt("PlayerClaimedHS", 1);
				}
				else
				{
					PlayerPrefs.SetInt("PlayerClaimedLOM", 1);
				}
				
				PlayerPrefs.Save();
			}
			// onCollect disables the button to block a second payout, so it is re-enabled on each
			// show; the stat view is snapped back to its start so its slide-in can replay.
			collectButton.isEnabled = true;
			ResetTweenPos();
		}
		//if it's showing the popup for the highstakes room
		highStakesRoom = highStakes;
		
	}
	
	private void onCollect()
	{
		collectButton.isEnabled = false;
		
		// Same 1-to-3 range as showPopup; for any other stored tier the button is disabled but no
		// credits are added and no effect starts, so nothing here closes the popup.
		if(levelto >=1 && levelto <= 3) 
		{
			App.Player.AddCredits(Economy.collectionTierRewardsPRnJ[levelto-1], true);
			CollectEffect(Economy.collectionTierRewardsPRnJ[levelto-1]);
		}
	}
	
	/// <summary>
	/// Timeline: a 1s pause, the stat view slides back, then after the given seconds this
	/// component's own GameObject is switched off; OnCompleteCollectEffect passes 1.5.
	/// </summary>
	IEnumerator waitForTimeout(float seconds)
	{
        yield return new WaitForSeconds(1f);
		statViewTweenPos.Play(false);
		yield return new WaitForSeconds(seconds);
		NGUITools.SetActive(gameObject, false);
	}
	
	private void CollectEffect(int credits)
	{
		statViewTweenPos.Play(true);
		// After a 1.5s delay, a 1s tween runs on this object; each update emits one coin particle
		// regardless of the credit amount, and completion starts the close sequence.
		var config = new GoTweenConfig()
			.intProp("credits", 0)
		    .setDelay(1.5f)
			.onUpdate( (animUpdate) => {
				EmitCoin(credits);
			})
			.onComplete( (animComplete) =>  {
				OnCompleteCollectEffect();
			});

		Go.to(this, 1f, config);
	}
	
	private void EmitCoin(int val)
	{
		creditsSystem.Emit(1);
	}
	
	private void OnCompleteCollectEffect()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        StartCoroutine(waitForTimeout(1.5f));
	}
	
	private void ResetTweenPos()
	{
		statViewTweenPos.enabled = false;
		statViewTweenPos.gameObject.transform.localPosition = statViewTweenPos.from;
	}
}
