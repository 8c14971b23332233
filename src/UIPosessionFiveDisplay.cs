using UnityEngine;

/// <summary>
/// HUD display of the team-mode possession clocks (24 s and 5 s).
/// </summary>
public class UIPosessionFiveDisplay : MonoBehaviour
{
	public void Init()
	{
		throw new System.NotImplementedException();
	}

	public void StepUpdate()
	{
		throw new System.NotImplementedException();
	}
}
