/*
 * Shows the player's VIP progress in two labels: the bonus of the current tier, and how much more
 * to spend and the bonus that unlocks. Awake subscribes once to the upsell's purchase click, which
 * hides the window. Enabling the window or a localization change recomputes both labels from the
 * player's total purchases and the VIP configuration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BonusImpulseWindow : MonoBehaviour 
{
    [SerializeField]
    private ScaledUpsell scaledUpsell;

    /// <summary>
    /// Keeps Initialize from adding the click handler twice.
    /// </summary>
    private bool hasInitialized = false;

	public UILabel moneyToSpendLabel;
	public UILabel currPercentLabel;
	private int oldRemaining = 100;

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}

    private void Awake()
    {
        Initialize();
    }

    private void OnEnable()
    {
        Repaint();
    }

	private void Initialize()
	{
        if (!this.hasInitialized) 
        {
            this.scaledUpsell.PurchaseClicked += HandlePurchaseClicked;
            this.hasInitialized = true;
        }
	}

    void HandlePurchaseClicked (object sender, EventArgs e)
    {
        NGUITools.SetActive(gameObject, false);
    }

	private void Repaint()
	{
        // Before storage exists the labels keep their previous text.
        if (App.Storage == null)
            return;

        int moneySpent = (int)Math.Round(App.Player.TotalPurchase);
        int vipLevel = VipHandler.Instance.GetVIPLevel();
        List<Dictionary<string, int>> vipConfigs = VipHandler.Instance.GetVIPConfiguration();
        int maxAmount = VipHandler.Instance.GetMaxAmount();
		
		// Bonus indexes are one below the VIP level, so level 0 gives -1 and the label shows +0.
		setCurrPercentLabel(vipLevel - 1);
		// For example, at level 2 with configs[2] amount 500 and 320 spent, it shows 180 for bonus
		// index 2; past the last entry it targets maxAmount and clamps the index.
		setLudicriousLabel((vipLevel < vipConfigs.Count ? vipConfigs[vipLevel]["amount"] : maxAmount) - moneySpent, Math.Min(vipLevel, vipConfigs.Count - 1));
	}

    private void setLudicriousLabel(int remaining, int currentCardLevel)
    {
        this.moneyToSpendLabel.text = Localization.Localize("vip_spend") + 
            " $" + remaining.ToString("n0") +
            " " + Localization.Localize("vip_to_get") + 
            " " + string.Format(
                Localization.Localize("player_card_remaining_amount"),
                VipHandler.Instance.GetVIPBonusByIndex(currentCardLevel));
    }

    private void setCurrPercentLabel(int currentCardLevel)
    {
        if (currentCardLevel >= 0)
        {
            this.currPercentLabel.text = "+ " + string.Format(
                Localization.Localize("player_card_current_amount"),
                VipHandler.Instance.GetVIPBonusByIndex(currentCardLevel));
        }
        else
        {
            this.currPercentLabel.text = "+ " + string.Format(
                Localization.Localize("player_card_current_amount"),
                0);
        }
    }

	void OnLocalize()
	{
		Repaint();
	}
}
