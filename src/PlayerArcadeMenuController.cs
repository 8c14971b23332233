using UnityEngine;

/// <summary>
/// Marker of the current player on the arcade map, dressed as that player.
/// </summary>
public class PlayerArcadeMenuController : MonoBehaviour
{
	public CustomizePlayer customizer;

	public void Initialize()
	{
		throw new System.NotImplementedException();
	}
}
