/*
 * On enable, shows the first credits package's amount with a plus sign; Collected hides the
 * window.
 */
using UnityEngine;

public class OOCWhaleRewardWindow : MonoBehaviour
{
	
	[SerializeField] private UILabel creditsLabel;

	void OnEnable()
    {
		if (this.creditsLabel)
		{
			this.creditsLabel.text = "+" + PackagesManager.GetPackageByIndex("credits", 0).getInt("amount", 0);
		}
	}
	
	void OnDisable()
	{
	}
	
	private void Collected()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
