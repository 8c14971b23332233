using UnityEngine;

/// <summary>
/// Leaderboard screen.
/// </summary>
public class UILeaderboard : BaseUI
{
	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_LEADERBOARD;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
