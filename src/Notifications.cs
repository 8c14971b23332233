using UnityEngine;

/// <summary>
/// Local notifications of the device: lives refilled and event ending.
/// </summary>
public static class Notifications
{
	public static void inicializar(AndroidJavaObject activity)
	{
		throw new System.NotImplementedException();
	}

	public static void createNotificationVidas(int seconds)
	{
		throw new System.NotImplementedException();
	}

	public static void createNotificationEventEnding(int minutes)
	{
		throw new System.NotImplementedException();
	}
}
