using UnityEngine;

/// <summary>
/// Base of the cloud score component (CloudScoreSwipe).
/// </summary>
public class CloudScore : MonoBehaviour
{
	public virtual void Start()
	{
		throw new System.NotImplementedException();
	}
}
