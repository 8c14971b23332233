/*
 * Replay camera placed at a random spot near the basket: 2 m high, 5 m to either side in z, and
 * shifted 7 m in x half the time. It aims at a point 1 m from the ball toward the basket and zooms
 * according to distance. StopLookingAtBall starts a countdown after which turning fades out, and
 * LookAtBall restores tracking. The field of view is saved on entry and restored on exit.
 */
using UnityEngine;

public class CameraTeamReplayState : BaseCameraState
{
	float initial_lerp;
	Animator animator ;
	float fovOriginal	;

	float zOffset = 3.0f;
	float yOffset = 2.0f;
	float xOffset = 0.0f;
	public CameraTeamReplayState(CameraStateController sm) : base(sm) 
	{
	}
	
	public bool rotating;
	public float delayLook;
	bool countingLook;
	float lookDamping;
	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		Vector3 p = Game.Instance.canasta.transform.position;
		p.y = yOffset;
		p.z += 5.0f * ((Random.Range(0,2) == 0) ? 1 : -1);
		p.x += (Random.Range(0,2) == 0) ? 7.0f : 0.0f;

		cameraController.transform.position = p;

		cameraController.transform.rotation = Quaternion.LookRotation((Game.Instance.ball.transform.position - cameraController.transform.position).normalized, Vector3.up);
		fovOriginal = cameraController.GetComponent<Camera>().fieldOfView;

		float distance = Vector3.Distance( Game.Instance.ball.transform.position, cameraController.transform.position);
		// A farther ball gives a narrower field of view: 10 m or more gives 20, 6 m gives 36 and 0
		// m gives 60.
		float newFOV = Mathf.Lerp(20.0f, 60.0f, (10.0f - distance)/10.0f);

		lookDamping = 4.0f;
		rotating = true;
		delayLook = -1.0f;
		countingLook = false;

		cameraController.GetComponent<Camera>().fieldOfView = newFOV;
	}
	public void LookAtBall()
	{
		lookDamping = 4.0f;
		rotating = true;
		delayLook = -1.0f;
		countingLook = false;
	}

	public override void OnExitState()
	{
		cameraController.GetComponent<Camera>().fieldOfView = fovOriginal;
	}
	public override void OnUpdate()
	{
		Recalculate();
	}
	public void StopLookingAtBall(float delay)
	{
		// countingLook, not the sign of delayLook, is what stops a running countdown from being
		// restarted.
		if(  countingLook  )
		{
			return;
		}
		countingLook = true;
		delayLook = delay;

		
	}
	Vector3 vCanastaBall;
	void Recalculate()
	{
		float distance = Vector3.Distance( Game.Instance.ball.transform.position, cameraController.transform.position);
		float newFOV = Mathf.Lerp(20.0f, 60.0f, (10.0f - distance)/10.0f);

		if ( countingLook )
		{
			delayLook -= Time.deltaTime;
			if ( delayLook <= 0.0f )
			{
				countingLook = false;
				rotating = false;

			}
		}

		if ( !rotating )
		{
			// At 6 per second, damping goes from 4 to 0 in about 0.67 s. The zoom only keeps
			// updating while the camera is still tracking.
			lookDamping -= Time.deltaTime*6.0f;
			lookDamping = Mathf.Clamp(lookDamping, 0.0f, 4.0f);
		}
		else
		{
			cameraController.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraController.GetComponent<Camera>().fieldOfView, newFOV, Time.deltaTime * 3.0f);
		}
		vCanastaBall = Game.Instance.canasta.position - Game.Instance.ball.transform.position;
		vCanastaBall = vCanastaBall.normalized;

		// Aiming 1 m past the ball toward the basket keeps the hoop near the middle of the frame.
		var r = Quaternion.LookRotation((Game.Instance.ball.transform.position + vCanastaBall*1.0f - cameraController.transform.position).normalized, Vector3.up);
		cameraController.transform.rotation = Quaternion.Slerp ( cameraController.transform.rotation, r, Time.deltaTime * lookDamping);
		
	}
}
