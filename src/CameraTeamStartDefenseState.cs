/*
 * Start-of-defence camera placed 5 m in front of the ball carrier at a height of 1.1 m, looking
 * back at a point 1 m above them. The position is fixed on entry, and the aim is refreshed every
 * frame so the camera turns with the carrier.
 */
using UnityEngine;

public class CameraTeamStartDefenseState : BaseCameraState
{
	Animator animator;
	float fovOriginal;

	public bool rotating;
	public float delayLook;
	float lookDamping;
	float initial_lerp;
	
	float zOffset = 3.0f;
	float yOffset = 2.0f;
	float xOffset = 0.0f;

	Quaternion initial_rot;
	Vector3 initial_pos;

	Vector3 p;
	Quaternion r;

	PlayerStateController player;

	public CameraTeamStartDefenseState(CameraStateController sm) : base(sm) 
	{
	}
	
	void UpdatePosition()
	{
		p = player.transform.position;
		p.y = 1.1f;
		// Only the 5 m along the player's forward vector moves the point.
		p+= player.transform.right* 0.0f  +player.transform.forward*5.0f;
	}
	void UpdateRotation()
	{
		Vector3 look = player.transform.position + Vector3.up;
		r = Quaternion.LookRotation( (look - p).normalized, Vector3.up);
	}

	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;

		// The helpers below read player directly, so a carrier must exist when this state is
		// entered.
		player = Game.Instance.GetPlayerWithBall();

		UpdatePosition();
		UpdateRotation();	

		initial_pos = cameraController.transform.position;
		initial_rot = cameraController.transform.rotation;
		// Starting at 1 puts the camera on p at once, and because the value only grows, the
		// slow-motion branch is never taken.
		initial_lerp = 1.0f;

		lookDamping = 20.0f;
		rotating = true;
		delayLook = -1.0f;
	}
	public override void OnUpdate()
	{
		if ( initial_lerp < 0.8f )
		{
			Time.timeScale = 0.05f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		cameraController.transform.position = Vector3.Slerp( initial_pos, p, initial_lerp );

		if ( delayLook >= 0.0f )
		{
			delayLook -= Time.deltaTime;
			if ( delayLook <= 0.0f )
			{
				delayLook = -1.0f;
				rotating = false;
			}
		}

		if ( !rotating )
		{
			lookDamping -= Time.deltaTime*6.0f;
			lookDamping = Mathf.Clamp(lookDamping, 0.0f, 4.0f);
		}
		// The aim is refreshed before blending, so the fixed camera keeps turning toward the
		// moving player.
		UpdateRotation();		
		cameraController.transform.rotation = Quaternion.Lerp ( initial_rot, r, initial_lerp );

		initial_lerp += TimeManagement.GetDT() * 1.5f;
	}

}
