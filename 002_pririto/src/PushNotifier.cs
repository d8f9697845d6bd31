/*
 * Turns local notifications on or off for the configured type. The ALL type goes to the plugin's
 * all-at-once calls instead of the single-type ones.
 */
using UnityEngine;
using pririto.plugins;

public class PushNotifier : MonoBehaviour
{	
	[SerializeField] public NotificationType PushType;
	
	public void NotifyOn()
	{
		if( PushType == NotificationType.ALL )
		{
			LocalNotificationsPlugin.EnableNotifications();
		}
		else
		{
			LocalNotificationsPlugin.EnableNotification( PushType );
		}
	}
	
	public void NotifyOff()
	{
		if( PushType == NotificationType.ALL )
		{
			LocalNotificationsPlugin.DisableNotifications();
		}
		else
		{
			LocalNotificationsPlugin.DisableNotification( PushType );
		}
	}
}
