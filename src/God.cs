using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase para guardar o definir una clase y sus metodos o procedimientos para utilizarla
/// en toda la aplicacion.
/// </summary>
public class God : MonoBehaviour
{
	/// <summary>
	/// Objeto para guardar y crear datos del juego
	/// </summary>
	public static God instance;
    /// <summary>
    /// Inspector flag; only testMode is read in the code here, and it is passed to LocaleManager.
    /// </summary>
    public bool deleteCache = false;
    public bool testMode = false;
    public bool skipTutorial = false;
	/// <summary>
	/// Guarda y crea los datos del juego.
	/// </summary>
	public static GameStatesSwipe gameStates = new GameStatesSwipe ();

	/// <summary>
	/// Usuario del juego, lo asociamos con Player
	/// </summary>
	public static UserData usuari;

    /// <summary>
    /// Mensajes del usuari
    /// </summary>
    public static List<Mensaje> mensajes;

    /// <summary>
    /// Common data class for the user and all of his friends
    /// </summary>
    public static Dictionary<string, ProfileData> userFriends;

    /// <summary>
    /// UI actual, para saber la interface abierta
    /// </summary>
    public static GameObject UIActual;

    /// <summary>
    /// Clase de gestion para crear o no un tutorial
    /// </summary>
    public Tutorial tutorial;
    /// <summary>
    /// Instancia a la clase que crea las campanyas
    /// </summary>
    public CampaignCreator campaignCreator;

    public EventsCreator eventsCreator;
    /// <summary>
    /// Datos temporales del servidor
    /// </summary>
    public static ServerDataClass tempServerData = new ServerDataClass ();

    /// <summary>
    /// Datos del arcade
    /// </summary>
    public static List<Campaign> arcadeData = null;
    /// <summary>
    /// Lista de Datos de los eventos del servidor
    /// </summary>
    public static MatchEvent eventsData;
    /// <summary>
    /// Lista de misiones
    /// </summary>
    public static List<Mission> completeMissionsData;
    /// <summary>
    /// Lista de misiones
    /// </summary>
    public static List<Mission> missionsData = null;

    /// <summary>
    /// Match que vamos a jugar
    /// </summary>
    public static Match matchToPlay;

    public static ImageCache images;
    public static UserCache usuariosCache;

    /// <summary>
    /// A fresh life is granted every timePerLife seconds, so 300 means 5 minutes, up to maxLifes.
    /// </summary>
    public static int maxLifes = 10;
    public static int startingLifes = 10;
    public static int timePerLife = 300;

    public static bool allComplete = false;

    public static int cloudEventID = 0;
    public static int missionDayID = 0;

    /// <summary>
    /// Seconds left to the next life; counting starts from a full interval, and God.Update counts
    /// it down while lives are below maxLifes.
    /// </summary>
    public static int remainingTimePerLife = timePerLife;
    public static int lastTimeCheckin = 0;
    public static int localTimeOffset = 0;
    public static int acumulatedTime = 0;

    public static long missionsEndTime = 0;

    /// <summary>
    /// Comunicaciones con el servidor
    /// </summary>
    public static Connection connection;

    /// <summary>
    /// Comunicaciones con la tienda
    /// </summary>
    public static Store store;

    /// <summary>
    /// Navegador mobiil
    /// </summary>
    public static WebController web;

    /// <summary>
    /// Gestiona los logros y las pantallas de victoria
    /// </summary>
    public static Logros logros;

    /// <summary>
    /// Lista de todo lo desbloqueado y no por parte del usuari in the game
    /// </summary>
    public static ItemCollection itemCollection;
    public const string ITEMS_CHECKSUM = "CBDD99EA380361049E36B4B918700EA2";

    /// <summary>
    /// Valores de los enemigos
    /// </summary>
    public BaseIaValues iaValues;

	/// <summary>
	/// Controlador de la escena de edicion
	/// </summary>
	public static AvatarEditController avatarController;

	public static FacebookSwipe facebookSwipe;
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	public static bool hasInited = false;
	void Awake ()
	{
		// Later God objects in scenes loaded after the first init return here and skip the
		// duplicate check below.
		if (hasInited){
			return;
		}
        // Runs before anything else so the quality level is set before assets load.
        InitQualitySettings();
		tempServerData = new ServerDataClass ();
		// Instancia
		if (instance == null)
		{
	        instance = this;
	        DontDestroyOnLoad(this);
	    }
	
	    // Crida desde un altra escena, no necessitem aquesta nova instancia
	    else if (this != instance) 
	    	Destroy(gameObject);
        
        EditorAtlas.Init();
		
		images = new ImageCache();
		usuariosCache = new UserCache();
		store = gameObject.AddComponent<Store>();

        // This call is ItemCollection.loadFromResources; its checksum differs in format from the
        // one in loadItemCollection.
        itemCollection = ItemCollection.loadFromResources("player_items", ITEMS_CHECKSUM);

		logros = gameObject.AddComponent<Logros>();


        
        completeMissionsData = gameStates.loadAllMissions();
        if (completeMissionsData == null)
        {
            // This can still be null if the bundled CSV fails its checksum.
            completeMissionsData = loadDefaultMissions();
        }

        gameTotalSpentTime = PlayerPrefsEncrypted.GetInt("swipe2 - gameTotalSpentTime", 0);
		
		/////////////////////////////////////////
		// Misiones
		/////////////////////////////////////////
		missionsData = gameStates.loadMissions ();
        // Saved at once so the default missions are stored for the next launch.
        gameStates.saveAllMissions();
        missionDayID = UnityEngine.PlayerPrefs.GetInt("missionsID", 0);

		// Crea los componentes necesarios
		connection = transform.FindChild ("connection").GetComponent<Connection> ();
		facebookSwipe = GameObject.Find ("Social").GetComponent<FacebookSwipe>();
		
		// Cargamos el usuario
		usuari = gameStates.loadUser ();
        userFriends = gameStates.loadUserFriends();

        // Misiones
        logros.updateLogrosState();

		// The user is created only after logros.updateLogrosState has run, so on a first launch
		// that call sees a null usuari.
		if (usuari == null) 
		{
			usuari = new UserData ();
			usuari.CreateUser ();
		}
        // Timing starts before the save so the stored user already carries it.
        usuari.initTiming();
        
        gameStates.saveUser();
		// Creamos el Tutorial
		tutorial = new Tutorial ();
		tutorial.status = usuari.tutorialState;
		hasInited = true;

        LocaleManager.isTestMode = testMode;
	}

    List<Mission> loadDefaultMissions()
    {
        string csMissions = "2DD9B57CFC013DDAE5240EC81DD29FDE"; 
        string missionsCSV = GameStates.GetTextFile("Misiones_Datos");

        // This check always passes; the constant is never null.
        if (csMissions != null)
        {
            // Unlike the 20-character prefix check, this compares the CheckSum of the whole
            // encrypted CSV.
            string cs = EncDec.CheckSum(EncDec.Encrypt(missionsCSV, "CHECKSUM_KEY_PLACEHOLDER"));
            if (cs != csMissions)
            {
                return null;
            }
        }

        // Every line but a blank one (such as the one after a final newline) is parsed into a mission.
        string[] rows = missionsCSV.Split("\n".ToCharArray());
        List<Mission> res = new List<Mission>(rows.Length);
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].Trim() == string.Empty)
                continue;
            Mission mission = new Mission();
            res.Add(mission.ParseFromCSVRow(rows[i]));
        }
        return res;
    }

    private void callBackInit (string jsonData, bool success)
    {
        tempServerData = gameStates.loadServerData (jsonData);
        // Only sets the flag; code elsewhere reads it to push the user.
        hasToUpdateUser = true;
    }

    public static void callbackEventScore (string jsonData, bool success)
    {
    }

	/////////////////////////////////////////////
	// Funciones de gestion del juego
	/////////////////////////////////////////////
	void Start ()
	{
		// Needs avatarController and the first team player to be set before Start runs.
		avatarController.applyEdit (usuari.userTeam.players[0].avatar);

        List<Campaign> temparcade = gameStates.loadArcade();
        if (temparcade == null)
        {
            // The campaigns are built once and then persisted, so later changes to the campaign
            // source do not reach saved players.
            arcadeData = campaignCreator.parseCampaigns();
            gameStates.saveArcade();
        }
        else
            arcadeData = temparcade;

        ServerData.getInitData (callBackInit);
    }

    // Update is called once per frame
	void Update ()
	{
		// Adds at most one second per frame, however many whole seconds passed since the last
		// frame.
		if ((int)Time.time > lastupdatesecond) {
			gameTotalSpentTime++;
			lastupdatesecond = (int)Time.time;
            
            // Saves about every 20 seconds; up to 20 seconds of play are lost on a crash.
            if ((int)Time.time > gameTimeSavePeriod)
            {
                gameTimeSavePeriod = lastupdatesecond + 20;
                PlayerPrefsEncrypted.SetInt("swipe2 - gameTotalSpentTime", gameTotalSpentTime);
            }
		}

		// One second of real time off the next life; at zero, initTiming grants it over the full
		// interval counted since the last check-in, saves, and restarts the countdown.
		if (usuari != null && usuari.Lifes < maxLifes && Time.realtimeSinceStartup - lastLifeSecond >= 1f)
		{
			lastLifeSecond = Time.realtimeSinceStartup;
			if (--remainingTimePerLife <= 0)
			{
				usuari.thisTimeCheckin = usuari.lastTimeCheckin + timePerLife;
				usuari.initTiming();
				if (UIActual != null && UIActual.GetComponent<UIHome>() != null)
					UIActual.GetComponent<UIHome>().uiHeader.UpdateData();
			}
		}
	}

	private float lastLifeSecond = 0;
	private int lastupdatesecond = 0;
    public static int gameTotalSpentTime = 0;
    public static int gameTimeSavePeriod = 0;
	public void prova (string deb)
	{
	}
	/////////////////////////////////////
	/// <summary>
	/// Gets the player info.
	/// </summary>
	/// <param name="world">World.</param>
	/// <param name="mission">Mission.</param>
	public void GetPlayerCurrentWorldAndMission (ref int world, ref int mission)
	{
		world = 0;
		mission = 1;

        // Gives the first unplayed match, with mission counted from 1. With no arcade data, world
        // stays 0, mission 1 and allComplete true.
        allComplete = true;
		if (arcadeData!=null)
		{
			for (int j = 0; j < arcadeData.Count; j++) {
				for (int i = 0; i < arcadeData[j].Matches.Count; i++) {
					Match m = arcadeData[j].Matches[i];
					MatchData matchData = m.MatchData;

					if (matchData.Result == null) {
						allComplete = false;
						world = j;
						mission = i + 1;
						return;
					}
				}
			}

	        if (allComplete)
	        {
	            // When every match is done it points at the last match of the last world.
	            world = arcadeData.Count - 1;
	            mission = arcadeData[world].Matches.Count;
	        }
		}
	}

	/// <summary>
	/// Finds the index of the arcadeData.
	/// </summary>
	/// <returns>The current world and mission by M atch number.</returns>
	/// <param name="match_number">Match_number.</param>
	/// <param name="world">World.</param>
	/// <param name="mission">Mission.</param>
	public void FindCurrentWorldAndMissionByMAtchNumber (int match_number, ref int world, ref int mission)
	{
		world = 0;
		mission = 1;
		for (int j = 0; j < arcadeData.Count; j++) {
			for (int i = 0; i < arcadeData[j].Matches.Count; i++) {
				Match m = arcadeData[j].Matches[i];
				MatchData matchData = m.MatchData;
				
				if (matchData.MatchID == match_number) {
					world = j;
					mission = i+1;
					return;
				}
			}
		}
		// -1 for both means no match has that number.
		world = -1;
		mission = -1;
	}
    public static void UpdateMission(Mission.EMissionType mType, int valueToAdd, int valueToAdd2 = 0)
    {
        // Missions do not progress during the tutorial or in Regular matches.
        if (instance.tutorial.status != Tutorial.ETutorialState.T_FINISHED)
            return;

        if (Game.instance != null && Game.instance.matchData != null && Game.instance.matchData.GameType == MatchData.EGameType.Regular)
            return;
        
        if (missionsData == null)
            return;
        
        for (int i = 0; i < missionsData.Count; i++)
        {
            if (missionsData[i].missionType == mType)
                missionsData[i].Update(valueToAdd, valueToAdd2);
        }
    }

    public static int GetConsumedLifesForMatch(Match m)
    {
        return GetConsumedLifesForMatch(m.MatchData.GameType, m.MatchData.Playground);
    }

    public static int GetConsumedLifesForMatch(MatchData.EGameType type, int playground)
    {
        // 100 lives for Regular is more than maxLifes, so a Regular match can only pass CanPlay if
        // Lifes goes above maxLifes.
        if (type == MatchData.EGameType.Regular)
            return 100;
        else if (type == MatchData.EGameType.Events)
            return 1;
        else if (type == MatchData.EGameType.Multiplayer)
            return 1;
        else if (playground == (int)LocationLoader.SCENE.PARK)
            return 0;
        else if (playground == (int)LocationLoader.SCENE.GRAFITTI || playground == (int)LocationLoader.SCENE.GYM)
            return 1;
        else
            return 2;
    }

    public static bool CanPlay(Match match)
    {
        if (usuari.Lifes >= GetConsumedLifesForMatch(match))
            return true; 
        else
        {
            showPopupVidas();
            return false;
        }
    }

    public static void showPopupVidas()
    {
        UIGenericPopup.Instance.showPopupLifes(LocaleManager.getLiteral("title_no_lifes"),
        LocaleManager.getLiteral("des_no_lifes"), StoreValues.CONSUMABLE_LIFE_RESTORE.val.ToString(), r =>
        {
            if (r == UIGenericPopupLifes.ActionType.WAIT)
            {   // Pedir por facebook
				UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("ask_for_lifes"),
                    LocaleManager.getLiteral("lifes_facebook_description"), true, ok2=>{
                    if (ok2){
                        facebookSwipe.askForLife(null, (data, success)=>{
                        });
                    }
                    UIGenericPopup.Instance.Hide(null);
                });
            }
            else if (r == UIGenericPopupLifes.ActionType.BUY)
            {
                store.spendCurrency(StoreValues.CONSUMABLE_LIFE_RESTORE, ok2=>{
                    if (ok2){
                        usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_LIFE_RESTORE);
                    }
                    UIGenericPopup.Instance.Hide(null);
                });
            }else if (r == UIGenericPopupLifes.ActionType.VIDEO){
                AdVideoManager.ShowAwardedVideo("GetLifeVideo", (name, n)=>{
                    // The video reward never raises lives past maxLifes, but given-lives is still
                    // counted.
                    if (usuari.Lifes < maxLifes){
                        usuari.Lifes+=1;	
                    }
					usuari.setGivenLifes(usuari.getGivenLifes()+1);
                    gameStates.saveUser ();
                    // Reload life count
		    		if (UIActual != null && UIActual.GetComponent<UIHome> () != null){
		    			UIActual.GetComponent<UIHome> ().uiHeader.UpdateData ();
		    		}
                    UIGenericPopup.Instance.Hide(null);
                });
            }else{
                UIGenericPopup.Instance.Hide(null);
            }
        });
    }

    public static int GetNumPlayers()
    {
        int count = 0;
        for (int i = 0; i < usuari.userTeam.players.Length; i++)
        {
            if (usuari.userTeam.players[i] != null)
                count++;
        }
        return count;
    }

    public static bool IsCharged(bool superCharged = false)
    {
        for (int j = 0; j < usuari.userTeam.players.Length; j++)
        {
            if (usuari.userTeam.players[j] != null)
            {
                // A player counts when all 3 power slots are filled, or, with superCharged, when
                // all 3 are at level 5.
                int chargedPowers = 0;
                for (int k = 0; k < usuari.userTeam.players[j].activePowers.Length; k++)
                {
                    if (usuari.userTeam.players[j].activePowers[k] != null && !superCharged)
                        chargedPowers++;
                    else if (superCharged && usuari.userTeam.players[j].activePowers[k] != null && usuari.userTeam.players[j].activePowers[k].level == 5)
                        chargedPowers++;
                }

                if (chargedPowers == 3)
                    return true;
            }
        }
        return false;
    }

    public static void InitQualitySettings()
    {
        // -1 means no choice is stored yet, so a level is picked from the hardware.
        int quality = PlayerPrefs.GetInt("GRAPHCIS_QUALITY", -1);
        if (quality == -1)
        {
            Debug.Log("memory=" + SystemInfo.systemMemorySize + " cpus=" + SystemInfo.processorCount + " screen=" + Screen.height);
            int ram = SystemInfo.systemMemorySize;
            int cpus = SystemInfo.processorCount;

            // Level 1 only with at least 4 cores, 1024 MB of RAM and a screen height of at least
            // 1280 px.
            if (cpus < 4)
                SetGraphicsQuality(0);
            else if (ram < 1024)
                SetGraphicsQuality(0);
            else if (Screen.height < 1280)
                SetGraphicsQuality(0);
            else
                SetGraphicsQuality(1);
        }
        else
            SetGraphicsQuality(quality);
    }

    public static int GetQualitySettings()
    {
        return PlayerPrefs.GetInt("GRAPHCIS_QUALITY", -1);
    }

    public static void SetGraphicsQuality(int n)
    {
        QualitySettings.SetQualityLevel(n);
        // The key keeps its spelling, since a new key would drop the setting players have already
        // saved.
        PlayerPrefs.SetInt("GRAPHCIS_QUALITY", n);
    }

	private void OnApplicationFocus(bool focus)
	{
        GGManager.Log("God OnApplicationFocus");
	    // Runs on both gaining and losing focus.
	    gameStates.saveUser ();
	    ServerData.updateUserData ((string data, bool success)=>{//save user
	    });
	}

    public static System.DateTime getNow()
    {
        // The server clock is taken as local time minus localTimeOffset seconds.
        return System.DateTime.Now.AddSeconds(- localTimeOffset);
    }

    public static bool hasToUpdateUser = false;
    public static bool hasDeleted = false;
}
