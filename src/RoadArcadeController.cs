using UnityEngine;

/// <summary>
/// Road of level nodes across one world piece of the arcade map, along which the player marker
/// moves.
/// </summary>
public class RoadArcadeController : MonoBehaviour
{
	[HideInInspector]
	public PlayerArcadeMenuController player;
	[HideInInspector]
	public int campaignNumber;

	public void Initialize(Match[] matches)
	{
		throw new System.NotImplementedException();
	}

	public void SetPlayerAtMission(int n)
	{
		throw new System.NotImplementedException();
	}

	public void AdvanceMission(bool start)
	{
		throw new System.NotImplementedException();
	}
}
