/*
 * Handles chest purchases: it claims any purchase id containing "_chest" and reads the chest
 * number from the id's final character.
 */
using System;
using pririto.storage;
using UnityEngine;

public class ChestHandler : SpecialPurchaseHandler
{
    [SerializeField]
    public override string PackageId
    {
        get
        {
            return "_chest1";
        }
    }

    public override void HandlePurchase(ref PurchaseModel currentPurchase)
    {
        string purchaseId = currentPurchase.Id;
        
        if (string.IsNullOrEmpty(purchaseId))
        {
            return;
        }
        // int.Parse throws if the last character is not a digit, and only one digit is read, so
        // "_chest12" yields 2.
        int chestId = int.Parse(purchaseId[purchaseId.Length-1].ToString());
    }

    public override void HandlePurchaseFailed(){
    }

    
    public override bool CanHandlePurchase(string id) {
        if (id.Contains("_chest")) {
            return true;
        }
        return false;
    }
}
