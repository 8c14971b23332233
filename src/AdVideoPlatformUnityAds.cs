using UnityEngine;
using UnityEngine.Advertisements;


/// <summary>
/// Ad video platform unity ads.
/// </summary>
public class AdVideoPlatformUnityAds : AdVideoPlatform 
{    
	/// <summary>
	/// The ads showing.
	/// </summary>
	private bool adsShowing;
	
	/// <summary>
	/// Init the specified _callb.
	/// </summary>
	/// <param name="_callb">Callback.</callb></param>
	public override void Init(onRewarderVideoViewed _callb)
	{
		callback = _callb;
		Advertisement.debugMode = false;
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
	}
	
	/// <summary>
	/// Determines whether this instance is rewarded video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is rewarded video available; otherwise, <c>false</c>.</returns>
	public override bool isRewardedVideoAvailable()
	{
		// Both checks call IsReady without a zone, so they ask about the default placement, not
		// the zones shown below.
		return Advertisement.IsReady();
	}	
	
	/// <summary>
	/// Determines whether this instance is ad video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad video available; otherwise, <c>false</c>.</returns>
	public override bool isAdVideoAvailable()
	{
		return Advertisement.IsReady();
	}
	
	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	public override void showRewardedVideo()
	{
		string zone = "rewardedVideoZone";
		
		ShowOptions options = new ShowOptions();
		options.resultCallback = result=>
		{
			// Only a finished view rewards; skipped or failed results call nothing. The empty name
			// and 0 amount leave the reward size to the receiver.
			if(result == ShowResult.Finished)
			{
				if(callback!=null)
				{
					callback(string.Empty,0);
				}
			}
		};
		
		Advertisement.Show(zone, options);
	}
	
	public override void showAdVideo()
	{
		// No result callback is set, so this view never triggers a reward.
		Advertisement.Show("defaultVideoAndPictureZone");
	}
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public override void onApplicationPause(bool pause)
	{
	}
}
