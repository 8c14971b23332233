using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD display of the team-mode possession clocks: the 24-second shot clock, and the 5-second hold
/// clock while it counts. Hidden in the other modes.
/// </summary>
public class UIPosessionFiveDisplay : MonoBehaviour
{
	public Text textPossession;
	public GameObject goFive;
	public Text textFive;

	public void Init()
	{
		if (Game.Instance.gameType != Game.GAME_TYPE.TEAM_ONE_VS_ONE)
		{
			gameObject.SetActive(false);
		}
		goFive.SetActive(false);
	}

	/// <summary>
	/// Whole seconds are shown rounded up, so the clock reads 24 for the whole first second.
	/// </summary>
	public void StepUpdate()
	{
		if (!gameObject.activeSelf)
			return;

		textPossession.text = ((int)Mathf.Ceil(Game.Instance.possessionTime)).ToString();

		if (goFive.activeSelf != Game.Instance.isCountingPenaltyFiveSecond)
			goFive.SetActive(Game.Instance.isCountingPenaltyFiveSecond);
		textFive.text = ((int)Mathf.Ceil(Game.Instance.penaltyFiveSecondsTime)).ToString();
	}
}
