/// <summary>
/// The six powers; the value indexes PowerStateController.Powers and UserData.powerupLevels.
/// </summary>
public enum EPowerType
{
	P_RAMPAGE,
	P_BULLETTIME,
	P_FREE_THROW,
	P_PRECISION,
	P_BONUS_SCORE,
	P_TELETRANSPORT
}
