using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// State machine of the match: holds the current game state and switches between them. Each state
/// is created once, on its first use, and kept for later entries.
/// </summary>
public class GameStateController : MonoBehaviour
{
	[HideInInspector]
	public BaseGameState currentState;

	public EGameState currentStateEnum;

	Dictionary<EGameState, BaseGameState> stateList = new Dictionary<EGameState, BaseGameState>();

	/// <summary>
	/// The new state is current before its OnEnterState runs, so a state that changes state again
	/// on entry (the team intro does) leaves the last one current.
	/// </summary>
	public void ChangeState(EGameState newState)
	{
		if (currentState != null)
		{
			currentState.OnExitState();
		}

		BaseGameState state;
		if (!stateList.TryGetValue(newState, out state))
		{
			state = CreateState(newState);
			stateList.Add(newState, state);
		}

		currentStateEnum = newState;
		currentState = state;
		currentState.OnEnterState();
	}

	BaseGameState CreateState(EGameState s)
	{
		switch (s)
		{
			case EGameState.GS_SINGLEPLAYER_INTRO: return new SinglePlayerIntroState(this);
			case EGameState.GS_SINGLEPLAYER_INGAME: return new SinglePlayerGameState(this);
			case EGameState.GS_SINGLEPLAYER_END: return new SinglePlayerEndState(this);
			case EGameState.GS_TEAM_INTRO: return new TeamIntroState(this);
			case EGameState.GS_TEAM_GAME: return new TeamGameState(this);
			case EGameState.GS_TEAM_END: return new TeamEndState(this);
			case EGameState.GS_3P_INTRO: return new ThreePointIntro(this);
			case EGameState.GS_3P_INGAME: return new ThreePointGameState(this);
			case EGameState.GS_3P_END: return new ThreePointEnd(this);
			default: return new RuletaGameState(this);
		}
	}

	void Update()
	{
		if (currentState != null)
		{
			currentState.OnUpdate();
		}
	}
}
