/*
 * A PurchaseReceipt subclass that adds nothing and inherits its hide-on-enable behaviour.
 */
using UnityEngine;

public class KeysReceipt : PurchaseReceipt
{

}
