/// <summary>
/// On the main thread, initializes local notifications for this game, clears existing
/// notifications, and then schedules the daily reminder again, in that order.
/// </summary>
public class LocalNotificationsComponent : AppComponent
{
	public LocalNotificationsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "LocalNotificationsComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		Log("clearNotifications!");
		pririto.plugins.LocalNotificationsPlugin.Initialize(gameName, true);
		pririto.plugins.LocalNotificationsPlugin.Clear();
		ScheduleNotificationManager.scheduleLocalNotifications(pririto.plugins.NotificationType.DAILY_REMINDER);
	}
}
