/*
 * Builds a fixed pool of item objects under a grid the first time it is enabled with packages to
 * show. It then fills those items from InstalledAppsPlugin.PackagesToCheck on each enable and on
 * each OnDataReady notification. Items beyond the package count are hidden, so at most
 * moreGameSize games appear. A MoreGamesItemClick notification carries a package name that is
 * handed to OpenApp. When the popup was opened from the bonus flow, closing it returns the player
 * to the daily bonus window.
 */
using UnityEngine;
using System.Collections.Generic;
using pririto.plugins;


public class MoreGamesPopup : MonoBehaviour
{
	[UnityEngine.SerializeField]
	private UIGrid moreGamesGrid;
    [UnityEngine.SerializeField]
    private GameObject moreGamesItemPrefab;

    /// <summary>
    /// This is static so MoreGamesButton can set it before the window opens; ClosePopup clears it
    /// after one use.
    /// </summary>
    [HideInInspector]
    public static bool showFromBonusCollect = false;

    int moreGameSize = 10;

    List<MoreGamesItem> itemsToGenerate;

	void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "MoreGamesItemClick");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

	void OnEnable()
    {
        // With no packages the pool is never built and the grid stays empty.
        if (InstalledAppsPlugin.PackagesToCheck.Length <= 0) return;
        if (itemsToGenerate == null) CreateMoreGameItems();
		RefreshItems();
	}

    void OnDataReady()
    {
        RefreshItems();
    }

    void CreateMoreGameItems()
    {
        itemsToGenerate = new List<MoreGamesItem>();

        for (int i = 0; i < moreGameSize; i++)
        {
            GameObject go = Instantiate(moreGamesItemPrefab) as GameObject;

            // Single digits get zero-padded: i = 3 gives MoreGamesItem03, and all ten indexes fall
            // under 10, so the names run 00 to 09.
            go.name = "MoreGamesItem" + (i < 10 ? "0" : string.Empty) + i;
            go.transform.parent = moreGamesGrid.transform;
            go.transform.localPosition = new Vector3(0f, 0f, -10f);
            go.transform.localScale = new Vector3(1f, 1f, 1f);

            moreGamesGrid.repositionNow = true;

            MoreGamesItem api = go.GetComponent<MoreGamesItem>();
            // A prefab instance without a MoreGamesItem stays in the grid but is never filled or
            // hidden.
            if (api != null) itemsToGenerate.Add(api);
        }
    }

	void MoreGamesItemClick(Notification n)
	{
		string packageName = (string)n.data["packageName"];
		InstalledAppsPlugin.OpenApp(packageName, "utm_source=networkbonus");
	}

	void RefreshItems()
	{
		if (itemsToGenerate == null)
        {
            Debug.LogError("items are null");
            return;
        }

		for (int i = 0; i < itemsToGenerate.Count; i++)
		{
			itemsToGenerate[i].gameObject.SetActive(true);

            // With 6 packages, items 0 to 5 are filled and 6 to 9 hidden; with more than 10
            // packages, the extra ones are not shown.
            if (i < InstalledAppsPlugin.PackagesToCheck.Length)
            {
                InstalledAppsPlugin.GameApp gameApp = InstalledAppsPlugin.PackagesToCheck[i];

                itemsToGenerate[i].SetParams(gameApp);
            }
            else
            {
                itemsToGenerate[i].gameObject.SetActive(false);
            }
		}
	}

	void ClosePopup()
	{
        if (showFromBonusCollect)
        {
            showFromBonusCollect = false;
            ConnectionlessPopupManager.EnableWindow<CollectDailyBonus>();
        }
	}
}
