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

	public virtual void OnEnterState()
	{
		throw new System.NotImplementedException();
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

	public void StartGame()
	{
		throw new System.NotImplementedException();
	}
}
