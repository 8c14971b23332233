/*
 * Every waitTime seconds of real time, unaffected by timeScale, jumps the object to a random local
 * position within plus or minus each amplitude of where it started.
 */
using UnityEngine;

public class MainMenuBallGhost : MonoBehaviour 
{
	private Vector3 startPos;
	public float waitTime = 1.0f;
	private float lastMove;
	public float XAmplitude = 1.0f;
	public float YAmplitude = 1.0f;
	public float ZAmplitude = 1.0f;

	void Awake() 
	{
		startPos = transform.localPosition;
		// Makes the first Update move it at once.
		lastMove = -1000;
	}

	void Update () 
	{
		if (Time.realtimeSinceStartup - lastMove >= waitTime)
		{
			lastMove = Time.realtimeSinceStartup;
			transform.localPosition = GetRandomPos();
		}
	}

	Vector3 GetRandomPos()
	{
		return new Vector3 (startPos.x + Random.Range(-XAmplitude, XAmplitude), startPos.y + Random.Range(-YAmplitude, YAmplitude), startPos.z + Random.Range(-ZAmplitude, ZAmplitude));
	}
}
