using UnityEngine;

/// <summary>
/// The court spots of the team mode and where the attacker enters for a possession intro.
/// </summary>
public class PositionsData : MonoBehaviour
{
	public PositionData[] positions;
	public Transform introAttack;
}
