using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One world of the career: its matches, its background scene and the road layout shown on the
/// map.
/// </summary>
[System.Serializable]
public class Campaign
{
	public int CampaignNumber;
	public int Background;
	public int GuiType;
	public List<Match> Matches;

	public Campaign()
	{
	}
}
