using UnityEngine;

/// <summary>
/// A spot on the team-mode court, linked to its neighbours on the left and on the right.
/// </summary>
public class PositionData : MonoBehaviour
{
	public PositionData nextLeft;
	public PositionData nextRight;
	public int distanceToBasket;
	public bool initialAttacker;
}
