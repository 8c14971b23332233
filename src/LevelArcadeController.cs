/*
 * Shows one arcade level button in one of five states (disabled, enabled, bronze, silver or gold)
 * and opens player selection when pressed. Awake finds the five state children and their Text
 * labels, and also reconfigures every CanvasScaler and hides a set of buttons by name across the
 * scene. Initialize stores the match, world and mission, writes a chapter-mission label for
 * missions below 5, then calls UpdateLevel. UpdateLevel activates exactly one state object based
 * on the match result and the player's position. OnButtonClick may skip the tutorial before
 * opening player selection for this match.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelArcadeController : MonoBehaviour {

	GameObject goDisabled;
	GameObject goEnabled;
	GameObject goBronze;
	GameObject goSilver;
	GameObject goGold;

	Text textDisabled;
	Text textEnabled;
	Text textBronze;
	Text textSilver;
	Text textGold;

	Match match;
    int world = 0;
    int mission = 0;

	/// <summary>
	/// Child objects named Disabled, Enabled, Bronze, Silver and Gold, each with a Text child, must
	/// exist or these lookups throw.
	/// </summary>
	void Awake(){
		goDisabled = transform.FindChild("Disabled").gameObject;
		goEnabled = transform.FindChild("Enabled").gameObject;
		goBronze = transform.FindChild("Bronze").gameObject;
		goSilver = transform.FindChild("Silver").gameObject;
		goGold = transform.FindChild("Gold").gameObject;

		textDisabled = goDisabled.transform.FindChild("Text").GetComponent<Text>();
		textEnabled = goEnabled.transform.FindChild("Text").GetComponent<Text>();
		textBronze = goBronze.transform.FindChild("Text").GetComponent<Text>();
		textSilver = goSilver.transform.FindChild("Text").GetComponent<Text>();
		textGold = goGold.transform.FindChild("Text").GetComponent<Text>();

        GGManager.Log("LevelArcadeController Awake");

        // Every CanvasScaler in the scene is logged and then set to scale with screen size,
        // expanding to fit.
        foreach (CanvasScaler c in FindObjectsOfType(typeof(CanvasScaler)))
        {
            Debug.LogFormat("name:{0} uiscale?mode{1} match mode:{2} resolution:{3}", c.name, c.uiScaleMode, c.screenMatchMode, c.referenceResolution);
            c.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            c.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        }

        // Searches all loaded game objects and their children, inactive ones included, and both
        // deactivates and zero-scales each button whose name is listed, so it stays invisible even
        // if reactivated.
        GameObject[] goList = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in goList)
        {
            Debug.Log("gameObject name ------------" + go.gameObject.name);
            Button[] botonets = go.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < botonets.Length; i++)
            {
                Debug.Log(" gameObject text -------------" + botonets[i].name);
                if (botonets[i].name == "ButtonMultiplayer")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonEvents")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonMail")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonRanking")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonLeaderboard")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonSocial")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonFriends")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonRenmetra")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "ButtonGoogle")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
                else if (botonets[i].name == "")
                {
                    botonets[i].gameObject.SetActive(false);
                    botonets[i].transform.localScale = Vector3.zero;
                }
            }
        }
        

    }
    /// <summary>
    /// world and mission keep the raw arguments; only local copies are remapped for the label.
    /// </summary>
    public void Initialize(Match m, int _world, int _mission, int currentPlayerWorld, int currentPlayerMission){
		match = m;
        world = _world;
        mission = _mission;

        // Only missions below 5 get a label; the others keep whatever text the prefab holds.
        if (_mission < 5)
		{
            // Worlds are grouped into chapters. World+1 values 2-3 map to chapter 2, 4-6 to
            // chapter 3, 7-10 to chapter 4, and 11 and up to chapter 5, with 5 added to the
            // mission for each world past the chapter's first. For example, world 4 and mission 2
            // give 5, so chapter 3 and mission 2+5=7, label "3-7"; world 0 stays chapter 1.
            _world++;
			int _chapterToShow = _world;
			int _missionNumber = _mission;

			if(_chapterToShow >= 11)
			{
				_missionNumber += 5 * (_chapterToShow-11);
				_chapterToShow = 5;
			}
			else if(_chapterToShow >= 7)
			{
				_missionNumber += 5 * (_chapterToShow-7);
				_chapterToShow = 4;
			}
			else if(_chapterToShow >= 4)
			{
				_missionNumber += 5 * (_chapterToShow-4);
				_chapterToShow = 3;
			}
			else if(_chapterToShow >= 2)
			{
				_missionNumber += 5 * (_chapterToShow-2);
				_chapterToShow = 2;
			}
			
			string s = _chapterToShow.ToString() + "-" + _missionNumber;
			textDisabled.text = s;
			textEnabled.text = s;
			textBronze.text = s;
			textSilver.text = s;
			textGold.text = s;
		}
		
		UpdateLevel(currentPlayerWorld, currentPlayerMission);
	}

	/// <summary>
	/// All five objects are cleared first so exactly one ends up active. With no result, the button
	/// is enabled only at the player's current world and mission, or in test mode; any other result
	/// type falls back to disabled.
	/// </summary>
	public void UpdateLevel(int currentworld, int currentMission){
		goDisabled.SetActive(false);
		goEnabled.SetActive(false);
		goBronze.SetActive(false);
		goSilver.SetActive(false);
		goGold.SetActive(false);

		if(match.MatchData.Result == null){
			if (mission == currentMission && currentworld == world || God.instance.testMode)
				goEnabled.SetActive(true);
			else
				goDisabled.SetActive(true);
		}
		else if(match.MatchData.Result.result == MatchResult.TypeResult.Bronze){
			goBronze.SetActive(true);
		}
		else if(match.MatchData.Result.result == MatchResult.TypeResult.Silver){
			goSilver.SetActive(true);
		}
		else if(match.MatchData.Result.result == MatchResult.TypeResult.Gold){
			goGold.SetActive(true);
		}
		else{
			goDisabled.SetActive(true);
		}
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the tutorial is skipped in T_FASE4_ITEM or
	/// T_FASE7_NEW_MEMBER whatever the mission. It is also skipped in the other listed phases when
	/// this button is not the mission that phase expects, such as mission 1 for T_START_MENU.
	/// </summary>
	public void OnButtonClick(){
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU && mission!=1 || 
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE && mission!=2 ||
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3 && mission!=3 ||
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM ||
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5 && mission!=4 ||
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS && mission!= 5 ||
			God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			God.instance.tutorial.SkipAll();
		}

		// Player selection opens only when it is not already active and the footer is either in
		// FooterGloryIn or has not passed 80% of its current state.
		if (!UIHome.Instance.uiPlayerSelect.gameObject.activeSelf 
		    && (UIHome.Instance.animFooter.GetCurrentAnimatorStateInfo(0).IsName("FooterGloryIn")
			|| !(UIHome.Instance.animFooter.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f))) 
		{
			UIPlayerSelect.gameType = MatchData.EGameType.Arcade;
			UIHome.Instance.uiPlayerSelect.match = match;
			UIHome.Instance.animBody.Play("PlayerSelectIn");
			UIHome.Instance.animFooter.SetTrigger("ToPlayerSelect");
			UIHome.Instance.animHeader.Play("MenuOut");
			UIHome.Instance.uiPlayerSelect.UpdateData();
			
			// Once the tutorial is finished, a match with a boss popup shows it with the current
			// player's avatar name, and the player-select tutorial step is passed as the popup's
			// callback.
			if (God.instance.tutorial.IsFinished() && match.cartoonImage!=EditedMatch.PopupType.None)
				UIGenericPopup.Instance.ShowBoss(match.cartoonImage, match.cartoonLiteral, God.usuari.userTeam.players[MainArcadeController.iCurrentPlayer].avatar.name, delegate() {
					UIHome.Instance.uiPlayerSelect.tutorialPlayerSelect.OnEnter(mission, world);
				});
		}
	}
}
