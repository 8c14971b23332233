/*
 * Plays the assigned clip at the ball's position whenever it enters any trigger, if a clip is set.
 */
using UnityEngine;

public class BallMenu : MonoBehaviour
{
	public AudioClip audio_canasta_bounce;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (audio_canasta_bounce != null)
		{
			AudioSource.PlayClipAtPoint(audio_canasta_bounce, transform.position);
		}
	}

	private void OnCollisionEnter(Collision other)
	{
	}
}
