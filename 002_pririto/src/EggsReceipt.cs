/*
 * Eggs receipt type that adds nothing to PurchaseReceipt's behaviour.
 */
using UnityEngine;

public class EggsReceipt : PurchaseReceipt
{
}
