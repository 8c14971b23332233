using UnityEngine;

/// <summary>
/// Turns the player's swipe into a shot: whether one was made, its power, its points and the
/// launch velocity of the ball. The shot bar of the HUD reads its values.
/// </summary>
public class InputDetection : MonoBehaviour
{
	public int Points;
	public float BarPercent;
	public float IndicatorHeight;
	public float DMult;

	public void Reset()
	{
		throw new System.NotImplementedException();
	}

	public bool DetectInput(PlayerStateController player)
	{
		throw new System.NotImplementedException();
	}

	public void calculateSpeed(PlayerStateController player)
	{
		throw new System.NotImplementedException();
	}

	public void CalculateVelocity(PlayerStateController player, ref Vector3 velocity)
	{
		throw new System.NotImplementedException();
	}
}
