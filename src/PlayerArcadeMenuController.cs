using UnityEngine;

/// <summary>
/// Marker of the current player on the arcade map, dressed as that player.
/// </summary>
public class PlayerArcadeMenuController : MonoBehaviour
{
	public CustomizePlayer customizer;

	/// <summary>
	/// Dresses the marker as the player chosen on the map (MainArcadeController.iCurrentPlayer).
	/// </summary>
	public void Initialize()
	{
		customizer.Customize(God.usuari.userTeam.players[MainArcadeController.iCurrentPlayer]);
	}
}
