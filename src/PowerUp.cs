using UnityEngine;

/// <summary>
/// A power-up carried by a player: its type, its level, and per-level durations and strengths.
/// </summary>
[System.Serializable]
public class PowerUp
{
	public EPowerType powerType;
	public int level;
	public float[] levelDurations;
	public float[] levelPowers;
}
