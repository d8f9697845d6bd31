/*
 * Popup for the promoted game. init sets the name and reward labels and loads the icon from a
 * local cache or a download. A global "installGameOfTheWeek" event calls
 * InstalledAppsPlugin.OpenApp for the stored package with a source tag. That listener is added in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using pririto.net;
using pririto.plugins;
using Com.EpixCode.Util.Events;

public class GameOfTheWeekWindow:MonoBehaviour {
	[SerializeField]
	private UILabel gameNameLabel;
	[SerializeField]
	private UILabel rewardLabel;

	[SerializeField]
	private UITexture assetIconTexture;

	private string assetName;
	private string gamePackage;
	private bool imageLoaded = false;
	private int ghostNumber;

	public void Awake() {
		EventExtension.AddGlobalEventListener(this, "installGameOfTheWeek", OnInstallButton, 1);
	}

	public void init(string gameName, string assetName, string gamePackage, decimal reward) {
		this.assetName = assetName;
		this.gamePackage = gamePackage;

		gameNameLabel.text = gameName;
		// Formats with thousands separators and no decimals, e.g. 12500 shows as "12,500" followed
		// by the currency's name.
		rewardLabel.text = reward.ToString("#,##0") + " " + App.StoreConfig.CurrencyTheme.MainCurrencyPrettyName;

		LoadAsset();
	}

	private void OnInstallButton(IEventObject obj) {
		if(gamePackage != null)
			InstalledAppsPlugin.OpenApp(gamePackage, "utm_source=gameoftheweek");
	}

    private void LoadAsset() {
        string STORE_ICON_BASE_URL = "http://cdn.gamenet.example/network_games/";
        string _ImageUrl = STORE_ICON_BASE_URL + assetName;

        string localImageFileName = "networkgameicon" + assetName;

        // Without a cached file, an ImageRequest is created with OnImageLoaded as its callback.
        // With a cached file, the texture is read locally, once, guarded by imageLoaded.
        if (!ImageRequest.ImageInLocal(localImageFileName)) {
            ImageRequest _req = new ImageRequest(_ImageUrl, localImageFileName, OnImageLoaded, false, false, true);
        } else {
            if(assetName == null) return;
            if(!imageLoaded) {
                Texture2D tex = ImageRequest.LoadLocally(_ImageUrl,localImageFileName);
                OnImageLoaded(tex);
            }
        }
    }
    
    private void OnImageLoaded(Texture2D t) {
        // Set before the null check, so a failed load also counts as loaded.
        imageLoaded = true;
        if (t == null) {
            return;
        }
        if (assetIconTexture != null) {
            assetIconTexture.mainTexture = t;
            assetIconTexture.enabled = true;
        } else ++ghostNumber; 
    }

    void OnDestroy() {
		EventExtension.RemoveGlobalEventListener(this, "installGameOfTheWeek", OnInstallButton);
	}
}
