/*
 * Window for collecting the daily installed-games bonus. On each enable it hooks its buttons and
 * the manager's refreshRatio event once, starts a refresh, and hides itself if collection isn't
 * allowed. Collecting stamps the time at once; when the bonus is above zero it plays the coin
 * effect and credits the player two seconds later, then the window closes. The increase button
 * sends the player to the more-games screen and closes the window. Closing plays the tweens in
 * reverse and deactivates the window once they finish.
 */
using UnityEngine;

public class UIMoreGamesBonus : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel installedLabel;
	public GameObject collectButton;
	public GameObject increaseButton;
	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;

	public GameObject coinAnimaion;

	private bool registeredEvent = false;

	bool clickIncrementBonus = false;

	void OnEnable()
	{

		// Hooks are added only once, so re-enabling doesn't add duplicates; the event hook is
		// removed in OnDestroy.
		if (!registeredEvent)
		{
			registeredEvent = true;
			UIEventListener.Get(collectButton).onClick += CollectButtonClick;
			UIEventListener.Get(increaseButton).onClick += IncreaseBonusButtonClick;

			MoreGamesBonusManager.refreshRatio += Refresh;
		}

		MoreGamesBonusManager.Instance.OpportuneRefresh();

		if (!MoreGamesBonusManager.CanCollect)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	void OnDisable()
	{
		// The tweens are reset so the next opening starts from the initial state.
		tweenScale.Reset();
		tweenScale.enabled = false;
		tweenAlpha.Reset();
		tweenAlpha.enabled = false;
		coinAnimaion.SetActive(false);
		clickIncrementBonus = false;
	}

	void OnDestroy()
	{
		MoreGamesBonusManager.refreshRatio -= Refresh;
	}

	public void Refresh()
	{
		amountLabel.text = MoreGamesBonusManager.BonusRatioString;
		installedLabel.text = MoreGamesBonusManager.GamesInstalledRatio;
        NGUITools.SetActive(increaseButton, !MoreGamesBonusManager.AllInstalled);
	}

	void PlayCoinEffect()
	{
		NGUITools.SetActive(coinAnimaion, true);
	}

	void ManagerAwardPlayer()
	{
		MoreGamesBonusManager.AwardPlayer();
	}

	void ShutOff()
	{
		NGUITools.SetActive(gameObject, false);
	}

	
	void CloseObject()
	{
		// A payout still waiting for its animation is granted now rather than dropped.
		if (IsInvoking("ManagerAwardPlayer"))
		{
			ManagerAwardPlayer();
		}

		CancelInvoke();

		//Play disappear animation
		tweenScale.Play(true);

		tweenAlpha.Play(true);

		// Deactivation waits for the scale tween's delay plus its duration.
		Invoke("ShutOff", tweenScale.duration + tweenScale.delay);
	}

	public void CollectButtonClick(GameObject sender)
	{

		if (MoreGamesBonusManager.CanCollect)
		{
			// The time is stamped before the delayed award, so a second click during the animation
			// fails CanCollect.
			MoreGamesBonusManager.CanCollect = false;

			CancelInvoke();

			bool totalBonusIsNotZero = MoreGamesBonusManager.GetTotalBonus() > 0;

			if (totalBonusIsNotZero)
			{
				PlayCoinEffect();
			}

			if (totalBonusIsNotZero)
			{
				Invoke("ManagerAwardPlayer", 2);
			}

			// The close comes after the payout: 2.5 s after a 2 s award, or 0.1 s when there is
			// nothing to pay.
			Invoke("CloseObject", totalBonusIsNotZero ? 2.5f : 0.1f);
			clickIncrementBonus = false;
		}
	}

	public void IncreaseBonusButtonClick(GameObject sender)
	{
		MoreGamesBonusManager.Instance.GoIncreaseBonus(true);
		clickIncrementBonus = true;
		CloseObject();
	}

	private void TryShowWatchVideos()
	{
		if (!AdsWrapper.IsPurchaser() && FeatureLocker.IsFeatureUnlocked("WATCH VIDEOS", defaultUnlockLevel: MonetizationPopup.WatchVideos))
		{
			ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(ConnectionlessPopupManager.WindowState.Background, true);
		}
	}
}
