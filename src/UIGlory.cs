using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Career ("road to glory") screen over the arcade map, showing the world in view.
/// </summary>
public class UIGlory : BaseUI
{
	public TutorialGloryBody tutorial;
	public Text textWorld;
	public Text textMedals;

	/// <summary>
	/// The world in view: its number (counted from 1) and the medals won of its matches, e.g.
	/// "3/5".
	/// </summary>
	public void UpdateDataWithCampaign(Campaign campaign, int worldIndex)
	{
		textWorld.text = "" + (worldIndex + 1);

		int medals = 0;
		foreach (Match m in campaign.Matches)
		{
			if (m.MatchData.Result != null && m.MatchData.Result.result != MatchResult.TypeResult.None)
				medals++;
		}
		textMedals.text = medals + "/" + campaign.Matches.Count;
	}

	public override void UpdateData()
	{
		tutorial.ThisScreenOpened();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_GLORY;
	}

	public override void Start()
	{
	}
}
