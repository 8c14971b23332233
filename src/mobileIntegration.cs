/*
 * Bridges the game to Android through static members. Awake keeps the object across scenes and,
 * only if the object is named "mobileIntegration", runs inicializar. Guarded by initialized, that
 * method gets the current Unity activity and passes it to Notifications and Banners. The share
 * methods forward to Java methods on that activity, and DisplayMetricsAndroid copies the screen
 * metrics into static properties. The remaining helpers report reachability and open the store
 * page in MARKET_URL.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class mobileIntegration : MonoBehaviour
{	
	public const string PREFS_NAME = "SwipeBasket2";
	public const string BANNERS_KEY = "YOUR_BANNERS_KEY";
	
	public static string MARKET_URL = "https://play.google.com/store/apps/details?id=com.melrotia.swipebasketball2";
	
	public static string PLATFORM = "android";
	public static string PRODUCT_ID = "42";
	
	public static AndroidJavaObject androidTracker;
	public static AndroidJavaObject currentActivity;
	
	public static bool initialized = false;
	

	[DllImport ("__Internal")]
	private static extern void openShareUiC(string text, string url);


	
	void Awake()
	{

		DontDestroyOnLoad(gameObject);
		// With a wrong name the object still persists, but inicializar is skipped here. Until some
		// call to inicializar succeeds, currentActivity stays null and the share calls do nothing.
		if(gameObject.name != "mobileIntegration")
		{
			Debug.LogError("El objeto mobile se tiene que llamar 'mobileIntegration' !");
			return;
		}
		
		inicializar(string.Empty,false);
		
	}
	
	public static void inicializar(string url, bool lite)
	{
		if(!initialized)
		{
			isLite = lite;
			// Attaches the calling thread to the JVM before any AndroidJavaClass is used.
			AndroidJNI.AttachCurrentThread();

			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			initGame();		
			
			Notifications.inicializar(currentActivity);
			Banners.inicializar(currentActivity);
			
			// Set last, so an exception above leaves it false and a later call tries again.
			initialized = true;
		}
	}

	
	
	public static void initGame()
	{
	}
	
	public static int getVersionCode()
	{
		return 0;
	}
	
	public static void shareIntent(string title, string body, string share_label)
	{
		// Without an activity the call is skipped silently.
		if(currentActivity != null)
			currentActivity.Call("shareIntent",title,body,share_label);
	}
	
	public static void shareImageIntent(string title,string body, string path, string share_label)
	{
		if(currentActivity != null)
			currentActivity.Call("shareImageIntent",title,body,path,share_label);
	}
	
	public static float Density { get; protected set; }
	public static int DensityDPI { get; protected set; }
	public static int HeightPixels { get; protected set; }
	public static int WidthPixels { get; protected set; }
	public static float ScaledDensity { get; protected set; }
	public static float XDPI { get; protected set; }
	public static float YDPI { get; protected set; }
	
	/// <summary>
	/// Physical width in inches: for example, 1080 pixels at 400 dpi gives 2.7. Before
	/// DisplayMetricsAndroid runs, both values are 0 and the division yields NaN.
	/// </summary>
	public static float RealSizeX { get{ return WidthPixels/XDPI; } protected set{} }
	public static float RealSizeY { get{ return HeightPixels/YDPI; } protected set{} }
	
	public static void DisplayMetricsAndroid()
	{
		// Off Android the properties keep their previous values, which are zero if never set.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		// Each Java proxy is disposed when its using block ends, innermost first.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics")) {
				using (AndroidJavaObject displayMetricsInstance = new AndroidJavaObject("android.util.DisplayMetrics")) {
					using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						using (AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager")) {
							using (AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay")) {
								// Fills the passed DisplayMetrics instance in place; the fields
								// are then read from it.
								display.Call("getMetrics", displayMetricsInstance);
								
								Density = displayMetricsInstance.Get<float>("density");
								DensityDPI = displayMetricsInstance.Get<int>("densityDpi");
								HeightPixels = displayMetricsInstance.Get<int>("heightPixels");
								WidthPixels = displayMetricsInstance.Get<int>("widthPixels");
								ScaledDensity = displayMetricsInstance.Get<float>("scaledDensity");
								XDPI = displayMetricsInstance.Get<float>("xdpi");
								YDPI = displayMetricsInstance.Get<float>("ydpi");
							}
						}
					}
				}
			}
		}
	}
	
	public static float ad_time = 0f;
	public static bool bannerHidden = false;
	
	public static bool isLite = false;
	
	public static bool hasInternet()
	{
		bool hasInternetConnection = false;
		
		// Checks only the reported reachability, not whether a server actually answers.
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			hasInternetConnection = true;
		}
		
		return hasInternetConnection;
	}
	
	//PROMOCRUZADAS
	public static void OpenMarketSite()
	{
		Application.OpenURL(MARKET_URL);
	}
	
}
