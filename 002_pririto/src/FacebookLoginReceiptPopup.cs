using UnityEngine;


/// <summary>
/// On enable, the label shows half of the first credits package's total, such as +25,000 for 50000.
/// </summary>
public class FacebookLoginReceiptPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel creditsAmountLabel;

    void OnEnable()
    {
        this.creditsAmountLabel.text = "+" + (PackagesManager.GetTotalAmountByPackage(PackagesManager.GetPackageByIndex("credits", 0))/2).ToString("##,##0");
    }

    private void Collect()
    {
    }
}
