using UnityEngine;

/// <summary>
/// Values for the computer-controlled players (God.iaValues) and the actions they can take.
/// </summary>
public class BaseIaValues : MonoBehaviour
{
	public enum ActionTypes
	{
		Shoot,
		Avoid,
		Dunk,
		Feint,
		GoIn
	}
}
