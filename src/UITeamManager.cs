using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// Team screen: five slots shown by player1..player5, slot buttons in playerUIButton, and
/// playerCloset reused as the single-member editor.
/// </summary>
public class UITeamManager : BaseUI {

	// 1 prefab del personaje
	public GameObject player1;
	private CustomizePlayer player1Custom;

	public GameObject player2;
	private CustomizePlayer player2Custom;

	public GameObject player3;
	private CustomizePlayer player3Custom;

	public GameObject player4;
	private CustomizePlayer player4Custom;
	
	public GameObject player5;
	private CustomizePlayer player5Custom;
	
	public GameObject playerCloset;
	private CustomizePlayer playerClosetCustom;

	public GameObject [] playerUIButton;

	// Para comprovar la carga del usuario.
	bool	load;

	/// <summary>
	/// Indexed by teamLevel - 1 in the locked-slot popup, so teamLevel must stay between 1 and 4
	/// when a locked slot is clicked.
	/// </summary>
	string	[]player_unlock_levels	= {"equipo_1_boss_1", "equipo_2_boss_2", "equipo_3_boss_3", "equipo_4_boss_4"};

	public	TutorialTeam			tutorial;
	
	//Menu de personalizar y de mi equipo
	public  GameObject myTeam;

	public Animator animBody;

	/// <summary>
	/// Cached once and reused by every locked-slot popup, so the callback must not capture per-call
	/// state.
	/// </summary>
	private static UIGenericPopupBox.Delegate_OnButton onLockedSlotAnswer;

	void Update () {

		base.Update();

		// The load flag runs Load at most once per request: it is cleared before the coroutine
		// starts, so a later Update does not start it again.
		if ((gameObject) && (load)){

			load = false;

			StartCoroutine(Load());

		}
	}
		
	public override void UpdateData() {
		tutorial.ThisScreenVisible();		

		// Logro: Personajes con todos los complementos
		if (God.IsCharged(false)) {
			God.logros.CompletarLogro( "YOUR_ACHIEVEMENT_ID_1" );
		}
		if (God.IsCharged(true)) {
			God.logros.CompletarLogro( "YOUR_ACHIEVEMENT_ID_2" );
		}
	}

	public override EHomeSrcreen GetScreen(){ return EHomeSrcreen.HS_TEAMMANAGER;}

	public static bool goToTeamManager = false;

	// Funcion que nos permite ocultar nuestro equipo de personajes
	public void hideMyTeam(){

		// Liberamos el texto de todos los mechas y avatar
		if( player1Custom != null && player1Custom.Model != null &&
		    player2Custom != null && player2Custom.Model != null && 
		    player3Custom != null && player3Custom.Model != null && 
		    player4Custom != null && player4Custom.Model != null && 
		    player5Custom != null && player5Custom.Model != null) 
		   
		{

			// El Release elimina el atlas especifico de cada pieza
			player1Custom.Release();
			player2Custom.Release();
			player3Custom.Release();
			player4Custom.Release();
			player5Custom.Release();

			// eliminamos El gameobjecto (mesh) de cada pieza
			Destroy(player1Custom.Model.gameObject);
			Destroy(player2Custom.Model.gameObject);
			Destroy(player3Custom.Model.gameObject);
			Destroy(player4Custom.Model.gameObject);
			Destroy(player5Custom.Model.gameObject);

			// Eliminamos tambien el prefab del Avatar
			God.avatarController.Release();

			// Y finalmente por si hay algo más que liberar, lo liberamos todo y nos quedamos con lo que se ha creado dinamicamente
			Resources.UnloadUnusedAssets();
		}

		// Ocultamos los personajes, el Team Manager y lo referente a Customizar.
		playerCloset.SetActive (false);
		myTeam.SetActive(false);
	}

	public void showMyTeam(){

		// Only acts while the animator's Screen parameter equals 3; otherwise the team view stays
		// hidden.
		if (animBody.GetInteger("Screen") == 3) {
			playerCloset.SetActive (false);		
			myTeam.SetActive(true);
			showMyPlayers ();
		}

	}

	/// <summary>
	/// Spread over frames: one slot per frame, with the loading popup shown the whole time.
	/// </summary>
	IEnumerator Load(){

		UIGenericPopup.Instance.ShowLoading();
		yield return null;

		// Este bucle es para mostrar/ocultar o Editar un personaje dependiendo de si hemos comprado la posicion de este en nuestro equipo
		for (int i = 0; i < 5 ; i++){
			// Slots below teamLevel are bought: empty ones show the empty edit buttons, filled
			// ones show edit and delete. Filled slot 0 keeps its current buttons, so the first
			// member cannot be deleted here.
			if (i < God.usuari.userTeam.teamLevel){
				if (God.usuari.userTeam.players[i] == null){
					playerUIButton[i].transform.FindChild("Block").gameObject.SetActive(true);
					playerUIButton[i].transform.FindChild("Delete").gameObject.SetActive(false);
					playerUIButton[i].transform.FindChild("ButtonPlayerEdit").gameObject.SetActive(false);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditEmpty").gameObject.SetActive(true);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditDos").gameObject.SetActive(false);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditEmptyDos").gameObject.SetActive(true);
				} else if (i > 0) {
					playerUIButton[i].transform.FindChild("Block").gameObject.SetActive(false);
					playerUIButton[i].transform.FindChild("Delete").gameObject.SetActive(true);
					playerUIButton[i].transform.FindChild("ButtonPlayerEdit").gameObject.SetActive(true);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditEmpty").gameObject.SetActive(false);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditDos").gameObject.SetActive(true);
					playerUIButton[i].transform.FindChild("ButtonPlayerEditEmptyDos").gameObject.SetActive(false);
				}
			} else {
				// Slots at or above teamLevel are locked; they still show the empty edit button,
				// which leads to the unlock popup in editPlayer.
				playerUIButton[i].transform.FindChild("Delete").gameObject.SetActive(false);
				playerUIButton[i].transform.FindChild("Block").gameObject.SetActive(false);
				playerUIButton[i].transform.FindChild("ButtonPlayerEdit").gameObject.SetActive(false);
				playerUIButton[i].transform.FindChild("ButtonPlayerEditEmpty").gameObject.SetActive(true);
				playerUIButton[i].transform.FindChild("ButtonPlayerEditDos").gameObject.SetActive(false);
				playerUIButton[i].transform.FindChild("ButtonPlayerEditEmptyDos").gameObject.SetActive(true);
			}

			yield return null;
		}

		// Customize is called for all five slots, including empty ones, so it receives null for
		// slots with no member.
		player1Custom					= player1.GetComponent<CustomizePlayer>();
		player1Custom.Customize			(God.usuari.userTeam.players[0]);

		player2Custom					= player2.GetComponent<CustomizePlayer>();
		player2Custom.Customize			(God.usuari.userTeam.players[1]);

		player3Custom					= player3.GetComponent<CustomizePlayer>();
		player3Custom.Customize			(God.usuari.userTeam.players[2]);

		player4Custom					= player4.GetComponent<CustomizePlayer>();
		player4Custom.Customize			(God.usuari.userTeam.players[3]);
		
		player5Custom					= player5.GetComponent<CustomizePlayer>();
		player5Custom.Customize			(God.usuari.userTeam.players[4]);

		yield return null;

		UIGenericPopup.Instance.HideLoading();
	}

	// Click del boton de editar un player, accedemos a editar el player en concreto
	public void editPlayer(int playerNum) {

		if (playerNum < God.usuari.userTeam.teamLevel){
		
			// Hides and releases the team models before either branch, so showMyTeam must run
			// again to rebuild them.
			hideMyTeam();
		
			if ( God.usuari.userTeam.players[playerNum] == null){

				Button butPlayer = playerUIButton[playerNum].transform.FindChild("Block").GetComponent<Button> ();

				// An empty bought slot forwards the click to its Block button, reusing that
				// button's handler.
				butPlayer.OnPointerClick(new PointerEventData(EventSystem.current));

			} else {
			
				myTeam.SetActive (false);

				// El panel de editar usado por los lados, es el mismo visual, en 3D, que el que se usa en el evento de arcade
				playerClosetCustom	= playerCloset.GetComponent<CustomizePlayer>();
				playerClosetCustom.Customize(God.usuari.userTeam.players[playerNum]);
				
				playerCloset.SetActive(true);
				
				UIHome.Instance.uiPlayerEdit.startPlayerEdit(playerNum);
			}
		} else {

			//printea mensaje ui popup informativo

			UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("_player_slot_locked"), 
				LocaleManager.getLiteral("_player_slot_locked_level", "level", 
				                         LocaleManager.getLiteral(player_unlock_levels[God.usuari.userTeam.teamLevel - 1]))
				, true, onLockedSlotAnswer ?? (onLockedSlotAnswer = (bool ok) => {
				UIGenericPopup.Instance.Hide();
				
				// Confirming the popup only sets the arcade flag; the popup is hidden either way.
				if (ok)
				{
					MainArcadeController.goToArcade = true;
				}
			}));
			 

		}
	}

	// Funcionalidad del boton de "eliminar"
	public void deletePlayer(int playerNum) {

		// Captured before deletion so the rank and level can still be tracked after the slot is
		// emptied.
		Player player = God.usuari.userTeam.players[playerNum];

		//mensaje ui popup para confirmacion de eliminacion de player
		
		UIGenericPopup.Instance.ShowPopupDeletePlayer(
			LocaleManager.getLiteral("_delete_player_popup_intro", "name", player.avatar.name), 
			LocaleManager.getLiteral("_delete_player_popup_desc"),
			
			(bool ok) => {
				
				UIGenericPopup.Instance.Hide();
				
				if (ok)
				{
					
					God.usuari.userTeam.deletePlayerByArrayPos(playerNum);
					showMyPlayers ();

					// Trackeamos el borrado
					string tracking = "Bronze";
					// Any rank other than Silver or Gold is tracked as Bronze.
					if (player.rank == Player.playerRank.Silver) {
						tracking = "Silver";
					} else if (player.rank == Player.playerRank.Gold) {
						tracking = "Gold";
					}
					Tracker.trackTeamManager("CharDelete", tracking+"-Level-"+player.level);

				}

			}
		);



	}

	// Funcion para mostrar en modo "preview" los personajes que tenemos en nuestro equipo
	public void showMyPlayers(){

		// Exactly five members completes this achievement.
		if (God.GetNumPlayers() == 5) {
			God.logros.CompletarLogro( "YOUR_ACHIEVEMENT_ID_3" );
		}

		// Deferred: Update sees the flag on the next frame and runs Load.
		load = true;
	}

	#region implemented abstract members of BaseUI
	public override void Start () {}
	#endregion

}
