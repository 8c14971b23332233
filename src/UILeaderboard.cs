using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboard screen.
/// </summary>
public class UILeaderboard : BaseUI
{
	// The medals the user has won in the career.
	public Text textGold;
	public Text textSilver;
	public Text textBronze;
	// The user's score and place in the server's career ranking.
	public Text textScore;
	public Text textPosition;

	public override void UpdateData()
	{
		int gold = 0;
		int silver = 0;
		int bronze = 0;
		foreach (MatchResult result in God.usuari.CampaignResults.Values)
		{
			if (result == null)
				continue;
			if (result.result == MatchResult.TypeResult.Gold)
				gold++;
			else if (result.result == MatchResult.TypeResult.Silver)
				silver++;
			else if (result.result == MatchResult.TypeResult.Bronze)
				bronze++;
		}
		textGold.text = LocaleManager.formatNumber(gold);
		textSilver.text = LocaleManager.formatNumber(silver);
		textBronze.text = LocaleManager.formatNumber(bronze);

		ServerData.getFullRanking("arcade", ShowRanking(textScore, textPosition));
	}

	/// <summary>
	/// The server's answer to a ranking call, shown in the two texts. The reply comes later; a
	/// missing or unreadable one leaves the old text.
	/// </summary>
	public static Connection.GeneralCallback ShowRanking(Text textScore, Text textPosition)
	{
		return delegate(string rankingJson, bool success)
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
		};
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_LEADERBOARD;
	}

	public override void Start()
	{
	}
}
