/*
 * Decides whether to show an interstitial ad at a named point in the game, using rules loaded from
 * a text file. Awake keeps a single instance, loads the rules for the current platform, and
 * records the session start, minutes since the previous session and the first install time.
 * showInterstitial computes elapsed minutes and checks rules in file order. The first rule whose
 * frequency pattern says yes shows an ad and ends the search, and a matching blocking rule that
 * says no also ends it. Each rule keeps its own place in its pattern and its own rotation across
 * ad networks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

public class InterstialManager : MonoBehaviour {

	public enum KeyPoint {
		Any,
		PostGame,
		PreGame,
		GameDeadPoint,
		PostLoadScreen,
		InterNavigationScreen,
		PauseScreenExitGame,
		PauseScreenWait,
		PauseScreenContinue,
		IncentivedCriticGamePoint,
		IncentivedPreGameLost,
		IncentivedPreGame,
		IncentivedPrePurchase,
		IncentivedWaitPoint
	}

	public enum Platform {
		Any,
		GooglePlay,
		iOS,
		Amazon,
		WindowsPhone
	}

	public enum ConditionResult{
		TrueAndShow,
		TrueAndNoShow,
		False
	}
  		
	public static InterstialManager Instance;

	public class InterstitialCondition {

		public int id;
		public Platform platform;
		public KeyPoint key_point;
		public int minTimeSinceFirstInstall;
		public int maxTimeSinceFirstInstall;
		public int minTimeSinceSessionStart;
		public int maxTimeSinceSessionStart;
		public int minTimeSinceLastSession;
		public int maxTimeSinceLastSession;
		public string frecuency;
		public string[] networks;
		public string[] zoneIDs;
		public bool blocking;

		int ocurrences;
		int current_network;

		/// <summary>
		/// Reads one comma-separated line of at least 13 fields: id, platform, key point, six
		/// min/max minute bounds, frequency pattern, pipe-separated networks and zone IDs, and a
		/// blocking flag that starts with Y. Empty min bounds become 0 and empty max bounds
		/// 1000000; a short line or bad number throws.
		/// </summary>
		public static InterstitialCondition Parse(string data){
			string[] fields = data.Split(",".ToCharArray());
			InterstitialCondition cond = new InterstitialCondition();
			cond.id = int.Parse(fields[0]);
			cond.platform = (Platform)Enum.Parse(typeof(Platform),fields[1]);
			cond.key_point = (KeyPoint)Enum.Parse(typeof(KeyPoint),fields[2]);
			if (fields[3] == string.Empty)
				cond.minTimeSinceFirstInstall = 0;
			else
				cond.minTimeSinceFirstInstall = int.Parse(fields[3]);

			if (fields[4] == string.Empty)
				cond.maxTimeSinceFirstInstall = 1000000;
			else
				cond.maxTimeSinceFirstInstall = int.Parse(fields[4]);

			if (fields[5] == string.Empty)					
				cond.minTimeSinceSessionStart = 0;
			else
				cond.minTimeSinceSessionStart = int.Parse(fields[5]);	

			if (fields[6] == string.Empty)					
				cond.maxTimeSinceSessionStart = 1000000;
			else
				cond.maxTimeSinceSessionStart = int.Parse(fields[6]);	

			if (fields[7] == string.Empty)					
				cond.minTimeSinceLastSession = 0;
			else
				cond.minTimeSinceLastSession = int.Parse(fields[7]);	

			if (fields[8] == string.Empty)					
				cond.maxTimeSinceLastSession = 1000000;
			else
				cond.maxTimeSinceLastSession = int.Parse(fields[8]);	

			cond.frecuency = fields[9];
			cond.networks = fields[10].Split("|".ToCharArray());
			cond.zoneIDs = fields[11].Split("|".ToCharArray());
			cond.blocking = fields[12].StartsWith("Y");
			return cond;

		}

		/// <summary>
		/// All filters must pass, with inclusive bounds; Any on platform or key point matches
		/// everything. The frequency string advances one character per fully matching call: with
		/// "NNY" the first two matches give TrueAndNoShow and the third TrueAndShow, then it
		/// repeats. An empty frequency always gives TrueAndNoShow.
		/// </summary>
		public ConditionResult checkCondition(Platform p, KeyPoint k,int timeSinceFirstInstall, int timeSinceSessionStart, int timeSinceLastSession){
			if (this.platform == p || this.platform == Platform.Any){
				if (this.key_point == k || this.key_point == KeyPoint.Any) {
					if (timeSinceFirstInstall >= minTimeSinceFirstInstall  && timeSinceFirstInstall <= maxTimeSinceFirstInstall ){
						if (timeSinceSessionStart >= minTimeSinceSessionStart  && timeSinceSessionStart <= maxTimeSinceSessionStart ){
							if (timeSinceLastSession >= minTimeSinceLastSession  && timeSinceLastSession <= maxTimeSinceLastSession ){
								if (this.frecuency.Length > 0){
									this.ocurrences = this.ocurrences % this.frecuency.Length;
									if (this.frecuency.Substring(this.ocurrences,1) == "Y"){
										this.ocurrences ++;
										return ConditionResult.TrueAndShow;
									}else{
										this.ocurrences ++;
										return ConditionResult.TrueAndNoShow;
									}
								}else{
									return ConditionResult.TrueAndNoShow;
								}
							}
						}
					}
				}
			}
			return ConditionResult.False;
		}


		/// <summary>
		/// Registers interstitials only for admob entries, and only when networks and zoneIDs pair
		/// up one to one.
		/// </summary>
		public void initAds(){
			if (zoneIDs.Length == networks.Length){
				for (int i=0;i<networks.Length;i++){
					if (networks[i] == "admob"){
						Banners.setupInterstitial(zoneIDs[i]);
					}
				}
			}
		}

		/// <summary>
		/// Uses the networks in turn: each call advances current_network and wraps it, so with two
		/// networks the calls alternate; a non-admob entry shows nothing but still uses its turn.
		/// </summary>
		public void show(){
			if (zoneIDs.Length == networks.Length){
				if (networks[current_network] == "admob"){
					Banners.showInterstitial(zoneIDs[current_network]);
				}
				current_network ++;
				current_network %= networks.Length;
			}
		}
	}

	private static List<InterstitialCondition>	conditionsList;

	// times
	private static DateTime session_start_time;
	private static int		time_since_last_session;
	private static DateTime install_start_time;

	private static Platform current_platform;

	void Awake(){
		if (Instance != null){
			Destroy(gameObject);
			return;
		}
			
		Instance = this;
			
		// Rules for other platforms are dropped in LoadConditionList, so this must be set before
		// that call.
		current_platform = Platform.GooglePlay; // Hardcore for GP version
		LoadConditionList(GameStates.GetTextFile ("interstitials"));		
		DontDestroyOnLoad (gameObject);
		session_start_time = DateTime.Now;

		// Minutes since the previous session come from that session's stored start, which is then
		// overwritten with now; the first run gives 0.
		string aux = PlayerPrefs.GetString ("last_session_start", string.Empty);
		if (aux == string.Empty) {
			time_since_last_session = 0;
		}else{
			DateTime d = DateTime.Parse (aux);
			time_since_last_session = (int)(DateTime.Now - d).TotalMinutes;
		}

		PlayerPrefs.SetString("last_session_start",DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

		// The first install time is written only once and read back on later runs.
		aux = PlayerPrefs.GetString("first_install_time",string.Empty);
		if (aux == string.Empty){
			install_start_time = DateTime.Now;
			PlayerPrefs.SetString("first_install_time",install_start_time.ToString("yyyy/MM/dd HH:mm:ss"));
		}else{
			install_start_time = DateTime.Parse(aux);
		}

	}

	public static void showInterstitial(KeyPoint keyp){
		int timeSinceSessionStart = (int)(DateTime.Now - session_start_time).TotalMinutes;
		int timeSinceFirstInstall = (int) (DateTime.Now - install_start_time).TotalMinutes;

		if (conditionsList == null){
			return;
		}

		foreach (InterstitialCondition c in conditionsList) {
			ConditionResult r = c.checkCondition(current_platform,keyp,timeSinceFirstInstall,timeSinceSessionStart,time_since_last_session);
				switch(r){
				case ConditionResult.TrueAndShow:
					c.show();
					return; // nomes en mostrem una
				case ConditionResult.TrueAndNoShow:
					// r is TrueAndNoShow in this case, so a matching blocking rule ends the search
					// without an ad, while a non-blocking one lets later rules be checked.
					if (c.blocking){
						if (r == ConditionResult.TrueAndNoShow ||
						    r == ConditionResult.TrueAndShow)
							return;
						}
					break;
				}
		}

	}

	/// <summary>
	/// Replaces any previous rule list; blank lines and lines starting with # are skipped, and each
	/// kept rule sets up its ads while loading.
	/// </summary>
	public static void LoadConditionList(string data){
		conditionsList = new List<InterstitialCondition>();
		string[] lines = data.Split("\n".ToCharArray());
		for (int i=0;i<lines.Length;i++){
			if (lines[i] != string.Empty && !lines[i].StartsWith("#")){
				InterstitialCondition cond = InterstitialCondition.Parse(lines[i]);
				if (cond.platform == Platform.Any || cond.platform == current_platform){
					cond.initAds();
					conditionsList.Add(cond);
				}
			}
		}
	}

}
