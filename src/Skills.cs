using UnityEngine;

/// <summary>
/// A player's match skills: velocity and defense run from 0 to 100; factor scales precision.
/// </summary>
[System.Serializable]
public class Skills
{
	public int velocity;
	public int defense;
	public float factor;
}
