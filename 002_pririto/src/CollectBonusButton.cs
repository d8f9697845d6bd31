/*
 * Switches a bonus button between a ready-to-collect label group and a countdown group. On every
 * frame it compares the time since the player's last daily credits with
 * Economy.periodicIntervalSeconds. ShowLoginBonusWindow opens the CollectDailyBonus popup at layer
 * 128.
 */
using UnityEngine;
using System;
using pririto.storage;

public class CollectBonusButton : MonoBehaviour 
{
    public GameObject TextLabelGrp;
    public GameObject TimerLabelGrp;

	void Start () 
    {
	}
	
    void Update()
    {
        if ((DateTime.UtcNow - App.Player.last_daily_credits).TotalSeconds > Economy.periodicIntervalSeconds)
        {
            NGUITools.SetActive(TimerLabelGrp, false);
            NGUITools.SetActive(TextLabelGrp, true);
        }
        else
        {
            NGUITools.SetActive(TimerLabelGrp, true);
            NGUITools.SetActive(TextLabelGrp, false);
        }
    }
    private void ShowLoginBonusWindow()
    {
        ConnectionlessPopupManager.EnableWindow<CollectDailyBonus>(128);
    }
}
