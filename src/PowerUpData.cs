using UnityEngine;

/// <summary>
/// Default power-up table, indexed by ePowerUp, whose values are those of the EPowerType each
/// stands for, so powerUps[(int)ePowerUp.X] and powerUps[(int)EPowerType.Y] name the same power.
/// Durations are in seconds; levelPowers is the score multiplier of the bonus and the precision
/// factor of precision (1 for the others). Six entries per table: a player's power reads index
/// level-1, the fallback in BasePowerState reads the user's level (1..5) itself.
/// </summary>
public static class PowerUpData
{
	public enum ePowerUp
	{
		NITRO = (int)EPowerType.P_BONUS_SCORE,
		ECO = (int)EPowerType.P_BULLETTIME,
		FREE_THROW = (int)EPowerType.P_FREE_THROW,
		PRECISION = (int)EPowerType.P_PRECISION,
		RAMPAGE = (int)EPowerType.P_RAMPAGE,
		TELETRANSPORT = (int)EPowerType.P_TELETRANSPORT
	}

	public static PowerUp[] powerUps = {
		new PowerUp { powerType = EPowerType.P_RAMPAGE, level = 1,
			levelDurations = new float[] { 5f, 6f, 7f, 8f, 10f, 10f },
			levelPowers = new float[] { 1f, 1f, 1f, 1f, 1f, 1f } },
		new PowerUp { powerType = EPowerType.P_BULLETTIME, level = 1,
			levelDurations = new float[] { 3f, 3.5f, 4f, 4.5f, 5f, 5f },
			levelPowers = new float[] { 1f, 1f, 1f, 1f, 1f, 1f } },
		new PowerUp { powerType = EPowerType.P_FREE_THROW, level = 1,
			levelDurations = new float[] { 6f, 7f, 8f, 9f, 10f, 10f },
			levelPowers = new float[] { 1f, 1f, 1f, 1f, 1f, 1f } },
		new PowerUp { powerType = EPowerType.P_PRECISION, level = 1,
			levelDurations = new float[] { 6f, 7f, 8f, 9f, 10f, 10f },
			levelPowers = new float[] { 1.5f, 1.75f, 2f, 2.25f, 2.5f, 2.5f } },
		new PowerUp { powerType = EPowerType.P_BONUS_SCORE, level = 1,
			levelDurations = new float[] { 8f, 9f, 10f, 11f, 12f, 12f },
			levelPowers = new float[] { 2f, 2f, 3f, 3f, 4f, 4f } },
		new PowerUp { powerType = EPowerType.P_TELETRANSPORT, level = 1,
			levelDurations = new float[] { 5f, 6f, 7f, 8f, 10f, 10f },
			levelPowers = new float[] { 1f, 1f, 1f, 1f, 1f, 1f } }
	};
}
