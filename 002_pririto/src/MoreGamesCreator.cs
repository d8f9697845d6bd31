/*
 * Builds and refreshes the items of a more-games carousel. On Start it subscribes CreateItems to
 * MoreGamesBonusManager.refreshRatio once and fills the carousel with eight placeholder items made
 * from the prefab. Each refresh then grows the list to match InstalledAppsPlugin.PackagesToCheck,
 * and a coroutine gives item i the data and installed state of package i. The subscription is
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pririto.plugins;

public class MoreGamesCreator : MonoBehaviour {
    public CameraOperator cameraOperator;
    public UICarousel carousel;
    public MoreGamesItem prefab;
    bool isCreated = false;
    bool registeredEvent = false;
    List<MoreGamesItem> itemList;
    GameObject contentsPrefab;
    void Start ()
    {
        Intialize();
    }

    void Intialize()
    {
        // itemList is created here, and CreateItems can only fire after this subscription, so the
        // list already exists whenever it adds items.
        if (!registeredEvent)
        {
            registeredEvent = true;
            itemList = new List<MoreGamesItem>();
            MoreGamesBonusManager.refreshRatio += CreateItems;
        }
        if (!isCreated)
        {
            isCreated = true;
            CreateStandIns(8);
        }
        if (transform.GetChildCount() > 0)
            RepositionCarousel();
    }

    void OnDestroy()
    {
        MoreGamesBonusManager.refreshRatio -= CreateItems;
    }

    void CreateItems()
	{
        if (!isCreated)
        {
            isCreated = true;
            CreateStandIns(8);
        }

		StartCoroutine(UpdateItemsSlowly());

        if (transform.GetChildCount() > 0)
            RepositionCarousel();
	}

    void CreateStandIns(int count)
    {
        for (int i = 0; i < count; i++)
        {
            MoreGamesItem item = NGUITools.AddChild(carousel.gameObject, prefab.gameObject).GetComponent<MoreGamesItem>();
            // Each new item is given the carousel it belongs to.
            item.MCDraggable.SetCarousel(carousel);
            itemList.Add(item);
        }

        RepositionCarousel();
    }

	void UpdateItems()
	{
		if (InstalledAppsPlugin.PackagesToCheck.Length > itemList.Count)
		{
			CreateStandIns(InstalledAppsPlugin.PackagesToCheck.Length - itemList.Count);
		}

		if (InstalledAppsPlugin.PackagesToCheck.Length <= 0)
		{
			Debug.LogWarning("############################################");
            Debug.LogWarning("######### INSTALLED APPS NULL ##############");
            Debug.LogWarning("############################################");
            return;
		}
		for (var i = 0; i < InstalledAppsPlugin.PackagesToCheck.Length; i++)
		{
			itemList[i].SetParams(InstalledAppsPlugin.PackagesToCheck[i]);
			itemList[i].CheckInstallation(InstalledAppsPlugin.PackagesToCheck[i].isInstalled);
        }
	}

	IEnumerator UpdateItemsSlowly()
	{
		// Items are matched to packages by index, so the list must be at least as long as the
		// package array; for example, 10 packages and 8 items add 2 more.
		if (InstalledAppsPlugin.PackagesToCheck.Length > itemList.Count)
		{
			CreateStandIns(InstalledAppsPlugin.PackagesToCheck.Length - itemList.Count);
		}

		if (InstalledAppsPlugin.PackagesToCheck.Length <= 0)
		{
			Debug.LogWarning("############################################");
            Debug.LogWarning("######### INSTALLED APPS NULL ##############");
            Debug.LogWarning("############################################");
            yield return null;
		}

		Debug.LogWarning("Initially "+ InstalledAppsPlugin.PackagesToCheck.Length + " and item list is "+ itemList.Count);

		for (var i = 0; i < InstalledAppsPlugin.PackagesToCheck.Length; i++)
		{
			itemList[i].SetParams(InstalledAppsPlugin.PackagesToCheck[i]);
			itemList[i].CheckInstallation(InstalledAppsPlugin.PackagesToCheck[i].isInstalled);
			// Three end-of-frame waits per item spread the updates over several frames instead of
			// doing them all at once.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
        }
	}

    void RepositionCarousel()
    {
        carousel.Reposition();
    }
}
