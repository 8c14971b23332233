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

	/// <summary>
	/// The level nodes along the road, mission 1 first.
	/// </summary>
	public LevelArcadeController[] levels;

	// The mission (counted from 1) the marker stands at.
	int playerMission = 1;

	/// <summary>
	/// Each node gets the match of its mission and shows whether it is open, locked or won.
	/// </summary>
	public void Initialize(Match[] matches)
	{
		int currentWorld = 0;
		int currentMission = 1;
		God.instance.GetPlayerCurrentWorldAndMission(ref currentWorld, ref currentMission);

		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].Initialize(matches[i], campaignNumber, i + 1, currentWorld, currentMission);
		}
	}

	/// <summary>
	/// Puts the marker on the node of mission n (counted from 1).
	/// </summary>
	public void SetPlayerAtMission(int n)
	{
		playerMission = n;
		player.transform.position = levels[n - 1].transform.position;
	}

	/// <summary>
	/// Walks the marker to the next node after a won mission; with start, the won mission closed the
	/// previous world and the marker goes to this road's first node.
	/// </summary>
	public void AdvanceMission(bool start)
	{
		if (start)
			playerMission = 1;
		else
			playerMission = Mathf.Clamp(playerMission + 1, 1, levels.Length);

		iTween.MoveTo(player.gameObject, iTween.Hash("position", levels[playerMission - 1].transform.position, "time", 1f));
	}
}
