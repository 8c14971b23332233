/*
 * Third-person follow camera for the ball carrier during team attack. On entry it stores the
 * camera's current pose. Each frame UpdateTarget computes a goal position p behind the carrier, on
 * the side away from the basket, and a goal rotation r aimed near the basket; OnUpdate then moves
 * the camera toward that goal. For about the first second the camera makes a fixed swing from the
 * stored pose, with slow motion at its very start, and after that it eases after the moving goal.
 * Time.timeScale is written on every frame of this state.
 */
using UnityEngine;

public class CameraTeamAttackState : BaseCameraState
{
	PlayerStateController player;
	
	Animator animator;
	float currentXOffset,currentZOffset;
	
	float zOffset = 2.2f;
	float yOffset = 1.0f;
	float xOffset = 2.0f;

	public bool rotating;
	public float delayLook;
	float lookDamping;
	float initial_lerp;
	Quaternion initial_rot;
	Vector3 initial_pos;

	Vector3 p;
	Quaternion r;
	

	public CameraTeamAttackState(CameraStateController sm) : base(sm) 
	{
	}
	public override void OnEnterState()
	{
		// The carrier is looked up again whenever the one kept no longer has the ball.
		if (player == null || !player.hasBall)
		{
			// UpdateTarget reads player without a null check, so this lookup must find a carrier
			// before the first OnUpdate.
			player = Game.Instance.GetPlayerWithBall();
		}

		initial_pos = cameraController.transform.position;
		initial_rot = cameraController.transform.rotation;

		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;

		currentXOffset = 0.0f;
		currentZOffset = zOffset;

		initial_lerp = 0.0f;
		if ( cameraController.immediateTransition )
		{
			// Starting at 1 skips the swing: the first frame sets the camera exactly on p and r,
			// and the next frame begins following.
			initial_lerp = 1.0f;
		}

	}
	public override void OnUpdate()
	{
		UpdateTarget();

		// Slow motion holds only while initial_lerp is under 0.1, which is roughly the first tenth
		// of the swing.
		if ( initial_lerp < 0.1f )
		{
			Time.timeScale = 0.05f;
		}
		else
		{
			Time.timeScale = TimeManagement.GetTimeScale();
		}

		// Up to 1 the pose is an exact blend from the entry pose. Above 1 the camera chases p and
		// r with smoothing scaled by frame time, so the carrier's movement is followed softly.
		if ( initial_lerp <= 1.0f )
		{
			cameraController.transform.position = Vector3.Slerp( initial_pos, p, initial_lerp );
			cameraController.transform.rotation = Quaternion.Lerp ( initial_rot, r, initial_lerp );
		}
		else
		{
			cameraController.transform.position = Vector3.Lerp( cameraController.transform.position, p, TimeManagement.GetDT() * 5.0f );
			cameraController.transform.rotation = Quaternion.Lerp ( cameraController.transform.rotation, r, TimeManagement.GetDT() * 10.0f );
		}
		initial_lerp += TimeManagement.GetDT() * 1.0f;
		// The clamp caps the value at 2, so the follow branch stays selected and the float stops
		// growing.
		initial_lerp = Mathf.Clamp(initial_lerp, -1.0f, 2.0f);
		
		
	}
	void UpdateTarget()
	{
		if (player.handBouncing == 1)
		{
			// The side offset moves at 6 units per second toward the side set by handBouncing, and
			// it is later clamped to plus or minus xOffset (2).
			currentXOffset += TimeManagement.GetDT()*6.0f;
		}
		else	
		{
			currentXOffset -= (TimeManagement.GetDT()*6.0f);
		}

		if (Game.Instance.ball.GetComponent<Renderer>().IsVisibleFrom(cameraController.GetComponent<Camera>()))
		{
			// If the ball is off-screen the camera pulls back toward 4.2 to bring it into view;
			// otherwise it returns toward 2.2.
			currentZOffset = Mathf.Lerp(currentZOffset, zOffset, Time.deltaTime * 5.0f);

		}
		else	
		{
			currentZOffset = Mathf.Lerp(currentZOffset, 4.2f, Time.deltaTime * 10.0f);
		}

		currentXOffset = Mathf.Clamp(currentXOffset, -xOffset, xOffset);

		Vector3 dirFromCanasta = (player.transform.position - player.canasta.position);
		dirFromCanasta.y = 0.0f;
		dirFromCanasta = dirFromCanasta.normalized;
		Vector3 dirFromPlayerToCanasta = (player.canasta.position - player.transform.position);
		dirFromPlayerToCanasta.y = 0.0f;

		// The look point sits 75% of the way from the basket back toward the player. A player 8 m
		// out gives a point 6 m from the basket, 2 m in front of the player, at height 2.
		Vector3 canastaPosition = Game.Instance.canasta.position - dirFromPlayerToCanasta * 0.75f;
		canastaPosition.y = 2.0f;

		Vector3 toCanasta = (canastaPosition - cameraController.transform.position);
		r = Quaternion.LookRotation(toCanasta.normalized) * Quaternion.Euler(cameraController.eulerOffset);

		Vector3 dir = -Vector3.Cross(dirFromPlayerToCanasta, Vector3.up);
		p = player.transform.position + dirFromCanasta * currentZOffset;
		p.y = yOffset;
		p += dir.normalized * currentXOffset;

	}
}
