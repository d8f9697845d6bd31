/*
 * Shows one game entry with its name, a reward amount and either an install button or the reward.
 * SetParams stores the values and then calls Refresh to choose which one shows.
 */
using UnityEngine;

public class UIGameTitle : MonoBehaviour {
	public UILabel gameName;
	public UILabel amount;
	public GameObject installButton;

	public int gameIndex = 0;
	private bool isInstalled = false;

	private UILabel amountLabel;

	private string marketURL = string.Empty;

	public bool IsInstalled{
		get { return isInstalled; }
		set { isInstalled = value; }
	}

	public void SetParams(int GameIndex,string GameName,int reward,bool installed,string url)
	{
		gameIndex = GameIndex;
		gameName.text = GameName;
		// The "#,##0" format groups thousands, so a reward of 1500 shows as "+1,500" under a
		// comma-separator culture.
		amount.text = "+" + reward.ToString("#,##0");
		isInstalled =  installed;
		marketURL = url;

		Refresh();
	}

	public void Refresh(){
		installButton.SetActive (!isInstalled);
		// This toggles the amount label's parent object, so everything grouped under that parent
		// shows or hides with it.
		amount.transform.parent.gameObject.SetActive(isInstalled);
	}

	public void InstallGame ()
	{
		Application.OpenURL(marketURL);
	}
}
