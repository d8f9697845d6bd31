/*
 * Whenever a level loads, destroys each direct child that carries a DestroyOnLevelWasLoaded
 * component.
 */
using UnityEngine;

public class DestroyChildrenOnLevelWasLoaded : MonoBehaviour
{
	void OnLevelWasLoaded()
    {
        for( int i = 0; i < gameObject.transform.childCount; i++ )  
        {
            GameObject thisChild = gameObject.transform.GetChild( i ).gameObject;

            if( thisChild.GetComponent<DestroyOnLevelWasLoaded>() != null )  
            {
                // Destroy is deferred to the end of the frame, so childCount and the indexes stay
                // stable during the loop.
                Destroy(thisChild);
            }    
		}    
	}		
}
