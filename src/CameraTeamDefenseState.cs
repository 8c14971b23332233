/*
 * Defensive follow camera that finds the ball carrier again every frame. It sits 3.2 m on the
 * basket side of the carrier, facing back toward them, with a side offset that swings with their
 * dribbling hand. When no one has the ball it only turns toward the ball. initial_lerp is reset on
 * entry and serves as the blend weight toward the goal pose, so the camera eases in over the first
 * frames and then follows rigidly.
 */
using UnityEngine;

public class CameraTeamDefenseState : BaseCameraState
{
	PlayerStateController player;
	float initial_lerp;
	Animator animator;
	float currentXOffset;
	
	float zOffset = -3.2f;
	float yOffset = 1.0f;
	float xOffset = 2.0f;

	public CameraTeamDefenseState(CameraStateController sm) : base(sm) 
	{
	}
	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		
		initial_lerp = 0.0f;
	}
	public override void OnExitState()
	{
	}
	public override void OnUpdate()
	{
		Recalculate();

	}
	void Recalculate()
	{

		player = Game.Instance.GetPlayerWithBall();

		if ( player == null )
		{
			cameraController.transform.rotation = Quaternion.Lerp ( cameraController.transform.rotation, Quaternion.LookRotation((Game.Instance.ball.transform.position-cameraController.transform.position)), Time.deltaTime * 4.0f);
			return;
		}
		if(	player.handBouncing  == -1 )
		{
			// currentXOffset eases toward +2 when handBouncing is -1, and toward -2 otherwise.
			currentXOffset = Mathf.Lerp(currentXOffset, xOffset, TimeManagement.GetDT()*2.0f);
		}
		else	
		{
			currentXOffset = Mathf.Lerp(currentXOffset, -xOffset, TimeManagement.GetDT()*2.0f);
		}
		Vector3 p = cameraController.transform.position;
		
		Vector3 fromCanasta = (player.transform.position - Game.Instance.canasta.transform.position); 
		fromCanasta.y = 0;
		fromCanasta = fromCanasta.normalized;

		Vector3 dir = fromCanasta;
		dir.y = 0;
		Vector3 left = -Vector3.Cross(dir.normalized, Vector3.up);
		// The negative zOffset places the camera between the player and the basket.
		p = player.transform.position + fromCanasta * zOffset;
		p.y = yOffset;
		p += left.normalized * currentXOffset;
		// The look point is 0.5 m from the player toward the basket and 1.1 m up.
		Vector3 lookAt = player.transform.position - fromCanasta * 0.5f +Vector3.up*1.1f;	

		if ( cameraController.immediateTransition)
		{
			// This is checked every frame, so while the flag is set the camera snaps to the goal
			// pose.
			initial_lerp = 1.0f;
		}

		// Lerp clamps the weight, so once initial_lerp reaches 1 the camera lands exactly on p and
		// r every frame.
		cameraController.transform.position = Vector3.Lerp( cameraController.transform.position, p, initial_lerp );
		Quaternion r = Quaternion.LookRotation((lookAt-cameraController.transform.position).normalized);
		r *= Quaternion.Euler ( new Vector3(0,0,0));
		cameraController.transform.rotation = Quaternion.Lerp ( cameraController.transform.rotation, r, initial_lerp );
		// Setting roll to zero keeps the horizon level after the rotation blend.
		var euler = cameraController.transform.localEulerAngles;
		euler.z = 0;
		cameraController.transform.localEulerAngles = euler;
		
		initial_lerp += TimeManagement.GetDT() * 1.5f;
		Mathf.Clamp(initial_lerp, 0.0f, 1.0f);
	}
}
