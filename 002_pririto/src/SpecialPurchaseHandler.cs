/*
 * Abstract Unity component base whose subclasses claim purchase ids and apply those purchases to
 * the current PurchaseModel.
 */
using UnityEngine;

public abstract class SpecialPurchaseHandler : MonoBehaviour
{
    [SerializeField]
    public abstract string PackageId { get; }
    public abstract void HandlePurchase(ref PurchaseModel currentPurchase);
    public abstract bool CanHandlePurchase(string id);
    /// <summary>
    /// Does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void HandlePurchaseFailed() { }
}
