using UnityEngine;

/// <summary>
/// Picks the attacking action of a computer player for each court situation, by difficulty.
/// </summary>
public static class ActionGiver
{
	public static BaseIaValues.ActionTypes EndTime(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes UndernetUndefended(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes AloneDefendDown(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes Alone(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes DefendHold(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes DefendJump(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}

	public static BaseIaValues.ActionTypes NormalState(int difficultyIA)
	{
		throw new System.NotImplementedException();
	}
}
