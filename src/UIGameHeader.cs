/*
 * Drives the in-game top bar from the Game singleton and its current objective. Each frame the
 * manager calls StepUpdate, which does nothing until an objective exists. It then refreshes the
 * middle box, which is either a one-versus-one score pair or a points box with a rank badge and
 * the next target. It also refreshes the left box, which shows time left, shots left or a minimum
 * score. Most visibility changes are guarded by activeSelf, so SetActive is only called when the
 * state actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameHeader : MonoBehaviour {

	public GameObject goBoxTime;
	public GameObject goBoxInfo;
	public GameObject goBoxInfo2;
	public Text textBoxTime;
	public Text textBoxInfo;
	public Text textBoxInfo2;

	public GameObject goBoxPoints;
	public GameObject goBox1v1_vs;

	[Header("Box points references")]
	public GameObject goBoxScore;
	public GameObject goBoxObjetivo;
	public Text textScore;
	public Image imgScore;
	public Text textPerformance;
	public Image imgPerformance;
	public Image imgPerformanceRank;
	public Text textObjetivo;
	public Image imgObjetivoRank;

	[Header("Box 1v1_vs references")]
	public Text textPlayer1;
	public Image imgPlayer1;
	public Image imgPlayer1Rank;
	public Text textPlayer2;
	public Image imgPlayer2;
	
	[Header("Sprite references")]
	public Sprite spriteIntents;
	public Sprite spriteScore;
	public Sprite spriteShots;
	public Sprite spriteRankGold;
	public Sprite spriteRankSilver;
	public Sprite spriteRankBronze;

	[Header("Timer Animator")]
	public Animator animTimer;

	/// <summary>
	/// Called at start and again on every resume from pause; it puts the timer animator back into
	/// its non-alert state.
	/// </summary>
	public void Init() {
		animTimer.Play("AlertTimeDisabled");
	}

	public void StepUpdate() {
		// Without an objective neither box is touched, so both keep whatever they last showed.
		if (Game.Instance.gameObjectives == null || Game.Instance.gameObjectives.objective == null) { return; }
		UpdateBoxMiddle(Game.Instance.gameType, Game.Instance.gameObjectives.objective);
		UpdateBoxLeft();
	}

	private void UpdateBoxMiddle(Game.GAME_TYPE gtype, GameObjective.Objective objective) {
		// Multiplayer and event matches hide the objective box on every step, and nothing in this
		// method turns it back on.
		if (Game.Instance.match.MatchData.GameType == MatchData.EGameType.Multiplayer ||
			Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
			goBoxObjetivo.SetActive(false);
		}

		switch (gtype) {
		case Game.GAME_TYPE.VS_COMPUTER_THROW:
		case Game.GAME_TYPE.TEAM_ONE_VS_ONE:
			if (!goBox1v1_vs.activeSelf) { goBox1v1_vs.SetActive(true); }
			if (goBoxPoints.activeSelf) { goBoxPoints.SetActive(false); }
			textPlayer1.text = LocaleManager.formatNumber(Game.Instance.Team1[0].score);
			textPlayer2.text = LocaleManager.formatNumber(Game.Instance.Team2[0].score);
			// Going by the sprites picked below, CheckObjective gives the rank reached: 0 none, 1
			// bronze, 2 silver, 3 gold. Any other value leaves the badge as it was.
			int rank1 = Game.Instance.gameObjectives.CheckObjective();
			if (rank1 == 0 ||
				Game.Instance.match.MatchData.GameType == MatchData.EGameType.Multiplayer ||
				Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
				imgPlayer1Rank.enabled = false;
			} else if (rank1 == 1) {
				imgPlayer1Rank.enabled = true;
				imgPlayer1Rank.sprite = spriteRankBronze;
			} else if (rank1 == 2) {
				imgPlayer1Rank.enabled = true;
				imgPlayer1Rank.sprite = spriteRankSilver;
			} else if (rank1 == 3) {
				imgPlayer1Rank.enabled = true;
				imgPlayer1Rank.sprite = spriteRankGold;
			}
			break;
		default:
			if (goBox1v1_vs.activeSelf) { goBox1v1_vs.SetActive(false); }
			if (!goBoxPoints.activeSelf) { goBoxPoints.SetActive(true); }
			int rank2 = Game.Instance.gameObjectives.CheckObjective();
			if (rank2 == 0 ||
				Game.Instance.match.MatchData.GameType == MatchData.EGameType.Multiplayer ||
				Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
				imgPerformanceRank.enabled = false;
			} else if (rank2 == 1) {
				imgPerformanceRank.enabled = true;
				imgPerformanceRank.sprite = spriteRankBronze;
			} else if (rank2 == 2) {
				imgPerformanceRank.enabled = true;
				imgPerformanceRank.sprite = spriteRankSilver;
			} else if (rank2 == 3) {
				imgPerformanceRank.enabled = true;
				imgPerformanceRank.sprite = spriteRankGold;
			}
			// Score objectives show the score in the performance slot and hide the separate score
			// box; shot objectives further down show both.
			if (objective.score.type == GameObjective.ScoreObjective.EScoreObjective.MINIMUM) {
				if (goBoxScore.activeSelf) { goBoxScore.SetActive(false); }
				textPerformance.text = LocaleManager.formatNumber(Game.Instance.Team1[0].score);
				imgPerformance.sprite = spriteScore;
				// In event matches the target text and badge are hidden, but the target value
				// below is still written.
				if (Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
					textObjetivo.enabled = false;
				}
				if (Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
					imgObjetivoRank.enabled = false;
				}
				// The target shown is the next tier: rank 0 shows the bronze target, 1 the silver
				// one, and 2 or higher the gold one. So a player on silver (2) with a gold target
				// of 900 sees 900.
				if (rank2 == 0) {
					textObjetivo.text = LocaleManager.formatNumber(objective.score.bronzeScore);
					imgObjetivoRank.sprite = spriteRankBronze;
				} else if (rank2 == 1) {
					textObjetivo.text = LocaleManager.formatNumber(objective.score.silverScore);
					imgObjetivoRank.sprite = spriteRankSilver;
				} else {
					textObjetivo.text = LocaleManager.formatNumber(objective.score.goldScore);
					imgObjetivoRank.sprite = spriteRankGold;
				}
			} else if (
				objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.MINIMUM ||
				objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS
				) {
				if (!goBoxScore.activeSelf) { goBoxScore.SetActive(true); }
				textScore.text = LocaleManager.formatNumber(Game.Instance.Team1[0].score);
				// Consecutive-shot objectives show the current streak, and minimum-shot objectives
				// show total baskets made.
				if (objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.CONSECUTIVE_SHOTS) {
					textPerformance.text = LocaleManager.formatNumber(Game.Instance.Team1[0].numberConsecutiveShots);
				} else {
					textPerformance.text = LocaleManager.formatNumber(Game.Instance.Team1[0].shotsIn);
				}
				if (objective.shots.type == GameObjective.ShotsObjective.EShotsObjective.MINIMUM) {
					imgPerformance.sprite = spriteShots;
				} else {
					imgPerformance.sprite = spriteIntents;
				}
				if (Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events) {
					imgObjetivoRank.enabled = false;
				}
				// Same next-tier rule as for score targets, using basket counts instead.
				if (rank2 == 0) {
					textObjetivo.text = LocaleManager.formatNumber(objective.shots.bronzeBaskets);
					imgObjetivoRank.sprite = spriteRankBronze;
				} else if (rank2 == 1) {
					textObjetivo.text = LocaleManager.formatNumber(objective.shots.silverBaskets);
					imgObjetivoRank.sprite = spriteRankSilver;
				} else {
					textObjetivo.text = LocaleManager.formatNumber(objective.shots.goldBaskets);
					imgObjetivoRank.sprite = spriteRankGold;
				}
			}
			break;
		}
	}

	private void UpdateBoxLeft() {
		GameObjective.Objective objective = Game.Instance.gameObjectives.objective;
		// A time restriction takes priority over an intents restriction; when neither applies, the
		// box shows the minimum score.
		if (objective.time.type == GameObjective.TimeRestriction.ETimeRestriction.TIME) {
			if (!goBoxTime.activeSelf) { goBoxTime.SetActive(true); }
			if (goBoxInfo.activeSelf) { goBoxInfo.SetActive(false); }
			if (goBoxInfo2.activeSelf) { goBoxInfo2.SetActive(false); }

			if (Game.Instance.timeLeft <= 5.0f) {
				// The alert is started from its first frame only when it is not already playing;
				// without this check it would restart every frame.
				if (!animTimer.GetCurrentAnimatorStateInfo(0).IsName("AlertTime")) {
					animTimer.Play("AlertTime", 0, 0.0f);
				}
			}

			// Under five seconds the time shows one decimal, so 4.37 becomes "4.4". Otherwise it
			// is floored: 12.9 shows "12", and exactly 5.0 shows "5" while the alert already
			// plays.
			textBoxTime.text = (Game.Instance.timeLeft < 5.0f) ? Game.Instance.timeLeft.ToString("0.0") : Mathf.FloorToInt(Game.Instance.timeLeft).ToString();
		} else if (objective.intents.type == GameObjective.IntentsRestriction.EIntentsRestriction.INTENTS) {
			// Remaining shots are clamped at zero, so 10 available and 12 fired shows 0 rather
			// than -2.
			int restoShots = Game.Instance.Team1[0].availableShots - Game.Instance.Team1[0].shotsFired;
			restoShots = Mathf.Clamp(restoShots,0,int.MaxValue);
			if (goBoxTime.activeSelf) { goBoxTime.SetActive(false); }
			if (!goBoxInfo.activeSelf) { goBoxInfo.SetActive(true); }
			if (goBoxInfo2.activeSelf) { goBoxInfo2.SetActive(false); }
			textBoxInfo.text = LocaleManager.formatNumber(restoShots);

		} else {
			if (goBoxTime.activeSelf) { goBoxTime.SetActive(false); }
			if (goBoxInfo.activeSelf) { goBoxInfo.SetActive(false); }
			if (!goBoxInfo2.activeSelf) { goBoxInfo2.SetActive(true); }
			textBoxInfo2.text = LocaleManager.formatNumber(objective.score.minimumScore);
		}
	}

	public void OnButtonPause() {
		Game.Instance.Pause();
	}

	//called when the application goes in/out of background
	void OnApplicationPause(bool pauseStatus) {
		// Pause is requested both when going into and when coming back from background, since
		// pauseStatus is not checked.
		OnButtonPause();
	}
}
