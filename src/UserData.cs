using System.Collections.Generic;
using UnityEngine;
using System;
using fastJSON;

/// <summary>
/// Holds the saved state of one user: team, currencies, consumables, profile, campaign results,
/// achievements, power-up levels and rewarded items. Most methods that change it save at once
/// through God.gameStates.saveUser. Lives regenerate in initTiming from two check-in timestamps,
/// sharing God.maxLifes, God.timePerLife and God.remainingTimePerLife with the rest of the game.
/// SpendLife starts that clock when lives drop below the maximum. On a freshly constructed object,
/// items is empty and powerupLevels is null until CreateUser fills them.
/// </summary>
[System.Serializable]
public class UserData {

	[SerializeField]
	private int lifes;
	public string saveName = string.Empty; 
	public long lastLifeTime;
	
	public Team userTeam;
	
	public ItemCollection Clothing {
		get { return clothing; }
		set { clothing = value; }
	}

	
	private int hardCurrency, softCurrency, goodRouletteBalls, badRouletteBalls;
	private ItemCollection clothing;
	private List<ItemConsumable> items;
	private ProfileData perfil;
	private Dictionary<int, MatchResult> campaignResults;
	
	private Dictionary<string, int> logrosDone;
	public int [] powerupLevels;
	private Dictionary<int, int> rewardedItems;

	private int givenLifesThisSession;

	public Tutorial.ETutorialState tutorialState = Tutorial.ETutorialState.T_START_MENU;
	/// <summary>
	/// Timestamps in the GameStates.toTime format. A zero lastTimeCheckin marks a first run, which
	/// initTiming treats as no elapsed time.
	/// </summary>
	public long lastTimeCheckin = 0;
	public long thisTimeCheckin = 0;
	public int versionNumber;
	
	public UserData ()
	{
		userTeam = new Team();
		items = new List<ItemConsumable>();
		campaignResults = new Dictionary<int, MatchResult>();
		logrosDone = new Dictionary<string, int>();
		perfil = new ProfileData();
		rewardedItems = new Dictionary<int, int>();
		versionNumber = 0;

		givenLifesThisSession = 0;

		tutorialState = Tutorial.ETutorialState.T_START_MENU;
	}

	public int Lifes
	{
		get { return lifes; }
		set { lifes = value; }
	}

	public int GoodRouletteBalls
	{
		get { return goodRouletteBalls; }
		set { goodRouletteBalls = value; }
	}

	public int BadRouletteBalls
	{
		get { return badRouletteBalls; }
		set { badRouletteBalls = value; }
	}

	public int HardCurrency
	{
		get { return hardCurrency; }
		set { hardCurrency = value; }
	}

	public int SoftCurrency
	{
		get { return softCurrency; }
		set { softCurrency = value; }
	}
	
	public List<ItemConsumable> Items
	{
		get { return items; }
		set { items = value; }
	}
	
	public ProfileData Perfil
	{
		get { return perfil; }
		set { perfil = value; }
	}
	
	public Dictionary<int, MatchResult> CampaignResults {
		get { return campaignResults ; }
		set{campaignResults = value ;}
	}
	
	public Dictionary<string, int> LogrosDone{
		get {return logrosDone;}
		set{logrosDone = value;}
	}


	
	public Dictionary<int,int> RewardedItems {
		get{ return rewardedItems;}
		set{rewardedItems = value;}
	}

	public void updatePlayerPowerups(){

		foreach(Player p in userTeam.players){
			if(p!=null){
				foreach(PowerUp pw in p.activePowers){
					if(pw!=null){
						// powerupLevels is indexed by the power's enum value, so it needs one
						// entry per power type; CreateUser makes six, all at level 1.
						pw.level = powerupLevels[(int)pw.powerType];
					}
				}
			}
		}
	}

	public int getGivenLifes(){
		return givenLifesThisSession;
	}

	public void setGivenLifes(int numLifes){
		givenLifesThisSession = numLifes;
	}



	
	public void AddConsumableItem(ItemConsumable.EItemConsumable t)
	{
		// A life restore is applied at once through God.usuari and is not kept as a quantity.
		if(t==ItemConsumable.EItemConsumable.IC_LIFE_RESTORE)
		{
			God.usuari.RefillLifes();
		}
		else
		{
			// The list is indexed by the enum value, so its order must match the enum.
			items[(int)t].Quantity += 1;
		} 
		God.gameStates.saveUser();
	}
	
	public void RemoveConsumableItem(ItemConsumable.EItemConsumable t)
	{
		GGManager.Log("UserData RemoveConsumableItem:"+t);
		items[(int)t].Quantity--;
		// Keeps the count from going below zero when nothing was left to remove.
		items[(int)t].Quantity = Mathf.Clamp(items[(int)t].Quantity,0,int.MaxValue);
		God.gameStates.saveUser();
	}
	
	public bool SpendLife (int n)
	{
		if (lifes > 0)
		{
			// Dropping below full lives starts the regeneration clock in initTiming before the
			// life is spent.
			if(God.maxLifes == lifes){
				initTiming();
			}

			lifes-=n;
			God.gameStates.saveUser();
			
			// A notification is scheduled only when more than five lives are missing; its delay is
			// the number of missing lives times God.timePerLife, plus 60.
			if(God.usuari.Lifes<God.maxLifes-5)
			{
				Notifications.createNotificationVidas((God.maxLifes-God.usuari.Lifes) * God.timePerLife + 60);

			}
			
			
			
			
			return true;
		}
		
		return false;
	}
	
	public void initTiming (){

		// An already newer thisTimeCheckin is kept; otherwise the current time is taken.
		if(lastTimeCheckin<thisTimeCheckin ){
		} else{
			thisTimeCheckin = GameStates.toTime(DateTime.Now);
		}

		if(lastTimeCheckin == 0){
			//primer arranque de la aplicacion
				lastTimeCheckin = thisTimeCheckin;
		}
				
		DateTime dateActual = GameStates.formatTime(thisTimeCheckin);
		DateTime dateLast = GameStates.formatTime(lastTimeCheckin);
		
		givenLifesThisSession = 0;
		// Example with timePerLife 1800 and 4000 elapsed seconds: 2 lives are added, and
		// remainingTimePerLife becomes 1800 - (4000 - 3600) = 1400.
		double numSegundos = (dateActual- dateLast).TotalSeconds;
		
		God.remainingTimePerLife = God.timePerLife;
		if(numSegundos>=God.timePerLife){
			int numLifes  = (int)(numSegundos/God.timePerLife);
			
			if(Lifes + numLifes>God.maxLifes){
				Lifes = God.maxLifes;
			}else{
				Lifes += numLifes;
				God.remainingTimePerLife = (int)(God.timePerLife - (numSegundos - numLifes*God.timePerLife));
				if(God.remainingTimePerLife<=0){
					God.remainingTimePerLife = God.timePerLife;
				}
			}
			// lastTimeCheckin moves forward only when at least one life is granted, so partial
			// periods keep adding up across calls.
			lastTimeCheckin = thisTimeCheckin;
		}else{
			God.remainingTimePerLife = (int)(God.timePerLife - numSegundos);
		}
		if(lifes == God.maxLifes){
			God.remainingTimePerLife = God.timePerLife;
		}
		
		
		God.gameStates.saveUser();
	}
	
	public void changeCurrency (bool isHardCurrency, int quantity)
	{
		if (isHardCurrency)
			hardCurrency += quantity;
		else
			softCurrency += quantity;
	}

	public bool isCompleteTeam(){
		int numPlayers = 0;
		// Counts filled slots from index 0 up to the first empty one, so a gap ends the count
		// early.
		for(numPlayers=0;numPlayers<userTeam.players.Length;numPlayers++){
			if(userTeam.players[numPlayers]==null){
				break;
			}
		}
		
		// With five slots, this is true only when every slot is filled.
		if(numPlayers>4){
			return true;
		}
		
		return false;
		
	}
	
	public void CreateUser()
	{
		userTeam = new Team();
		userTeam.CreateRandomTeam();
		clothing = new ItemCollection();
		items.Clear();
		items.AddRange(ConsumableItemsData.items);
		Lifes = God.startingLifes;
		HardCurrency = 0;
		versionNumber = 0;
		SoftCurrency = 0;
		powerupLevels = new int[]{1,1,1,1,1,1};
		goodRouletteBalls = 0;
		badRouletteBalls = 0;
		lastTimeCheckin = 0;
		thisTimeCheckin = 0;
		
		
		God.gameStates.saveUser();
		
	}
	
	public void RefillLifes()
	{
		lifes = God.maxLifes;
		God.gameStates.saveUser();
		
		ServerData.updateUserData(null);
		
		if(eOnUpdateLifes!=null) eOnUpdateLifes();
	}
	
	public static event Action eOnUpdateLifes;

	/// <summary>
	/// Counts how many times each item id was rewarded. ConsumeRewardedItem lowers the count but
	/// not below zero, and hasRewardedItem tests for a positive count.
	/// </summary>
	public void RewardNewItem(int id_item)
	{
		// si existe el item se añade 1 a las recompensas
		if(rewardedItems.ContainsKey(id_item)){
			rewardedItems[id_item] += 1;
		}else{
			// se añade el item con valor 1
			rewardedItems[id_item] = 1;
		}

		UIGenericPopup.Instance.checkItemRewardedItem(God.itemCollection.findById(id_item));
	}

	public void ConsumeRewardedItem(int id_item)
	{
		// si existe el item con recompensas se resta 1
		if(rewardedItems.ContainsKey(id_item) && rewardedItems[id_item] > 0)
		{
			rewardedItems[id_item] -= 1;
		}
	}

	public bool hasRewardedItem(int id_item){
		return rewardedItems.ContainsKey(id_item) && rewardedItems[id_item] > 0;
	}

	public void RewardNewLegendaryPlayer(int id)
	{
		// The id argument is replaced by a random index from 0 to models.Length - 1, and index 3
		// is mapped to 4, so model 3 is never given.
		id = UnityEngine.Random.Range(0,LegendaryPlayerData.models.Length); 
		if(id ==3){
			id = 4;
		}
		// Fills the first empty slot of the five with a gold player turned Legend. If slot 4 is
		// also taken, a popup reports that no spot is free.
		for(int x = 0; x < 5; x++){
			if(God.usuari.userTeam.players[x] == null){
				God.usuari.userTeam.players[x] = new Player().createGoldPlayer();
				God.usuari.userTeam.players[x].rank =Player.playerRank.Legend;
				God.usuari.userTeam.players[x].avatar.model = LegendaryPlayerData.models[id];
				God.usuari.userTeam.players[x].name = LegendaryPlayerData.names[id]; 
				God.usuari.userTeam.players[x].avatar.name = LegendaryPlayerData.names[id]; 
				break;
			}

			if(x==4){
				UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("no_free_spot"),	LocaleManager.getLiteral("no_free_spot_desc"),false,
				(ok) =>{UIGenericPopup.Instance.Hide(null);});
			}
		}
	}

	public void RewardNewPlayer(int type)
	{
		for(int x = 0; x < 5; x++){
			if(God.usuari.userTeam.players[x] == null){
				// Types 1, 2 and 3 map to bronze, silver and gold players.
				if(type == 1){
					God.usuari.userTeam.players[x] = new Player().createBronzePlayer();
				}if(type == 2){
					God.usuari.userTeam.players[x] = new Player().createSilverPlayer();
				}if(type == 3){
					God.usuari.userTeam.players[x] = new Player().createGoldPlayer();
				}
				God.usuari.userTeam.players[x].createTextures();
				break;
			}
			if(x==4){
				UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("no_free_spot"),	LocaleManager.getLiteral("no_free_spot_desc"),false,
				(ok) =>{UIGenericPopup.Instance.Hide(null);});
			}
		}
	}


	public string generateUniqueSaveName()
	{
		// Hashes two random numbers from 1 to 9998 around a fixed string, and stores the result in
		// saveName before returning it.
		saveName = Connection.Md5Sum(UnityEngine.Random.Range(1,9999) + "swipe2+"+UnityEngine.Random.Range(1,9999));
		return saveName;
	}
	
}
