using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the career campaigns the first time the game runs (God.campaignCreator).
/// </summary>
public class CampaignCreator : MonoBehaviour
{
	public List<Campaign> parseCampaigns()
	{
		throw new System.NotImplementedException();
	}
}
