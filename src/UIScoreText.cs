using UnityEngine;

/// <summary>
/// HUD text that shows the points of each basket.
/// </summary>
public class UIScoreText : MonoBehaviour
{
	public void Init()
	{
		throw new System.NotImplementedException();
	}
}
