/*
 * Keeps the main camera behind the first Team1 player, aimed toward the hoop. In three-point games
 * with a cCurrentTreePoint camera, it instead turns that camera to follow the shot ball and then
 * the player. Recalculate handles every other case.
 */
using UnityEngine;

public class CameraSingleGameState : BaseCameraState
{
	private PlayerStateController player;

	private float initial_lerp;

	private Animator animator;

	public float timeToFollowPlayer3P;

	private Vector3 virtualPosition;

	public CameraSingleGameState(CameraStateController sm)
		: base(sm)
	{
	}

	public override void OnEnterState()
	{
		// -1000 means no ball drop has been seen yet, which keeps the tree camera tracking the
		// ball.
		timeToFollowPlayer3P = -1000f;
		if (player == null)
		{
			player = Game.Instance.Team1[0];
		}
		virtualPosition = cameraController.transform.position;
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		initial_lerp = 0f;
		Recalculate();
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		if (cameraController.cCurrentTreePoint == null || Game.Instance.gameType != Game.GAME_TYPE.THREE_POINT)
		{
			Recalculate();
			return;
		}
		if (cameraController.cCurrentTreePoint != null && Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
		{
			Vector3 ballPosition = Game.Instance.Team1[0].ballShot.transform.position;
			// While the ball is more than 0.5 below the hoop and falling, the timer is held at
			// 0.25. Once that stops, the switch to following the player comes 0.25 seconds later,
			// and until then the rotation stays as it is.
			if (ballPosition.y + 0.5f < Game.Instance.canasta.transform.position.y && Game.Instance.Team1[0].ballShot.GetComponent<Rigidbody>().velocity.y < 0f)
			{
				timeToFollowPlayer3P = 0.25f;
			}
			if (timeToFollowPlayer3P > -1f)
			{
				timeToFollowPlayer3P -= Time.deltaTime;
			}
			if (!cameraController.bCamera3PFollowPlayer && timeToFollowPlayer3P > -10f && timeToFollowPlayer3P <= 0f)
			{
				cameraController.bCamera3PFollowPlayer = true;
			}
			if (timeToFollowPlayer3P < -10f || cameraController.bCamera3PFollowPlayer)
			{
				Vector3 lookDirection = ((!cameraController.bCamera3PFollowPlayer) ? Game.Instance.Team1[0].ballShot.transform.position : Game.Instance.Team1[0].transform.position) - cameraController.cCurrentTreePoint.transform.position;
				Quaternion targetRotation = Quaternion.LookRotation(lookDirection.normalized);
				// Turns toward the ball at rate 4 per second, or toward the player at rate 2 once
				// following.
				cameraController.cCurrentTreePoint.transform.rotation = Quaternion.Lerp(cameraController.cCurrentTreePoint.transform.rotation, targetRotation, Time.deltaTime * ((!cameraController.bCamera3PFollowPlayer) ? 4f : 2f));
			}
		}
	}

	private void Recalculate()
	{
		Vector3 position = cameraController.transform.position;
		Vector3 hoopToPlayer = player.transform.position - player.canasta.position;
		hoopToPlayer.y = 0f;
		hoopToPlayer = hoopToPlayer.normalized;
		Vector3 playerToHoop = player.canasta.position - player.transform.position;
		playerToHoop.y = 0f;
		Vector3 side = -Vector3.Cross(playerToHoop.normalized, Vector3.up);
		// The target sits zRelOffset behind the player away from the hoop, at absolute height
		// yRelOffset, shifted xRelOffset sideways.
		position = player.transform.position + hoopToPlayer * cameraController.zRelOffset;
		position.y = cameraController.yRelOffset;
		position += side * cameraController.xRelOffset;
		if (cameraController.immediateTransition)
		{
			initial_lerp = 1f;
		}
		virtualPosition = Vector3.Lerp(virtualPosition, position, initial_lerp);
		Quaternion targetRotation = Quaternion.LookRotation(playerToHoop.normalized) * Quaternion.Euler(cameraController.eulerOffset);
		cameraController.transform.rotation = Quaternion.Lerp(cameraController.transform.rotation, targetRotation, initial_lerp);
		RaycastHit hit = default(RaycastHit);
		Vector3 origin = Game.instance.Team1[0].transform.position + Vector3.up;
		Vector3 toCamera = virtualPosition - origin;
		float magnitude = toCamera.magnitude;
		Vector3 targetPosition = virtualPosition;
		if (Physics.Raycast(origin, toCamera.normalized, out hit, magnitude))
		{
			// An obstacle between the player's chest and the camera pulls the camera to 0.8 in
			// front of the hit. Example: camera 3 away and hit at 2 give a target 1.2 from the
			// origin.
			targetPosition = virtualPosition - toCamera.normalized * (magnitude - hit.distance + 0.8f);
			cameraController.transform.position = Vector3.Lerp(cameraController.transform.position, targetPosition, TimeManagement.GetDT() * 20f);
		}
		else
		{
			cameraController.transform.position = targetPosition;
		}
		// Grows by one per second, so the camera eases in over about a second, since both Lerp
		// calls clamp t to 1; immediateTransition snaps it at once.
		initial_lerp += TimeManagement.GetDT() * 1f;
		Mathf.Clamp(initial_lerp, 0f, 1f);
	}
}
