using UnityEngine;

/// <summary>
/// Tutorial hooks of the match HUD.
/// </summary>
public class TutorialGame : MonoBehaviour
{
	public void OnScoredFire()
	{
		throw new System.NotImplementedException();
	}
}
