using UnityEngine;

/// <summary>
/// Interstitial ads of the device.
/// </summary>
public static class Banners
{
	public static void inicializar(AndroidJavaObject activity)
	{
		throw new System.NotImplementedException();
	}

	public static void setupInterstitial(string zoneId)
	{
		throw new System.NotImplementedException();
	}

	public static void showInterstitial(string zoneId)
	{
		throw new System.NotImplementedException();
	}
}
