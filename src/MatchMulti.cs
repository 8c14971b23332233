using UnityEngine;

/// <summary>
/// A multiplayer match, tied to the multiplayer entry it answers.
/// </summary>
[System.Serializable]
public class MatchMulti : Match
{
	public MultiplayerEntry Entry;
}
