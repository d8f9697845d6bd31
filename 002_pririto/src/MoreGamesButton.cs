/*
 * Refreshes the install counts and opens the more-games popup on click. It also tells the popup
 * whether the bonus popup was shown before, a fact it keeps in a static flag set by the
 * BonusCollectShownPreviously notification and shared by every button.
 */
using UnityEngine;
using pririto.plugins;

public class MoreGamesButton : MonoBehaviour
{
	static bool bonusPopupIsShown = false;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "BonusCollectShownPreviously");
	}

	void Start()
	{
		MoreGamesBonusManager.Instance.OpportuneRefresh();
	}

	void OnClick()
	{
		MoreGamesBonusManager.Instance.OpportuneRefresh();
		MoreGamesPopup.showFromBonusCollect = bonusPopupIsShown;
		ConnectionlessPopupManager.EnableWindow<MoreGamesPopup>(ConnectionlessPopupManager.WindowState.Background, true);
	}

	void BonusCollectShownPreviously(Notification n)
	{
		bonusPopupIsShown = (bool)n.data["ShownPopup"];
	}
}
