/// <summary>
/// Script to attach to any button that can initiate a store transaction.
/// Set the purchase point of this link in the inspector.
/// </summary>
using UnityEngine;

public class PurchasePointTracker : MonoBehaviour {
    [SerializeField]
    private TrackerPurchasePoints currentPoint;
    private void OnClick() 
    {
        // The static point stays set until another tracker overwrites it.
        PurchaseProxy.CurrentPurchasePoint = currentPoint;
    }
}
