using UnityEngine;

/// <summary>
/// Base of the cloud score component (CloudScoreSwipe): the platform's cloud slots, of which the
/// game only names slot 0 (the score). No cloud-save service here, so Start has nothing to set up.
/// </summary>
public class CloudScore : MonoBehaviour
{
	public virtual void Start()
	{
	}
}
