using UnityEngine;

/// <summary>
/// One event of a ghost recording, stamped with the match time it happened at.
/// </summary>
[System.Serializable]
public class GhostEventData
{
	public enum EGhostEventType
	{
		E_MOVE,
		E_POWERUP,
		E_SHOOT,
		E_SHOT_RESULT
	}

	public EGhostEventType eType;
	public float fTimeEvent;
	public float fDestinyX;
	public float fDestinyY;
	public float fDestinyZ;
	public int iPoints;
	public EPowerType ePowerType;
	public int shotID;

	public GhostEventData(EGhostEventType type, float time, Vector3 destiny, int points, EPowerType power, int shotId)
	{
		eType = type;
		fTimeEvent = time;
		fDestinyX = destiny.x;
		fDestinyY = destiny.y;
		fDestinyZ = destiny.z;
		iPoints = points;
		ePowerType = power;
		shotID = shotId;
	}
}
