using UnityEngine;

/// <summary>
/// The prize-wheel shot (GS_RULETA_GAME): Ruleta asks for a new ball or cancels the one prepared.
/// </summary>
public class RuletaGameState : BaseGameState
{
	public RuletaGameState(GameStateController sm) : base(sm) { }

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

	public void NewBall()
	{
		throw new System.NotImplementedException();
	}

	public void CancelBall()
	{
		throw new System.NotImplementedException();
	}
}
