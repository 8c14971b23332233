/*
 * Pre-match bubble box. Init resets it and swaps a placeholder label, StartCountDown plays the
 * intro and fills the objective text for the match type, SetCountInt shows the countdown number,
 * and EventStartGame hides the box and starts the current game state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGameBubbleBox : MonoBehaviour {
	public Animator animator;
	
	public Text textCount;
	public Text textInfo;

	public void Init()
	{
		animator.Play("BBDisabled");
		textInfo.text=string.Empty;

		// Includes inactive children, and replaces any label reading exactly "Swipe" with a fixed
		// string.
		Text[] objs = this.gameObject.GetComponentsInChildren<Text>(true);
		for (int i=0; i<objs.Length; i++) {
			Debug.Log (" UIGameBubbleBox text -------------" + objs[i].text);
			if( objs[i].text == "Swipe")
				objs[i].text = "开始";
		}
	}

	public void StartCountDown()
	{
		animator.Play("BBIntroGo");
		if(Game.instance.matchData.GameType==MatchData.EGameType.Arcade)
        {
			// Placeholders n, t, c and b get the minimum score, time limit, minimum shots and
			// attempt limit of the match objective.
			Dictionary<string, string> values = new Dictionary<string, string>();
			values.Add("n", string.Empty+Game.Instance.matchData.Objectiu.objective.score.minimumScore);
			values.Add("t", string.Empty+Game.Instance.matchData.Objectiu.objective.time.timeRestriction);
			values.Add("c", string.Empty+Game.Instance.matchData.Objectiu.objective.shots.minimumShots);
			values.Add("b", string.Empty+Game.Instance.matchData.Objectiu.objective.intents.intentsRestriction);
			// Arcade matches take their text from the match description; Events use the event
			// description.
			textInfo.text=LocaleManager.getLiteral(Game.Instance.match.Description, values);
		}
		else if(Game.instance.matchData.GameType==MatchData.EGameType.Events)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			values.Add("n", string.Empty+Game.Instance.matchData.Objectiu.objective.score.minimumScore);
			values.Add("t", string.Empty+Game.Instance.matchData.Objectiu.objective.time.timeRestriction);
			values.Add("c", string.Empty+Game.Instance.matchData.Objectiu.objective.shots.minimumShots);
			values.Add("b", string.Empty+Game.Instance.matchData.Objectiu.objective.intents.intentsRestriction);
			textInfo.text=LocaleManager.getLiteral(God.eventsData.EventDescription, values);
		}
		else if(Game.instance.matchData.GameType==MatchData.EGameType.Multiplayer)
		{
			// Multiplayer shows no objective text; any other type keeps the text left by Init.
			textInfo.text=string.Empty;
		}
	}
	
	public void SetCountInt(int n)
	{
		textCount.text = n.ToString();
        GGManager.Log("this.textCount.text:" + textCount.text);
    }
	
	public void EventStartGame()
	{
		animator.Play("BBDisabled");
		textInfo.text=string.Empty;
		// Starting the game is handed to whatever state the game state controller holds at this
		// moment.
		Game.Instance.gameStateController.currentState.StartGame();
	}

	public void EventEndGame () {
	}
}
