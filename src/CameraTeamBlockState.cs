/*
 * Block camera. On entry it fixes a position 3 m up at the basket and a rotation that looks from
 * there at the ball at height 0.8. Each frame it keeps the camera on that spot, turns it toward
 * the ball and widens the field of view as the ball comes closer. The field of view from entry is
 * restored on exit.
 */
using UnityEngine;

public class CameraTeamBlockState : BaseCameraState
{
	Animator animator;
	float fovOriginal;

	
	float zOffset = 1.0f;
	float yOffset = 2.0f;
	float xOffset = 1.0f;

	float initial_lerp;
	Quaternion initial_rot;
	Vector3 initial_pos;

	Vector3 p;
	Quaternion r;

	PlayerStateController defender;
	public CameraTeamBlockState(CameraStateController sm) : base(sm) 
	{
	}
	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		if ( Game.Instance.ball.playerShot == null )
		{
			// With no shooter, p, r and fovOriginal keep whatever values they had before.
			return;
		}
		defender = Game.Instance.GetDefenderFromAttacker(Game.Instance.ball.playerShot);
		p = Game.Instance.canasta.position;
		p.y = 3.0f;

		fovOriginal = cameraController.GetComponent<Camera>().fieldOfView;
		// Starting at 1 puts the camera on p at once. Vector3.Slerp clamps t, so later values
		// above 1 keep it there.
		initial_lerp = 1.0f;
		initial_pos = cameraController.transform.position;
		initial_rot = cameraController.transform.rotation;

		Vector3 look = Game.Instance.ball.transform.position;
		look.y = 0.8f;
		r = Quaternion.LookRotation( (look - p).normalized, Vector3.up);

	}
	public override void OnExitState()
	{
		cameraController.GetComponent<Camera>().fieldOfView = fovOriginal;
	}
	public override void OnUpdate()
	{
		Recalculate();
	}
	void Recalculate()
	{
		float distance = Vector3.Distance( Game.Instance.ball.transform.position, cameraController.transform.position);
		// A distance of 10 or more gives 60 and a distance of 0 gives 65. For example, 4 m gives t
		// = 0.6, about 63.
		float newFOV = Mathf.Lerp(60.0f, 65.0f, (10.0f - distance)/10.0f);

		if ( initial_lerp < 0.8f )
		{
			Time.timeScale = 0.01f;
		}
		else
		{
			Time.timeScale = TimeManagement.GetTimeScale();
		}

		if ( initial_lerp > 1.0f )
		{
			// Once past 1 the aim is taken from the camera's actual position rather than from p.
			Vector3 look = Game.Instance.ball.transform.position;
			look.y = 0.8f;
			r = Quaternion.LookRotation( (look - cameraController.transform.position).normalized, Vector3.up);
		}
		cameraController.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraController.GetComponent<Camera>().fieldOfView, newFOV, Time.deltaTime * 3.0f);

		cameraController.transform.position = Vector3.Slerp( initial_pos, p, initial_lerp );
		if ( initial_lerp <= 1.0f )
		{
			cameraController.transform.rotation = Quaternion.Lerp ( initial_rot, r, initial_lerp );
		}
		else
		{
			// Quaternion.Lerp clamps t to 1, so the rotation is set straight to r.
			cameraController.transform.rotation = Quaternion.Lerp ( cameraController.transform.rotation, r, 10.0f );
		}
		initial_lerp += TimeManagement.GetDT() * 1.5f;
	}
}
