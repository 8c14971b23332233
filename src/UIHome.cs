/*
 * Controls the home screen. It holds references to every home sub-screen, tracks which one is
 * current and which came before, and refreshes a screen's data when the home screen switches to
 * it. Awake registers its game object with God.UIActual, and Instance finds the scene's UIHome on
 * first use.
 */
using UnityEngine;

public class UIHome : MonoBehaviour {
	private static UIHome _instance;
	
    public void Awake()
    {
		God.UIActual = this.gameObject;
    }
	
	// Screen Stuff
	[Header("References (MUST BE ALL ASSIGNED!)")]
	public Animator animBody;
	public Animator animFooter;
	public Animator animHeader;
	
	// screens
	public UIHeader uiHeader;
	public UIArcade uiArcade;
	public UIMultiplayer uiMultiplayer;
	public UIEvents uiEvents;
	public UITeamManager uiTeamManager;
	public UIPlayerPowerUps uiPlayerPowerups;
	public UIPlayerSelect uiPlayerSelect;
	public UIPlayerEdit uiPlayerEdit;
	public UICreateCharacter uiCreateCharacter;
	public UIAchievements uiAchievements;
	public UILeaderboard uiLeaderboard;
	public UIMailbox uiMail;
	public UIShop uiShop;
    public UIGlory uiGlory;
    public UISocial uiSocial;
    public UiMissions uiMissions;
	public UILeaderboardEvents uiLeaderboardEvents;
	
	public UILegendaryDraft uiLegendaryDraft;
	
	// popup
	public Animator popup_purchase_anim;
	public UnityEngine.UI.Text popup_purchase_title;
	public UnityEngine.UI.Text popup_purchase_desc;
	public UnityEngine.UI.Text popup_purchase_button_text;
	public UnityEngine.UI.Image popup_purchase_button_icon;
	public Sprite[] currecy_icons;
	
	[HideInInspector]
	public EHomeSrcreen currentStateEnum;
	[HideInInspector]
	public EHomeSrcreen previousStateEnum;

    public static UIHome Instance
	{
	    get
	    {
	        // Unity's == null is also true for a destroyed object, so the scene is searched again
	        // in that case. With no UIHome in the scene, this returns null.
	        if(_instance == null)
	        {
				_instance = FindObjectOfType(typeof(UIHome)) as UIHome;
				return _instance;
	        }
	        return _instance;
	    }
	}
    
    /// <summary>
    /// previousStateEnum is saved before the change, so calling this twice with the same screen
    /// leaves both fields equal. Only the matched screen's UpdateData runs, and a value with no
    /// case changes the two state fields and nothing else.
    /// </summary>
    public void SetCurrentScreen(EHomeSrcreen newScreen)
	{
		previousStateEnum = currentStateEnum;
		currentStateEnum = newScreen;
		
		switch (currentStateEnum)
		{			
			case EHomeSrcreen.HS_ARCADE:
				uiArcade.UpdateData();
				break;
			case EHomeSrcreen.HS_MULTIPLAYER:
				uiMultiplayer.UpdateData();
				break;
			case EHomeSrcreen.HS_GLOBAL_EVENTS:
				uiEvents.UpdateData();
				break;
			case EHomeSrcreen.HS_TEAMMANAGER:
				uiTeamManager.UpdateData();
				break;
			case EHomeSrcreen.HS_PLAYER_POWER_UPS:
				uiPlayerPowerups.UpdateData();
				break;
			case EHomeSrcreen.HS_PLAYER_SELECT:
				uiPlayerSelect.UpdateData();
				break;
			case EHomeSrcreen.HS_PLAYER_EDIT:
				uiPlayerEdit.UpdateData();
				break;
			case EHomeSrcreen.HS_CHARACTER_CREATION:
				uiCreateCharacter.UpdateData();
				break;
			case EHomeSrcreen.HS_ACHIEVEMENTS:
				uiAchievements.UpdateData();
				break;
			case EHomeSrcreen.HS_LEADERBOARD:
				uiLeaderboard.UpdateData();
				break;
			case EHomeSrcreen.HS_MAILBOX:
				uiMail.UpdateData();
				break;
			case EHomeSrcreen.HS_SHOP:
				uiShop.UpdateData();
				break;
			case EHomeSrcreen.HS_SOCIAL:
				uiSocial.UpdateData();
				break;
			case EHomeSrcreen.HS_GLORY:
				uiGlory.UpdateData();
				break;
			case EHomeSrcreen.HS_LEADERBOARD_EVENTS:
				uiLeaderboardEvents.UpdateData();
				break;
            case EHomeSrcreen.HS_DAILYMISSIONS:
                uiMissions.UpdateData();
                break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Sends the given label to the tracker under the Buttons category.
	/// </summary>
	public void buttonTrack(string etiqueta){
		Tracker.trackGUI ("Buttons",etiqueta);
	}


}
