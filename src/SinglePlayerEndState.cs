using UnityEngine;

/// <summary>
/// End of the solo or versus shooting round (GS_SINGLEPLAYER_END).
/// </summary>
public class SinglePlayerEndState : BaseGameState
{
	public SinglePlayerEndState(GameStateController sm) : base(sm) { }

	public override void OnEnterState()
	{
		throw new System.NotImplementedException();
	}

	public override void OnUpdate()
	{
		throw new System.NotImplementedException();
	}

	public override void OnExitState()
	{
		throw new System.NotImplementedException();
	}
}
