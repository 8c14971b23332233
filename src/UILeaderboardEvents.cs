using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboard screen of the current event.
/// </summary>
public class UILeaderboardEvents : BaseUI
{
	public Text textTitle;
	// The user's best score in the event, and its score and place in the server's ranking.
	public Text textMyScore;
	public Text textScore;
	public Text textPosition;

	public override void UpdateData()
	{
		MatchEvent data = God.eventsData;
		textTitle.text = LocaleManager.getLiteral(data.EventName);
		textMyScore.text = LocaleManager.formatNumber((int)data.individualScore);

		ServerData.getRanking(data.getRealId(), UILeaderboard.ShowRanking(textScore, textPosition));
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_LEADERBOARD_EVENTS;
	}

	public override void Start()
	{
	}
}
