/*
 * Shows one game in the more-games list: its upper-case title, an icon loaded from the local cache
 * or downloaded, and play or install buttons tinted by whether the game is installed. SetParams
 * fills the item from a GameApp. A click posts MoreGamesItemClick with the package name, which
 * MoreGamesPopup uses to open the app. Clicks are ignored until an icon has landed in the texture,
 * and only the first click counts until CheckInstallation runs again.
 */
using UnityEngine;
using System.Collections;
using pririto.plugins;
using pririto.net;

public class MoreGamesItem : MonoBehaviour
{
	public UITexture texture;
	public UICarouselDraggableItem MCDraggable;
	public GameObject colliderObject;

	public GameObject playButtonUI;
	public GameObject installButtonUI;

	public UILabel gameTitle;

	public UITexture radialLight;
	public UISprite fluorescent;

	public GameObject comingSoon;
	public Color playColor = Color.green;
	public Color installColor = Color.yellow;

	[HideInInspector]
	bool hasClicked = false;

	private string packageName;

    bool isSetUp = false;
    int ghostNumber = 0;

    bool imageLoaded = false;

	void OnButtonClick(GameObject sender = null)
	{
		Debug.Log("MoreGamesItem - OnButtonClick " + packageName);

        // isSetUp turns true only when a non-null texture is assigned, so an item whose image
        // failed stays unclickable.
        if (!hasClicked && isSetUp)
        {
            hasClicked = true;

            NotificationCenter.DefaultCenter.PostNotification(this, "MoreGamesItemClick", new System.Collections.Hashtable { { "packageName", packageName } });
        }
	}

	public void SetParams(InstalledAppsPlugin.GameApp gameApp)
	{
		SetLabel(gameApp.GetGameName());

		packageName = gameApp.GetPackageName();

		LoadAsset(gameApp.GetAssetName());

		CheckInstallation(gameApp.isInstalled);
	}

	void LoadAsset(string _assetName)
	{
		string globalUrl = "http://cdn.gamestudio.example/network_games/" + _assetName;
		// The same asset name always maps to the same local key, so items showing one game share
		// the cached icon.
		string localUrl = "networkgameicon" + _assetName;

		if (!ImageRequest.ImageInLocal(localUrl))
		{
            NGUITools.SetActive(comingSoon, false);

            ImageRequest request = new ImageRequest(globalUrl, localUrl, OnImageLoaded, false, false, true);
		}
		else
		{
            if (_assetName == null) return;

            // imageLoaded stops a second local load when SetParams runs again on a later refresh.
            if (!imageLoaded)
            {
                NGUITools.SetActive(comingSoon, false);

                Texture2D texture = ImageRequest.LoadLocally(globalUrl, localUrl);
                OnImageLoaded(texture);
            }
		}
	}
	
	void OnImageLoaded(Texture2D t)
	{
        // This is set even for a null texture, so the item does not try another local load after a
        // failed one.
        imageLoaded = true;

		if (t == null)
		{
			return;
		}

		if (texture != null)
		{
			texture.mainTexture = t;
			texture.enabled = true;
            isSetUp = true;
		}
        else
        {
            ghostNumber++;
        }
	}
	
	public void SetLabel(string gameName)
	{
        gameTitle.text = gameName.ToUpper();
	}

	void SetColor(bool isInstalled)
	{
		if (radialLight)
		{
			radialLight.color = isInstalled ? playColor : installColor;
		}
		if (fluorescent)
		{
			fluorescent.color = isInstalled ? playColor : installColor;
		}
	}

	public void CheckInstallation(bool isInstalled)
	{
		// Resetting hasClicked lets the item be clicked again after each refresh.
		hasClicked = false;

		SetColor(isInstalled);

		NGUITools.SetActive(playButtonUI, isInstalled);
		NGUITools.SetActive(installButtonUI, !isInstalled);
	}
}
