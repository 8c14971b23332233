/*
 * Shot camera. On entry it sets a goal pose 3.5 m behind the shooter, 0.8 m toward the dribbling
 * hand and 1.1 m up, looking at a point 1 m below the basket, and swings there from the current
 * pose in slow motion. Block turns this into a slow-motion view of the defender that ends by
 * switching to CS_TEAM_BLOCK. The field of view follows ball distance until Game.possessionScored
 * is seen, and then settles back toward its value at entry.
 */
using UnityEngine;

public class CameraTeamShootingState : BaseCameraState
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

	bool possessionScored;
	bool lookDefender;
	bool lookBall;
	float timeSlow;

	PlayerStateController defender;
	public CameraTeamShootingState(CameraStateController sm) : base(sm) 
	{
	}
	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		lookDefender = false;
		lookBall = false;
		timeSlow = 0.0f;

		if ( Game.Instance.ball.playerShot == null )
		{
			return;
		}
		defender = Game.Instance.GetDefenderFromAttacker(Game.Instance.ball.playerShot);
		p = Game.Instance.ball.playerShot.transform.position;
		p.y = 1.1f;
		p += Game.Instance.ball.playerShot.transform.right * ((Game.Instance.ball.playerShot.handBouncing == 1) ? (0.8f) : (-0.8f)) -Game.Instance.ball.playerShot.transform.forward*3.5f;

		fovOriginal = cameraController.GetComponent<Camera>().fieldOfView;
		initial_lerp = 0.0f;
		if ( !Game.Instance.ball.playerShot.isControlled )
		{
			// A shooter not under player control starts the swing at 0.95, so it completes almost
			// at once and barely uses slow motion.
			initial_lerp = 0.95f;
		}
		initial_pos = cameraController.transform.position;
		initial_rot = cameraController.transform.rotation;

		Vector3 canasta = Game.Instance.canasta.position - Vector3.up;
		r = Quaternion.LookRotation( (canasta - p).normalized, Vector3.up);

		lookDamping = 20.0f;
		rotating = true;
		delayLook = -1.0f;
		possessionScored = false;
	}
	/// <summary>
	/// Recalculate reads defender while lookDefender is set, so this depends on OnEnterState having
	/// found a defender.
	/// </summary>
	public void Block()
	{
		Time.timeScale = 0.05f;
		timeSlow = 1.0f;
		lookDefender = true;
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
		// A value of -1 means idle, and a call made while a countdown runs is ignored.
		if(  delayLook >= 0.0f )
		{
			return;
		}
		delayLook = delay;
	}
	void Recalculate()
	{

		// possessionScored is latched here so that a score seen once keeps affecting the zoom for
		// the rest of the state.
		if ( Game.Instance.possessionScored && !possessionScored )
		{
			possessionScored = true;
		}

		float distance = Vector3.Distance( Game.Instance.ball.transform.position, cameraController.transform.position);
		float newFOV;

		if ( distance <=  3.0f || possessionScored )
		{
			// Within 3 m, or after a score, the target is the field of view from entry. Otherwise
			// it runs from 40 at 10 m to 55 at 0 m; for example, 6 m gives 46.
			newFOV = fovOriginal;
		}
		else
		{
			newFOV = Mathf.Lerp(40.0f, 55.0f, (10.0f - distance)/10.0f);
		} 

		Vector3 look;
		if ( lookDefender )
		{
			look = defender.transform.position + Vector3.up;
			r = Quaternion.LookRotation( (look - p).normalized, Vector3.up);

			// After timeSlow (1, counted down by GetDT) runs out, timeScale rises by twice GetDT
			// per frame. Once it passes 1, it is pinned to 1 and the state changes, and the return
			// stops this state from writing anything more.
			timeSlow -= TimeManagement.GetDT();
			
			if ( timeSlow <= 0.0f )
			{
				Time.timeScale += TimeManagement.GetDT() * 2.0f;
				if( Time.timeScale > 1.0f )
				{
					Time.timeScale = 1.0f;
					lookDefender = false;
					cameraController.ChangeState(ECameraState.CS_TEAM_BLOCK);
					return;
				}
			}
		}
		else if ( initial_lerp < 0.8f )
		{
			Time.timeScale = 0.05f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		if ( lookBall )
		{
			look = Game.Instance.ball.transform.position;
			look.y = Mathf.Clamp(look.y, 0.5f, 2.0f);
			r = Quaternion.LookRotation( (look - cameraController.transform.position).normalized, Vector3.up);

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

		// After a score the zoom blend slows from a rate of 3 to 0.5.
		cameraController.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraController.GetComponent<Camera>().fieldOfView, newFOV, Time.deltaTime * ((!possessionScored)?3.0f : 0.5f));

		cameraController.transform.rotation = Quaternion.Lerp ( initial_rot, r, initial_lerp );

		initial_lerp += TimeManagement.GetDT() * 1.5f;
		// Above 1, both Slerp and Lerp clamp t, so the camera rests exactly on p and r.
		initial_lerp = Mathf.Clamp(initial_lerp, 0.0f, 2.0f);
	}
}
