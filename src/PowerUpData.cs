using UnityEngine;

/// <summary>
/// Default power-up table, indexed by ePowerUp.
/// </summary>
public static class PowerUpData
{
	public enum ePowerUp
	{
		NITRO,
		ECO,
		A,
		B,
		D,
		TELETRANSPORT
	}

	public static PowerUp[] powerUps;
}
