using UnityEngine;

/// <summary>
/// Ad video platform adcolony.
/// </summary>
public class AdVideoPlatformAdcolony : AdVideoPlatform
{
	public const string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";
	public const string ADCOLONY_V4VC_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
	
	/// <summary>
	/// The coins reward.
	/// </summary>
	private static int coins_reward;
	
	/// <summary>
	/// Determines if is ad to play
	/// </summary>
	private static bool is_ad_to_play;
	
	/// <summary>
	/// Init the specified _callb.
	/// </summary>
	/// <param name="_callb">Callback.</callb></param>
	public override void Init(onRewarderVideoViewed _callb)
	{
		
		callback = _callb;
		AdColony.Configure ("1.0", ADCOLONY_APP_ID, ADCOLONY_V4VC_ZONE_ID);
		// These handlers are static on AdColony, so a second Init replaces the handlers of the
		// first instance.
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		
		// A zone amount of 0 falls back to 50. The callback still receives the amount from
		// OnV4VCResult, not coins_reward.
		coins_reward = AdColony.GetV4VCAmount (ADCOLONY_V4VC_ZONE_ID);
		if (coins_reward == 0)
			coins_reward = 50;
	}
	
	/// <summary>
	/// Determines whether this instance is rewarded video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is rewarded video available; otherwise, <c>false</c>.</returns>
	public override bool isRewardedVideoAvailable()
	{
		return AdColony.IsV4VCAvailable(ADCOLONY_V4VC_ZONE_ID);
	}	
	
	/// <summary>
	/// Determines whether this instance is video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad video available; otherwise, <c>false</c>.</returns>
	public override bool isAdVideoAvailable()
	{
		return AdColony.IsVideoAvailable();
	}
	
	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	public override void showRewardedVideo()
	{
		AdColony.ShowV4VC(false, ADCOLONY_V4VC_ZONE_ID);
	}
	
	/// <summary>
	/// Shows the ad video.
	/// </summary>
	public override void showAdVideo()
	{
		// The interstitial uses the same zone id as the rewarded video.
		AdColony.ShowVideoAd(ADCOLONY_V4VC_ZONE_ID);
	}
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public override void onApplicationPause(bool pause)
	{
	}
	
	//Ad specific callbacks
	private void OnVideoStarted()
	{
		Debug.Log ("Ad playing.");
	}
	
	private void OnVideoFinished(bool ad_shown)
	{
		Debug.Log ("Ad finished.");
	}
	
	//Virtual currency callback
	private void OnV4VCResult(bool success, string name, int amount)
	{
		// Only a successful result is forwarded; a failed one is neither logged nor passed to the
		// callback.
		if (success)
		{
			Debug.Log ("Awarded " + amount + " " + name);
			if(callback!=null)
			{
				callback(name,amount);
			}
		}
	}
}
