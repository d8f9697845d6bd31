/*
 * Each time this object is enabled, asks GooglePlusOnePlugin to show for the configured marketUrl.
 */
using UnityEngine;


public class OnEnableShowGooglePlusOne : MonoBehaviour
{
	void OnEnable()
	{
		GooglePlusOnePlugin.Show( App.Config.Key("marketUrl") );
	}
	
	void OnDisable()
	{
	}	
}
