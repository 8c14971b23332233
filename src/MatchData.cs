using UnityEngine;

/// <summary>
/// What a match is played as: game and match type, court, objectives, the two players, the
/// consumables used, the ghost recording and the result. Saved and sent as JSON.
/// </summary>
[System.Serializable]
public class MatchData
{
	public enum EGameType
	{
		Regular,
		Arcade,
		Events,
		Multiplayer,
		Tutorial
	}

	public enum MatchType
	{
		OneonOne,
		ThreePoints,
		ShootContest,
		ShootContestVS
	}

	public int MatchID;
	public EGameType GameType;
	public MatchType matchType;
	public int Playground;
	public GameObjective Objectiu;
	public Player ControllerPlayer;
	public Player EnemyPlayer;
	public ItemConsumable.EItemConsumable[] Items;
	public GhostData Ghost;
	public MatchResult Result;

	public MatchData()
	{
	}

	/// <summary>
	/// Keeps a career result that beats the one held (none counts as lower), on the match and in
	/// the user's CampaignResults under MatchID, the match's NumeroMissio. False when it is not
	/// better.
	/// </summary>
	public bool UpdateArcadeResult(MatchResult result)
	{
		if (Result != null && Result.result >= result.result)
			return false;

		Result = result;
		God.usuari.CampaignResults[MatchID] = result;
		return true;
	}
}
