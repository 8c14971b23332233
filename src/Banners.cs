using UnityEngine;

/// <summary>
/// Interstitial ads of the device (AdMob zones), through the banners plugin of the Android
/// activity.
/// </summary>
public static class Banners
{
	private const string PLUGIN_CLASS = "com.plugins.banners.Interstitials";

	private static AndroidJavaObject currentActivity;

	public static void inicializar(AndroidJavaObject activity)
	{
		currentActivity = activity;
		using (AndroidJavaClass plugin = new AndroidJavaClass(PLUGIN_CLASS))
		{
			plugin.CallStatic("init", currentActivity, mobileIntegration.BANNERS_KEY);
		}
	}

	/// <summary>
	/// Loads an interstitial of the zone, so that it is ready when shown.
	/// </summary>
	public static void setupInterstitial(string zoneId)
	{
		GGManager.Log("Banners setupInterstitial " + zoneId);
		call("setupInterstitial", zoneId);
	}

	public static void showInterstitial(string zoneId)
	{
		GGManager.Log("Banners showInterstitial " + zoneId);
		call("showInterstitial", zoneId);
	}

	/// <summary>
	/// Does nothing until inicializar has given the activity.
	/// </summary>
	private static void call(string method, string zoneId)
	{
		if (currentActivity == null)
			return;
		using (AndroidJavaClass plugin = new AndroidJavaClass(PLUGIN_CLASS))
		{
			plugin.CallStatic(method, currentActivity, zoneId);
		}
	}
}
