/*
 * Drives a two-state switch built from an On and an Off button object, where clicking the visible
 * one flips the state. Toggle shows the matching button, mirrors the state onto follower switches
 * and posts an optional notification carrying a "state" entry. It also saves the state under a
 * PlayerPrefs key when asked and can send it to listed objects by message. Start takes the first
 * state from the saved key, else from the local-notification plugin when a PushNotifier sits on
 * the same object, else from startToggled.
 */
using UnityEngine;
using System.Collections;
using System;

public class ToggleableButton : MonoBehaviour
{
	[SerializeField] string functionName = string.Empty;
	[SerializeField] string notificationName = string.Empty;
	[SerializeField] ButtonClickedEvent OnButton;
	[SerializeField] ButtonClickedEvent OffButton;	
	
	[SerializeField] ToggleableButton[] followers;
	
	[SerializeField] bool startToggled = false;
	
	[SerializeField] bool sendNotifications = false;
	[SerializeField] GameObject[] objectsToNotify;
	
	[SerializeField] bool isSavedState = false;
	[SerializeField] string savedStateKey = string.Empty;
	
	bool isInitialized = false;
	
	void Start()
	{	
		OnButton.ButtonClicked += new EventHandler( HandleOnButtonClicked );
		OffButton.ButtonClicked += new EventHandler( HandleOffButtonClicked );
		
		if( isSavedState && !string.IsNullOrEmpty( savedStateKey ) )
		{
			// A missing key reads as 1, so saved switches start on.
			Toggle( PlayerPrefs.GetInt( savedStateKey, 1 ) != 0 );
			isInitialized = true;
			return;
		}
			
		var pushNotifier = GetComponent<PushNotifier>();
		if( null != pushNotifier && !isInitialized )
		{
			bool enabled = pririto.plugins.LocalNotificationsPlugin.IsNotificationEnabled( pushNotifier.PushType );
			if( pushNotifier.PushType == pririto.plugins.NotificationType.ALL )
			{
				// For the ALL type, only the buttons are set, through PrivateSetOn, so no
				// followers, notifications or saving run at start.
				enabled = pririto.plugins.LocalNotificationsPlugin.AllOn();
				PrivateSetOn( enabled );
				isInitialized = true;
			}
			else
			{
				Toggle( enabled );
				isInitialized = true;
			}
		}
		else
		{
			if( !isInitialized )
			{
				Toggle( startToggled );
			}
		}
	}
	
	void PrivateSetOn( bool isOn )
	{
		NGUITools.SetActive( OnButton.gameObject, isOn );
		NGUITools.SetActive( OffButton.gameObject, !isOn );
	}

	public void Toggle( bool isOn )
	{
		NGUITools.SetActive( OnButton.gameObject, isOn );
		NGUITools.SetActive( OffButton.gameObject, !isOn );
		// Followers are toggled recursively with no guard, so they must not form a loop back to
		// this button.
		foreach( var follower in followers )
		{
			if( null != follower )
			{
				follower.Toggle( isOn );
			}
		}
	
		if( notificationName != string.Empty ) 
		{			
			NotificationCenter.DefaultCenter.PostNotification( null, notificationName, new System.Collections.Hashtable() { { "state", isOn } } );
		}
		
		if( isSavedState && !string.IsNullOrEmpty( savedStateKey ) )
		{
			PlayerPrefs.SetInt( savedStateKey, isOn ? 1 : 0 );
		}		
		
		if( !sendNotifications )
			return;
		
		foreach( var obj in objectsToNotify )
		{
			obj.SendMessage( functionName, isOn, SendMessageOptions.DontRequireReceiver );
		}		
	}
    
	void HandleOnButtonClicked (object sender, EventArgs e)
	{
		// The On button is the one visible while on, so its click switches the state off.
		Toggle( false );
	}
    
	void HandleOffButtonClicked (object sender, EventArgs e)
	{
		Toggle( true );
	}
}
