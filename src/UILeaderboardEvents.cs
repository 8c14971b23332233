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

		// The reply comes later; a missing or unreadable one leaves the old text.
		ServerData.getRanking(data.getRealId(), delegate(string rankingJson, bool success)
		{
			if (success && rankingJson != null)
			{
				RankingData d = God.gameStates.LoadStateFromJson<RankingData>(rankingJson);
				if (d != null)
				{
					textScore.text = "" + d.score;
					// A position of 0 or less is shown as "-" (no rank).
					textPosition.text = (d.pos > 0) ? d.pos.ToString() : "-";
				}
			}
		});
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_LEADERBOARD_EVENTS;
	}

	public override void Start()
	{
	}
}
