using UnityEngine;

/// <summary>
/// Leaderboard screen of the current event.
/// </summary>
public class UILeaderboardEvents : BaseUI
{
	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_LEADERBOARD_EVENTS;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
