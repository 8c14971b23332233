using UnityEngine;

/// <summary>
/// State machine of the match: holds the current game state and switches between them.
/// </summary>
public class GameStateController : MonoBehaviour
{
	[HideInInspector]
	public BaseGameState currentState;

	public EGameState currentStateEnum;

	public void ChangeState(EGameState newState)
	{
		throw new System.NotImplementedException();
	}
}
