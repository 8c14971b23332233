/*
 * Runs the player draft screen. showPossibleBuys opens the panel and, after a short delay behind a
 * loading overlay, generates one bronze, one silver and one gold candidate. These are shown on the
 * Player1 to Player3 models, with prices and level limits filled in. Each buy method spends the
 * matching PURCHASE_PLAYER price and, if the spend and the team insertion both succeed, returns to
 * the team view and tears the candidates down through hideBuys. possiblePlayers, buys1 to buys3
 * and the files under persistentDataPath are the state shared between showing and hiding.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;

public class UIPlayerDraft : BaseUI {

	public GameObject possibleBuys;
	public GameObject teamManager;
	public GameObject myTeam;

	//player selector
	public TutorialDraft tutorial;
	public Text costBronzePlayer;
	public Text costSilverPlayer;
	public Text costGoldPlayer;
	
	public Text bronzeMastery;
	public Text silverMastery;
	public Text goldMastery;

	public Text bronzeLevel;
	public Text silverLevel;
	public Text goldLevel;

	CustomizePlayer buys1;
	CustomizePlayer buys2;
	CustomizePlayer buys3;

	/// <summary>
	/// Index 0 is bronze, 1 silver and 2 gold, matching PURCHASE_PLAYER and the Player1 to Player3
	/// children; the buy methods add these same instances to the team.
	/// </summary>
	private Player[] possiblePlayers = new Player[3];
		
	// Use this for initialization
	public override void Start () {
	}

	// Update is called once per frame
	new void Update () {
		base.Update ();	
	}
	
	public override void UpdateData(){

	}

	override public EHomeSrcreen GetScreen(){
        return EHomeSrcreen.HS_ARCADE;
	}

	public void initPossibleBuys(){
		UIGenericPopup.Instance.ShowLoading ();
		// Invoke delays the heavy work by 0.1 seconds so the loading overlay can appear first;
		// showBuys hides it when done.
		Invoke ("showBuys", 0.1f);
	}
	
	void showBuys(){
		possiblePlayers[0] = new Player ().createBronzePlayer ();
		possiblePlayers [0].createTextures ();
		possiblePlayers[1] = new Player ().createSilverPlayer ();
		possiblePlayers [1].createTextures ();
		possiblePlayers[2] = new Player ().createGoldPlayer ();
		possiblePlayers [2].createTextures ();
		CustomizePlayer b0 = possibleBuys.transform.FindChild ("Player1").GetComponent<CustomizePlayer> ();
		b0.Customize(possiblePlayers[0]);
		
		CustomizePlayer b1 = possibleBuys.transform.FindChild ("Player2").GetComponent<CustomizePlayer> ();
		b1.Customize(possiblePlayers[1]);

		CustomizePlayer b2 = possibleBuys.transform.FindChild ("Player3").GetComponent<CustomizePlayer> ();
		b2.Customize(possiblePlayers[2]);
		
		buys1 = b0;
		buys2 = b1;
		buys3 = b2;

		costBronzePlayer.text = "" + StoreValues.PURCHASE_PLAYER[0].val;
		costSilverPlayer.text = "" + StoreValues.PURCHASE_PLAYER[1].val;
		costGoldPlayer.text = "" + StoreValues.PURCHASE_PLAYER[2].val;
		
		bronzeLevel.text = possiblePlayers[0].avatar.name;
		silverLevel.text = possiblePlayers[1].avatar.name;
		goldLevel.text = possiblePlayers[2].avatar.name;

		// Bronze, silver and gold start at level 1 with maximums of 10, 20 and 30 and with one,
		// two and three power-ups.
		bronzeMastery.text = LocaleManager.getLiteral("_level_and_max", "lev", "1", "max", "10") + "\n"+LocaleManager.getLiteral("_one_powerup");
		silverMastery.text = LocaleManager.getLiteral("_level_and_max", "lev", "1", "max", "20") + "\n"+LocaleManager.getLiteral("_num_powerups", "num", "2");
		goldMastery.text = LocaleManager.getLiteral("_level_and_max", "lev", "1", "max", "30") + "\n"+LocaleManager.getLiteral("_num_powerups", "num", "3");

        tutorial.ThisScreenVisible();
		UIGenericPopup.Instance.HideLoading ();
	}

	public void hidePossibleBuys(){
		UIGenericPopup.Instance.ShowLoading ();
		Invoke ("hideBuys", 0.1f);
	}

	void hideBuys(){
		//destruir textures
		DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/");
		// Deletes every file directly inside persistentDataPath, not only textures; subdirectories
		// are left alone.
		foreach(FileInfo fi in dir.GetFiles())
		{
			fi.Delete();
		}
		
		// Each current team member's avatar is then applied and saved again through the avatar
		// controller; empty slots are skipped.
		foreach(Player p in God.usuari.userTeam.players){
			if(p!=null){
				God.avatarController.applyEdit(p.avatar);
				God.avatarController.save();
			}
		}
		
		// The models are destroyed only once all three candidates exist, that is after showBuys
		// has run at least once.
		if (buys1 != null && buys2 != null && buys3 != null) {
			
			if(buys1.Model!=null && buys1.Model.gameObject!=null){
				Destroy (buys1.Model.gameObject);
			}
			if(buys2.Model!=null && buys2.Model.gameObject!=null){
				Destroy (buys2.Model.gameObject);
			}
			if(buys3.Model!=null && buys3.Model.gameObject!=null){
				Destroy (buys3.Model.gameObject);
			}
			
			God.avatarController.Release ();
			Resources.UnloadUnusedAssets ();
		}
        possibleBuys.SetActive (false);
		UIGenericPopup.Instance.HideLoading();
	}

	public void showPossibleBuys(){
		//mostrar las 3 opciones de nuevos players que puedas comprar

		//actualizar los datos de las 3 opciones de nuevos players que puedas comprar
		initPossibleBuys ();
		// The panel appears at once while the candidates are generated after the delay.
		possibleBuys.SetActive (true);
	}

	public void buyBronzePlayer(){
		God.store.spendCurrency(StoreValues.PURCHASE_PLAYER[0], delegate(bool ok)
        {
			if(ok)
            {
				// Only when addPlayer accepts the candidate does the screen change; otherwise it
				// stays on the draft.
				if (God.usuari.userTeam.addPlayer(possiblePlayers[0])){
                    // Bronze is the only purchase reported to the tutorial.
                    tutorial.UserBoughtBronze();
					Animator body = God.UIActual.GetComponent<UIHome> ().animBody;
					Animator footer = God.UIActual.GetComponent<UIHome> ().animFooter;
					body.SetTrigger ("FromPlayerDraft");
					footer.SetTrigger ("FromPlayerDraft");

					hidePossibleBuys ();
					teamManager.GetComponent<UITeamManager> ().showMyPlayers ();
					myTeam.SetActive (true);
					Tracker.trackTeamManager ("BuyChar", "Bronze", StoreValues.PURCHASE_PLAYER[0].val);
					// countPlayers is read after the insertion, so the event name carries the new
					// team size.
					Tracker.trackTeamManager ("Char-"+God.usuari.userTeam.countPlayers(), "Bronze", StoreValues.PURCHASE_PLAYER[0].val);
				}
			}
		});
	}

	public void buySilverPlayer(){
		// Same flow as the bronze purchase with index 1, without the tutorial call.
		God.store.spendCurrency(StoreValues.PURCHASE_PLAYER[1], delegate(bool ok)
        {
			if(ok)
            {
				if(God.usuari.userTeam.addPlayer(possiblePlayers[1])){
					Animator body = God.UIActual.GetComponent<UIHome> ().animBody;
					Animator footer = God.UIActual.GetComponent<UIHome> ().animFooter;
					body.SetTrigger ("FromPlayerDraft");
					footer.SetTrigger ("FromPlayerDraft");
					
					hidePossibleBuys ();
					teamManager.GetComponent<UITeamManager> ().showMyPlayers ();
					myTeam.SetActive (true);
					Tracker.trackTeamManager ("BuyChar", "Silver", StoreValues.PURCHASE_PLAYER[1].val);
					Tracker.trackTeamManager ("Char-"+God.usuari.userTeam.countPlayers(), "Silver", StoreValues.PURCHASE_PLAYER[1].val);
				}
			}
		});
	}
	
	public void buyGoldPlayer(){
		// Same flow with index 2, also without the tutorial call.
		God.store.spendCurrency(StoreValues.PURCHASE_PLAYER[2], delegate(bool ok)
        {
			if(ok)
            {
				if(God.usuari.userTeam.addPlayer(possiblePlayers[2])){
					Animator body = God.UIActual.GetComponent<UIHome> ().animBody;
					Animator footer = God.UIActual.GetComponent<UIHome> ().animFooter;
					body.SetTrigger ("FromPlayerDraft");
					footer.SetTrigger ("FromPlayerDraft");
					
					hidePossibleBuys ();
					teamManager.GetComponent<UITeamManager> ().showMyPlayers ();
					myTeam.SetActive (true);
					Tracker.trackTeamManager ("BuyChar", "Gold", StoreValues.PURCHASE_PLAYER[2].val);
					Tracker.trackTeamManager ("Char-"+God.usuari.userTeam.countPlayers(), "Gold", StoreValues.PURCHASE_PLAYER[2].val);
				}
			}
		});
	}

}
