using UnityEngine;

/// <summary>
/// One multiplayer challenge as the server lists it: the two players, their scores, its kind and
/// state, and the match data to play.
/// </summary>
[System.Serializable]
public class MultiplayerEntry
{
	public enum EMultiState
	{
		pending,
		played,
		paid
	}

	public const string friendly_new = "friendly_new";
	public const string friendly_pending = "friendly_pending";
	public const string rand_new = "rand_new";
	public const string rand_result = "rand_result";

	public string idMultiplayer;
	public string partidoId;
	public string tipo;
	public EMultiState state;
	public string idPlayer1;
	public string idPlayer2;
	public ProfileData rival;
	public string patidoNivel;
	public int res1;
	public int res2;
	public int reward;
	public MatchData partidoDatos;

	public MultiplayerEntry()
	{
	}
}
