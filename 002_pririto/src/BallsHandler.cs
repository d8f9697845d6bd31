/*
 * Handles purchases of extra-ball packages. It recognizes an id that appears among the "balls"
 * package definitions. When a purchase goes through or fails, it plays the matching effect if an
 * effects manager exists. A successful purchase is then passed on to the clubs bonus handler by
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class BallsHandler : SpecialPurchaseHandler {

    public override string PackageId { get { return "bingo_moreballs"; } }

    public override bool CanHandlePurchase(string id)
    {
        List<Dictionary<string, object>> modelList = PackagesManager.GetSpecificPackages("balls");
        foreach(Dictionary<string, object> purchaseModel in modelList)
        {
            // Matches the id against every value of each package dictionary, under any key.
            if(purchaseModel.ContainsValue(id))
                return true;
        }

        return false;
    }

    public override void HandlePurchase(ref PurchaseModel currentPurchase)
    {
        String packageId = currentPurchase.Id;
        if (string.IsNullOrEmpty(packageId))
            return;

        if (null != VFX_Manager.Instance)
            VFX_Manager.Instance.MoreBallsPurchased();

        (ClubsBonusHandler.Instance).ProcessPurchase(ref currentPurchase);
    }

    public override void HandlePurchaseFailed()
    {
        if (null != VFX_Manager.Instance)
            VFX_Manager.Instance.OnBallsPurchaseFailed();

    }
}
