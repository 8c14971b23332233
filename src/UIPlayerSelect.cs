using UnityEngine;

/// <summary>
/// Screen before a match: the player, items and powers are chosen for the match set by the caller.
/// The statics say what kind of match is being prepared.
/// </summary>
public class UIPlayerSelect : BaseUI
{
	public static MatchData.EGameType gameType;
	/// <summary>
	/// Multiplayer only: true for a match with a friend, false for a match for glory.
	/// </summary>
	public static bool forFun;
	/// <summary>
	/// The friend challenge being answered, or null for a new match.
	/// </summary>
	public static MultiplayerEntry multiEntryFriend;
	/// <summary>
	/// The friend being challenged in a new match for fun.
	/// </summary>
	public static ProfileData multiplayerFunFriend;

	[HideInInspector]
	public Match match;

	public TutorialPlayerSelectBody tutorialPlayerSelect;

	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_SELECT;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
