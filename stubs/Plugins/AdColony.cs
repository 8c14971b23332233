// Stand-in of the AdColony SDK (class AdColony and enum ADCVideoZoneType): no video is ever available
// and nothing is shown, so no handler is ever invoked.
public enum ADCVideoZoneType
{
}

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adShown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static int GetV4VCAmount(string zoneId)
	{
		return 0;
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	public static bool IsVideoAvailable()
	{
		return false;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		return false;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		return false;
	}
}
