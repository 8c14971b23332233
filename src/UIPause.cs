/*
 * Runs the in-match pause panel. Fill sets the retry button, life cost and mission text for the
 * current game type and slides the panel in. The buttons resume, retry at a cost in lives, or
 * leave to the main menu through the loading scene after confirmation. Once exit is confirmed,
 * wantstoExit makes every button ignore further presses. OnEventStartResumCountDown unpauses the
 * game and either starts it or starts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour {

    public Animator animator;
    public Text textMissionName;
    public Text textMissionDes;
    public GameObject buttonRetry;
    public UIHeader header;
    public GameObject goCostLifes;
    public Text textCostLifes;
    
    /// <summary>
    /// Set when exit is confirmed and cleared only by Init.
    /// </summary>
    private bool wantstoExit;
	// Use this for initialization

    public void Init()
	{
        animator.Play("PauseDisabled");
        wantstoExit = false;
    }

    public void Fill()
    {
        goCostLifes.SetActive( false );

        if ( Game.Instance.matchData.GameType == MatchData.EGameType.Multiplayer )
        {
            // Retry is not offered in multiplayer.
            buttonRetry.SetActive( false );
        }
        else
        {
            buttonRetry.SetActive( true );
            // Life cost display: hidden for 0 or less, shown without a number for 1, and with a
            // count above that (a cost of 3 shows x3).
            int cost = God.GetConsumedLifesForMatch( Game.Instance.match );
            if ( cost == 1 )
            {
                goCostLifes.SetActive( true );
                textCostLifes.text = string.Empty;
            }
            else if ( cost > 1 )
            {
                goCostLifes.SetActive( true );
                textCostLifes.text = "x" + cost;
            }
        }
        
        //pause data
        if (Game.Instance.matchData.GameType == MatchData.EGameType.Arcade)
        {
            textMissionName.text = LocaleManager.getLiteral(Game.Instance.match.Name);
            // Fills the placeholders n, t, c and b in the localized description from the
            // objective's score, time, shots and intents values.
            textMissionDes.text = LocaleManager.getLiteral(Game.Instance.match.Description, new System.Collections.Generic.Dictionary<string, string>() {
                {"n", "" + Game.Instance.matchData.Objectiu.objective.score.minimumScore},
                { "t", ""+ Game.Instance.matchData.Objectiu.objective.time.timeRestriction},
                {"c",""+ Game.Instance.matchData.Objectiu.objective.shots.minimumShots },
                {"b",""+ Game.Instance.matchData.Objectiu.objective.intents.intentsRestriction}
            });
        }
        else if (Game.Instance.matchData.GameType == MatchData.EGameType.Events)
        {
            textMissionName.text = LocaleManager.getLiteral(God.eventsData.EventName);
            textMissionDes.text = LocaleManager.getLiteral(God.eventsData.EventDescription, new System.Collections.Generic.Dictionary<string, string>() {
                {"n", "" + Game.Instance.matchData.Objectiu.objective.score.minimumScore},
                { "t", ""+ Game.Instance.matchData.Objectiu.objective.time.timeRestriction},
                {"c",""+ Game.Instance.matchData.Objectiu.objective.shots.minimumShots },
                {"b",""+ Game.Instance.matchData.Objectiu.objective.intents.intentsRestriction}
            });
        }
        else if (Game.Instance.matchData.GameType == MatchData.EGameType.Multiplayer)
        {
            textMissionName.text = LocaleManager.getLiteral("_multiplayer_min");
            // The multiplayer description depends on UIPlayerSelect.forFun.
            if ( UIPlayerSelect.forFun )
                textMissionDes.text = LocaleManager.getLiteral("multiplayer_fun_des");
            else
                textMissionDes.text = LocaleManager.getLiteral("multiplayer_glory_des");
        }

        animator.Play("PauseIn");
        header.UpdateData();
        
        InterstialManager.showInterstitial(InterstialManager.KeyPoint.PauseScreenWait);
    }

    public void OnButtonContinue()
    {
        if ( wantstoExit )
            return;

        // Does not unpause by itself; the game resumes in OnEventStartResumCountDown.
        animator.Play("PauseOut");
        InterstialManager.showInterstitial(InterstialManager.KeyPoint.PauseScreenContinue);
    }

    public void OnbuttonRetry()
    {
        if ( wantstoExit )
            return;

        // Spends the same life count that Fill displayed. When CanPlay refuses, the press does
        // nothing.
        if ( God.CanPlay( Game.Instance.match ) )
        {
            God.usuari.SpendLife( God.GetConsumedLifesForMatch( Game.Instance.match ) );
            SceneJumper.PrepareAndLoadMatch( Game.Instance.match, Game.Instance.matchData.ControllerPlayer, null );
        }
    }

    public void OnButtonExit()
    {
        if ( wantstoExit )
            return;

        UIGenericPopup.Instance.ShowGeneric (
            LocaleManager.getLiteral ("pause_title_exit"),
            LocaleManager.getLiteral ("pause_des_exit"),
            true,
            delegate(bool ok) {

                UIGenericPopup.Instance.Hide();

                if ( ok )
                {
                    // Set before any delay, so the other buttons stay inert during the 0.8 s wait
                    // or while the server reply is pending.
                    wantstoExit = true;

                    if ( Game.Instance.matchData.GameType == MatchData.EGameType.Multiplayer )
                    {
                        // The cast is only reached in multiplayer, where the match is expected to
                        // be a MatchMulti.
                        MatchMulti mm = (MatchMulti) Game.Instance.match;
                        MultiplayerEntry entry = mm.Entry;
                        // A pending friendly match is declined on the server before leaving; its
                        // callback schedules SceneJump in place of the call below.
                        if ( entry.tipo == MultiplayerEntry.friendly_pending )
                        {
                            // cancel missatge
                            ServerData.respondFriendMatch( entry.idMultiplayer, "0",
                                delegate(string datos, bool success)
                                {
                                    UIMultiplayer.goToMultiplayer = true;
                                    Invoke("SceneJump", .8f);
                                }
                            );
                            return;
                        }
                    }

                    // SceneJump is invoked by name, so the method must keep that name.
                    Invoke("SceneJump", .8f);
                }
            }
        );
    }

    /// <summary>
    /// Stores main_menu in LoadingController.sceneToLoad before opening LoadingScreen.
    /// </summary>
    void SceneJump()
    {
        InterstialManager.showInterstitial(InterstialManager.KeyPoint.PauseScreenExitGame);
        UIGenericPopup.Instance.ShowLoading();
        LoadingController.sceneToLoad = "main_menu";
        Application.LoadLevel("LoadingScreen");

        
    }

    public void OnEventStartResumCountDown()
    {
        //resume pausa
        Game.Instance.uiGame.SetPause( false );

        // Starts the game if its current state has not started yet; otherwise it starts the bubble
        // countdown.
        if ( !Game.instance.gameStateController.currentState.start )
        {
            Game.Instance.gameStateController.currentState.StartGame();
        }
        else
        {
            Game.Instance.uiGame.bubbleBox.StartCountDown();
        }
    }

}
