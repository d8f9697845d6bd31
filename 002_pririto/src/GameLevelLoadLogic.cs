/*
 * Runs cleanup before a level load. If a Game instance exists, it is told to clean up, and then
 * Resources.UnloadUnusedAssets frees assets that nothing references.
 */
using UnityEngine;


public class GameLevelLoadLogic
{
    #region CONSTANTS
    private const string clubsSceneName = "ClubsScene"; // do not change!
    private const string scrapbooksSceneName = "ScrapbookScene"; // do not change!
    #endregion

    #region MEMBER PROPERTIES
    private static string LoadedLevel {
        get {
            return Application.loadedLevelName;
        }
    }
    #endregion
    
    #region STATES
    public static void Execute( string sceneName = "" )
    {
        if( null != Game.getInstance() )
        {
            Game.getInstance().CleanUp( );
        }

        // This comes after CleanUp so that references CleanUp dropped can count in the same unload
        // pass.
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
