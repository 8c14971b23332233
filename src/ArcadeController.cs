/*
 * Picks one road per campaign and forwards mission calls to it. The player must be assigned before
 * Initialize, which copies it to every road. Until Initialize sets currentRoad, SetRoad,
 * SetPlayerAtMisison and AdvanceMisison return without acting.
 */
using UnityEngine;


public class ArcadeController : MonoBehaviour {

	public RoadArcadeController[] roads;

	[HideInInspector]
	public Vector3 initialPos;
	[HideInInspector]
	public float accum;
	[HideInInspector]
	public RoadArcadeController currentRoad;

	private int campaignNumber;
	[HideInInspector]
	public PlayerArcadeMenuController player;

	public void Initialize(Campaign campaign){
		campaignNumber = campaign.CampaignNumber;
		foreach(RoadArcadeController road in roads){
			road.player = player;
			road.campaignNumber = campaignNumber;
			road.gameObject.SetActive(false);
		}
		// GuiType is used directly as an index into roads, so it must lie in 0..roads.Length-1;
		// all other roads stay inactive from the loop above.
		roads[campaign.GuiType].gameObject.SetActive(true);
		currentRoad = roads[campaign.GuiType];
		currentRoad.Initialize(campaign.Matches.ToArray());
	}

	public void SetRoad(bool enable){
		if(currentRoad == null) return;
		currentRoad.gameObject.SetActive(enable);
	}

	public void SetPlayerVisible(bool visible){
	}

	public void SetPlayerAtMisison(int n){
		if(currentRoad == null) return;
		currentRoad.SetPlayerAtMission(n);
	}

	public void AdvanceMisison(bool start){
		if(currentRoad == null) return;
		currentRoad.AdvanceMission(start);
	}
}
