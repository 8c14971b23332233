/// <summary>
/// Ad video platform.
/// </summary>
public abstract class AdVideoPlatform
{
	/// <summary>
	/// The callback.
	/// </summary>
	public onRewarderVideoViewed callback; 
	
	/// <summary>
	/// AdVideoManager passes awardedVideoViewed here, so this signature must stay compatible with
	/// it: reward name, then amount.
	/// </summary>
	public delegate void onRewarderVideoViewed(string name,int amount);
	
	/// <summary>
	/// Init the specified _callb.
	/// </summary>
	/// <param name="_callb">Callback.</callb></param>
	public abstract void Init(onRewarderVideoViewed _callb);
	
	/// <summary>
	/// Determines whether this instance is rewarded video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is rewarded video available; otherwise, <c>false</c>.</returns>
	public abstract bool isRewardedVideoAvailable();
	
	/// <summary>
	/// Determines whether this instance is video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad video available; otherwise, <c>false</c>.</returns>
	public abstract bool isAdVideoAvailable();
	
	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	public abstract void showRewardedVideo();
	
	/// <summary>
	/// Shows the ad video.
	/// </summary>
	public abstract void showAdVideo();
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public abstract void onApplicationPause(bool pause);
}
