/*
 * Static level-loading helpers that run pre-load steps and then call Application.LoadLevel.
 */
using UnityEngine;

public class SLCWrapper
{
    public SLCWrapper()
    {
    }

    public static void LoadLevel(string sceneName)
    {
        ExecuteBeforeLevelLoad(sceneName);
        Application.LoadLevel(sceneName);
    } 

    public static void LoadLevel(int levelIndex)
    {
        ExecuteBeforeLevelLoad("loaded via number index");
        Application.LoadLevel(levelIndex);
    }

    /// <summary>
    /// The steps run in order: start a LoadTimer labelled "current -&gt; target", run
    /// GameLevelLoadLogic, save PlayerPrefs, and clear the window queue. Loading by index gives a
    /// label such as "Menu -&gt; loaded via number index".
    /// </summary>
    static void ExecuteBeforeLevelLoad(string sceneName)
    {
        MonoSingletonSelfGenerating<LoadTimer>.Instance.StartTimer(Application.loadedLevelName + " -> " + sceneName, true);
        GameLevelLoadLogic.Execute(sceneName);
        PlayerPrefs.Save();

        AbstractWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
    }
}
