/// <summary>
/// Base of the match states run by GameStateController. start is set once the countdown has
/// ended; bEnd once the match is over.
/// </summary>
public class BaseGameState
{
	public GameStateController stateManager;

	public bool start;

	public bool bEnd;

	public BaseGameState(GameStateController sm)
	{
		stateManager = sm;
	}

	/// <summary>
	/// A playing state waits for the countdown of the bubble box; its animation ends in
	/// UIGameBubbleBox.EventStartGame, which calls StartGame.
	/// </summary>
	public virtual void OnEnterState()
	{
		start = false;
		Game.Instance.uiGame.bubbleBox.StartCountDown();
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnExitState()
	{
	}

	public virtual void OnGUIButtonPressed(string buttonNamePressed)
	{
	}

	/// <summary>
	/// Starts play, or resumes it after the countdown that follows a pause.
	/// </summary>
	public void StartGame()
	{
		start = true;

		if (Game.Instance.isPaused)
		{
			Game.Instance.isPaused = false;
			for (int i = 0; i < Game.Instance.pausableObjects.Count; i++)
			{
				Game.Instance.pausableObjects[i].OnResum();
			}
		}
	}
}
