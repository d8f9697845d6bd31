/*
 * Loads the MoreGames_Contents prefab from Resources one frame after Awake and adds it as a child.
 * It keeps the prefab's MoreGamesCreator in moreGamesCreator, sets the child active only if
 * activeOnStart is set, and times the load with LoadTimer.
 */
using System.Collections;
using UnityEngine;

public class MoreGamesInstantiator : MonoSingleton<MoreGamesInstantiator>
{
    [HideInInspector]
    public MoreGamesCreator moreGamesCreator;
    
    public bool activeOnStart;

    void Awake()
    {
        StartCoroutine(InstantiateMoreGamesCreator());
    }

    IEnumerator InstantiateMoreGamesCreator()
    {
        yield return new WaitForEndOfFrame();
        MonoSingletonSelfGenerating<LoadTimer>.Instance.StartTimer("MoreGames_Contents (Prefab Load)");
        GameObject prefab = Resources.Load("MoreGames_Contents", typeof (GameObject)) as GameObject;
        if (!prefab)
        {
            Debug.LogError("Failed to load MoreGames_Contents");
            // If the load fails, the component disables itself and moreGamesCreator stays null.
            enabled = false;
            yield break;
        }
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        moreGamesCreator = go.GetComponent<MoreGamesCreator>();
        NGUITools.SetActiveSelf(go, activeOnStart);
        MonoSingletonSelfGenerating<LoadTimer>.Instance.StopTimer("MoreGames_Contents (Prefab Load)");
    }
}
