/*
 * Holds contribution data and deactivates its own GameObject as soon as it is enabled.
 */
using UnityEngine;

public class ClubsReceipt : MonoBehaviour
{    
    public int contributionAmount = 0;
    public ContributionCondition contributionCondition;

    private void OnEnable()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
