using UnityEngine;

/// <summary>
/// Picks the attacking action of a computer player for each court situation, by difficulty.
/// difficultyIA is the percent chance (0 to 100) of taking the right action for the situation;
/// otherwise the player takes the weaker one.
/// </summary>
public static class ActionGiver
{
	static bool Smart(int difficultyIA)
	{
		return Random.Range(0, 100) < difficultyIA;
	}

	/// <summary>
	/// The clock is running out: shoot now.
	/// </summary>
	public static BaseIaValues.ActionTypes EndTime(int difficultyIA)
	{
		return BaseIaValues.ActionTypes.Shoot;
	}

	/// <summary>
	/// Under the basket with nobody in front: dunk, or a plain shot.
	/// </summary>
	public static BaseIaValues.ActionTypes UndernetUndefended(int difficultyIA)
	{
		return Smart(difficultyIA) ? BaseIaValues.ActionTypes.Dunk : BaseIaValues.ActionTypes.Shoot;
	}

	/// <summary>
	/// The defender is on the floor: drive in, or shoot from where it stands.
	/// </summary>
	public static BaseIaValues.ActionTypes AloneDefendDown(int difficultyIA)
	{
		return Smart(difficultyIA) ? BaseIaValues.ActionTypes.GoIn : BaseIaValues.ActionTypes.Shoot;
	}

	/// <summary>
	/// Nobody in front: shoot the open shot, or keep driving.
	/// </summary>
	public static BaseIaValues.ActionTypes Alone(int difficultyIA)
	{
		return Smart(difficultyIA) ? BaseIaValues.ActionTypes.Shoot : BaseIaValues.ActionTypes.GoIn;
	}

	/// <summary>
	/// The defender holds its position in front: go around it, or shoot into it.
	/// </summary>
	public static BaseIaValues.ActionTypes DefendHold(int difficultyIA)
	{
		return Smart(difficultyIA) ? BaseIaValues.ActionTypes.Avoid : BaseIaValues.ActionTypes.Shoot;
	}

	/// <summary>
	/// The defender jumps to block: fake the shot, or shoot into the block.
	/// </summary>
	public static BaseIaValues.ActionTypes DefendJump(int difficultyIA)
	{
		return Smart(difficultyIA) ? BaseIaValues.ActionTypes.Feint : BaseIaValues.ActionTypes.Shoot;
	}

	/// <summary>
	/// The defender stands in front: fake or go around it, or shoot over it.
	/// </summary>
	public static BaseIaValues.ActionTypes NormalState(int difficultyIA)
	{
		if (!Smart(difficultyIA))
			return BaseIaValues.ActionTypes.Shoot;
		return Random.Range(0, 2) == 0 ? BaseIaValues.ActionTypes.Feint : BaseIaValues.ActionTypes.Avoid;
	}
}
