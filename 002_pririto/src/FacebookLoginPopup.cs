/*
 * On enable, the label shows half the total of the first credits package with group separators,
 * for example +25,000 for 50000.
 */
using UnityEngine;


public class FacebookLoginPopup : MonoBehaviour {
    [SerializeField]
    private UILabel creditsAmountLabel;

    void OnEnable()
    {
        this.creditsAmountLabel.text = "+" + (PackagesManager.GetTotalAmountByPackage(PackagesManager.GetPackageByIndex("credits", 0))/2).ToString("##,##0");
    }

    private void Connect()
	{
	}
	
	private void Close()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
