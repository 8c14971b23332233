using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The server's list of multiplayer challenges.
/// </summary>
public class MultiplayerVO
{
	public List<MultiplayerEntry> lista;

	public MultiplayerVO()
	{
	}
}
