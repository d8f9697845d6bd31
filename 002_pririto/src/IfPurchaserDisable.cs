/*
 * Sets its own GameObject active from purchaser status on awake, on data ready and on enable.
 * Purchasers get enableInstead and everyone else gets its inverse. The check is skipped while
 * App.DataHandler or App.Player is null.
 */
using UnityEngine;

public class IfPurchaserDisable : OnDataReadySubscriber {

    [SerializeField]
    private bool enableInstead = false;

    protected override void DoAwake()
    {
        CheckToDisable();
        base.DoAwake();
    }

    protected override void DoOnDataReady()
    {
        CheckToDisable();
        base.DoOnDataReady();
    }

    private void OnEnable()
    {
        CheckToDisable();
    }

    private void CheckToDisable()
    {
        if(null != App.DataHandler && null != App.Player)
        {
            if(true == AdsWrapper.IsPurchaser())
            {
                NGUITools.SetActive(this.gameObject, enableInstead);
            } else {
             
               NGUITools.SetActive(this.gameObject, !enableInstead);
            }
        }
    }
}
