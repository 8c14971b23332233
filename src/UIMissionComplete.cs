using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel shown at the end of a match, with its own header of currencies. On show it takes the medal
/// the objective gives, starts the rewards of a better result, saves the result and moves the
/// tutorial on; its buttons leave the match through SceneJumper.EndGame, continuing or retrying.
/// </summary>
public class UIMissionComplete : MonoBehaviour
{
	public UIHeader header;
	public UIMCReward reward;
	public Text textScore;
	/// <summary>
	/// Bronze, silver and gold: one shown per medal reached.
	/// </summary>
	public GameObject[] goStars;
	public GameObject buttonRetry;

	int stars;
	bool rewardsShown;

	void OnEnable()
	{
		stars = Game.Instance.gameObjectives.CheckObjective();

		textScore.text = LocaleManager.formatNumber(Game.Instance.Team1[0].score);
		for (int i = 0; i < goStars.Length; i++)
		{
			goStars[i].SetActive(i < stars);
		}

		// A multiplayer match is paid by its challenge, not by medals, and cannot be retried.
		bool multiplayer = Game.Instance.matchData.GameType == MatchData.EGameType.Multiplayer;
		buttonRetry.SetActive(!multiplayer);

		// The rewards compare with the result saved before this match, so they are worked out
		// before SaveMatchResult stores the new one.
		bool hasReward = !multiplayer && reward.Init(stars);

		SceneJumper.SaveMatchResult(Game.Instance.match, stars);
		AdvanceTutorial();

		if (hasReward)
			reward.Begin();
		rewardsShown = !hasReward;

		header.UpdateData();
	}

	void Update()
	{
		// The header catches up with the coins once every reward has arrived.
		if (!rewardsShown && reward.Ended())
		{
			rewardsShown = true;
			header.UpdateData();
		}
	}

	public void OnButtonContinue()
	{
		PayRewards();
		SceneJumper.EndGame(Game.Instance.match, stars);
	}

	public void OnButtonRetry()
	{
		PayRewards();
		SceneJumper.EndGame(Game.Instance.match, stars, true);
	}

	/// <summary>
	/// The tutorial stages that play a career mission, in mission order (missions 1 to 5), and the
	/// stage each one leads on to once its mission is won.
	/// </summary>
	static readonly Tutorial.ETutorialState[] missionStages = { Tutorial.ETutorialState.T_START_MENU, Tutorial.ETutorialState.T_FASE2_ARCADE, Tutorial.ETutorialState.T_FASE3, Tutorial.ETutorialState.T_FASE5, Tutorial.ETutorialState.T_FASE6_BOSS };
	static readonly Tutorial.ETutorialState[] nextStages = { Tutorial.ETutorialState.T_FASE2_ARCADE, Tutorial.ETutorialState.T_FASE3, Tutorial.ETutorialState.T_FASE4_ITEM, Tutorial.ETutorialState.T_FASE6_BOSS, Tutorial.ETutorialState.T_FASE7_NEW_MEMBER };

	/// <summary>
	/// A won career match of the tutorial stage's own mission moves the tutorial to the next stage;
	/// a lost one leaves it.
	/// </summary>
	void AdvanceTutorial()
	{
		Tutorial tutorial = God.instance.tutorial;
		int stage = System.Array.IndexOf(missionStages, tutorial.status);
		if (stars > 0 && stage >= 0 && Game.Instance.matchData.GameType == MatchData.EGameType.Arcade && Game.Instance.match.NumeroMissio == stage)
			tutorial.SetState(nextStages[stage]);
	}

	/// <summary>
	/// Leaving before the rewards have played pays what is left of them at once, and keeps it.
	/// </summary>
	void PayRewards()
	{
		for (int i = 0; i < reward.items.Length; i++)
		{
			if (reward.items[i].gameObject.activeSelf)
				reward.items[i].AwardInstant();
		}
		God.gameStates.saveUser();
	}
}
