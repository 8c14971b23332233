/*
 * Dunk camera with a fixed position. On entry it picks one of two preset spots, depending on which
 * side of the basket's facing the carrier stands, and aims at the ball. Each frame it turns toward
 * the ball until a countdown started by StopLookingAtBall runs out. After that the turning fades
 * and the view freezes.
 */
using UnityEngine;

public class CameraTeamDunkState : BaseCameraState
{
	PlayerStateController player;
	
	public bool rotating;
	public float delayLook;
	float lookDamping;
	

	public CameraTeamDunkState(CameraStateController sm) : base(sm) 
	{
	}
	public override void OnEnterState()
	{
		lookDamping = 5.0f;
		rotating = true;
		delayLook = -1.0f;

		player = Game.Instance.GetPlayerWithBall();

		if ( player != null )
		{
			
			Vector3 facingAt = Game.Instance.canasta.forward;
			
			Vector3 toPlayer = (player.transform.position - Game.Instance.canasta.position);
			toPlayer.y = 0.0f;
			
			// An angle under 90° from the basket's forward vector means the carrier is on its
			// front side.
			if ( Vector3.Angle(facingAt, toPlayer) < 90.0f )
			{

				cameraController.transform.position = cameraController.dunkPosFromRight.position;
			}
			else
			{
				cameraController.transform.position = cameraController.dunkPosFromLeft.position;
			}

			cameraController.transform.rotation = Quaternion.LookRotation((Game.Instance.ball.transform.position -  cameraController.transform.position).normalized, Vector3.up);
		}
	}

	public override void OnExitState()
	{
	}
	public void StopLookingAtBall(float delay)
	{
		// A value of -1 means no countdown is running; a call made while one runs is ignored.
		if(  delayLook >= 0.0f )
		{
			return;
		}
		delayLook = delay;
	}
	public override void OnUpdate()
	{
		if ( player == null )
		{
			return;
		}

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
			// Starting from 5, the clamp first drops damping to 4, and it then reaches 0 in 0.4 s,
			// which stops the rotation.
			lookDamping -= Time.deltaTime*10.0f;
			lookDamping = Mathf.Clamp(lookDamping, 0.0f, 4.0f);
		}

		cameraController.transform.rotation = Quaternion.Lerp ( cameraController.transform.rotation, Quaternion.LookRotation((Game.Instance.ball.transform.position-cameraController.transform.position).normalized, Vector3.up), Time.deltaTime * lookDamping);
		
	}
}
