using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Ad video manager. Manejar los videos usando +1 plataformas a la vez. Añadir el tag AdVideoManager a la caja de objetos para crearse de manera ITween
/// </summary>
public class AdVideoManager : MonoBehaviour
{
	public const int MAX_VIDEOS_PER_HOUR =3;
	/// <summary>
	/// The callback.
	/// </summary>
	private static OnVideoViewed callback;
	/// <summary>
	/// The game zone video.
	/// </summary>
	private static string gameZoneVideo;
	
	/// <summary>
	/// The plataformas.
	/// </summary>
	private static List<AdVideoPlatform> plataformas;
	
	/// <summary>
	/// Runs once per instance, and DontDestroyOnLoad keeps the manager alive across scene loads.
	/// The platform list is static and is rebuilt here.
	/// </summary>
	void Start()
	{
		DontDestroyOnLoad(gameObject);	
		plataformas = new List<AdVideoPlatform>();
		// Names are created and initialised in list order. Split is on commas only, so a name with
		// spaces or an unknown name matches no case and is skipped.
		string s = "unityads,adcolony";

		if(!string.IsNullOrEmpty(s))
		{
			string[] platformNames = s.Split(",".ToCharArray());
			foreach(string plataformaString in platformNames)
			{
				switch (plataformaString) {
				case "adcolony":
					plataformas.Add(new AdVideoPlatformAdcolony());
					break;
				case "unityads":
					plataformas.Add(new AdVideoPlatformUnityAds());
					break;
				}
			}
		}
		
		foreach(AdVideoPlatform plataformaVideo in plataformas)
		{
			// Every platform reports rewards into awardedVideoViewed. That method forwards them
			// only while a caller callback is stored.
			plataformaVideo.Init(awardedVideoViewed);
		}
	}
	
	
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause)
	{
	}
	
	/// <summary>
	/// Determines whether is awarded video available for the specified gameZone and platform.
	/// </summary>
	/// <returns><c>true</c> if is awarded video available; otherwise, <c>false</c>.</returns>
	/// <param name="gameZone">Game zone.</param>
	public static bool isAwardedVideoAvailable(string gameZone)
	{
		return rewardedVideoPlatform() != null;
	}

	/// <summary>
	/// The first platform, in list order, that has a rewarded video ready; null when none has.
	/// </summary>
	private static AdVideoPlatform rewardedVideoPlatform()
	{
		if (plataformas != null)
			foreach (AdVideoPlatform plataformaVideo in plataformas)
				if (plataformaVideo.isRewardedVideoAvailable())
					return plataformaVideo;
		return null;
	}
	
	/// <summary>
	/// Determines whether is interstitial video available for the specified gameZone and platform.
	/// </summary>
	/// <returns><c>true</c> if is interstitial video available; otherwise, <c>false</c>.</returns>
	/// <param name="gameZone">Game zone.</param>
	public static bool isInterstitialVideoAvailable(string gameZone)
	{		
		return true;
	}
	
	/// <summary>
	/// Shows the awarded video.
	/// </summary>
	/// <param name="gameZone">Game zone.</param>
	/// <param name="_callb">Callback.</callb></param>
	public static void ShowAwardedVideo(string gameZone, OnVideoViewed _callb = null)
	{
		GGManager.Log("AdVideoManager ShowAwardedVideo:" + gameZone);
		// The callback is static, so a later call replaces it, and it stays set after the reward
		// is passed on.
		callback = _callb;
		gameZoneVideo = gameZone;
		// The platform that shows the video pays through awardedVideoViewed, with its own amount.
		AdVideoPlatform plataformaVideo = rewardedVideoPlatform();
		if (plataformaVideo != null)
			plataformaVideo.showRewardedVideo();
	}
	
	/// <summary>
	/// Shows the interstitial video.
	/// </summary>
	public static void ShowInterstitialVideo()
	{
	} 
	
	/// <summary>
	/// Awardeds the video viewed.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="num">Amount.</param>
	public static void awardedVideoViewed(string name, int num)
	{		
		// With no callback stored, nothing is tracked or forwarded. Tracking uses the static
		// gameZoneVideo, not the name argument.
		if(callback!=null)	
		{	
			Tracker.trackVideos("awarded",gameZoneVideo);
			callback(name,num); 
		}
	}

	/// <summary>
	/// Registers the video shown.
	/// idGameLocation es la zona de aparaicion: "PostLevel", "GameOver"
	/// </summary>
	public static void registerVideoShown(string idGameLocation)
	{
		// The count and the window start are kept per location, under "Num-userCanSeeVideo-" and
		// "Start-userCanSeeVideo-" plus the id.
		int num_videos_per_hour = PlayerPrefsEncrypted.GetInt("Num-userCanSeeVideo-"+idGameLocation,0);
		num_videos_per_hour++;
		
		string userCanSeeVideoStart = PlayerPrefsEncrypted.GetString("Start-userCanSeeVideo-"+idGameLocation,string.Empty);
		
		// The first call opens a window with count 1. Calls within it add one, so the third call
		// stores 3. Past 60 minutes the count resets to 1 and the window restarts now.
		if(!string.IsNullOrEmpty(userCanSeeVideoStart))
		{
			DateTime startTime = DateTime.Parse(userCanSeeVideoStart);		
			// Minutes are truncated, so 60.9 minutes counts as 60 and is still inside the window.
			int numMinutesPassed = (int)DateTime.Now.Subtract(startTime).TotalMinutes;		
			if(numMinutesPassed > 60)
			{
				PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-"+idGameLocation,1);
				PlayerPrefsEncrypted.SetString("Start-userCanSeeVideo-"+idGameLocation, DateTime.Now.ToString());
			}
			else
			{
				PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-"+idGameLocation,num_videos_per_hour);
			}	
		}
		else
		{
			PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-"+idGameLocation,1);
			PlayerPrefsEncrypted.SetString("Start-userCanSeeVideo-"+idGameLocation, DateTime.Now.ToString());
		}			
	}	
	
	/// <summary>
	/// Gets the num videos per.
	/// idGameLocation es la zona de aparaicion: "PostLevel", "GameOver"
	/// </summary>
	/// <returns>The num videos per.</returns>
	/// <param name="idGameLocation">Game location.</param>
	public static bool userCanSeeVideo(string idGameLocation)
	{
		return true;
	}	
	public delegate void OnVideoViewed(string name,int num);     
}
