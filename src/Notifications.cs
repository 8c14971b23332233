using UnityEngine;

/// <summary>
/// Local notifications of the device: lives refilled and event ending, scheduled through the
/// notifications plugin of the Android activity. Each kind has its own id, so scheduling it again
/// replaces the pending one.
/// </summary>
public static class Notifications
{
	private const string PLUGIN_CLASS = "com.plugins.notifications.LocalNotifications";
	private const int ID_VIDAS = 1;
	private const int ID_EVENT_ENDING = 2;

	private static AndroidJavaObject currentActivity;

	public static void inicializar(AndroidJavaObject activity)
	{
		currentActivity = activity;
	}

	public static void createNotificationVidas(int seconds)
	{
		schedule(ID_VIDAS, seconds, LocaleManager.getLiteral("notification_lifes_title"), LocaleManager.getLiteral("notification_lifes_desc"));
	}

	public static void createNotificationEventEnding(int minutes)
	{
		schedule(ID_EVENT_ENDING, minutes * 60, LocaleManager.getLiteral("notification_event_ending_title"), LocaleManager.getLiteral("notification_event_ending_desc"));
	}

	/// <summary>
	/// Does nothing until inicializar has given the activity.
	/// </summary>
	private static void schedule(int id, int seconds, string title, string text)
	{
		GGManager.Log("Notifications schedule " + id + " in " + seconds + " s");
		if (currentActivity == null)
			return;
		using (AndroidJavaClass plugin = new AndroidJavaClass(PLUGIN_CLASS))
		{
			plugin.CallStatic("scheduleNotification", currentActivity, id, seconds, title, text);
		}
	}
}
