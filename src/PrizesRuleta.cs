using UnityEngine;

/// <summary>
/// The prize tables of the wheel, for the gold and the silver ball.
/// </summary>
public static class PrizesRuleta
{
	/// <summary>
	/// The prize for a roll from 0 to 100.
	/// </summary>
	public static PrizeRuleta giveMePrize(float percent, bool isGoldBall)
	{
		throw new System.NotImplementedException();
	}
}
