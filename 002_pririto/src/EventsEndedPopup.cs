/*
 * Returns to the menu scene after resetting location IDs, then hides itself.
 */
using UnityEngine;

public class EventsEndedPopup : MonoBehaviour
{
	public void backToMenu( )
	{
		MonoSingletonSelfGenerating<LocationsManager>.Instance.resetAndReinitIDs( );

		SceneTransitionManager.LoadLevel( "Menu_Scene" );
		gameObject.SetActive( false );
	}

}
