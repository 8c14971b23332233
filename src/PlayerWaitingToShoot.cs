using UnityEngine;

/// <summary>
/// Three-point waiting-to-shoot state (PS_WAITING_TO_SHOOT in THREE_POINT): with the ball from the
/// cart in hand the player turns to the basket; the controlled player shoots on a swipe, the
/// computer player after a short random delay. The contest clock, not a timeout, limits the wait.
/// </summary>
public class PlayerWaitingToShoot : BasePlayerState
{
	float timeWaitingIA;

	public PlayerWaitingToShoot(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		timeWaitingIA = Random.Range(0.1f, 0.3f);
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("waiting_to_shoot_3p");
		playerController.input.Reset();
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		if (Game.Instance.isPaused)
			return;

		Vector3 d = playerController.canasta.position - playerController.transform.position;
		d.y = 0;
		if (d.sqrMagnitude > 0.0001f)
		{
			playerController.transform.rotation = Quaternion.Lerp(playerController.transform.rotation, Quaternion.LookRotation(d.normalized), Mathf.Clamp01(Time.deltaTime * 8));
		}

		if (playerController.isControlled)
		{
			if (playerController.input.DetectInput(playerController))
			{
				playerController.ChangeState(EPlayerState.PS_SHOOTING);
			}
		}
		else
		{
			timeWaitingIA -= TimeManagement.GetDT();
			if (timeWaitingIA <= 0)
			{
				playerController.ChangeState(EPlayerState.PS_SHOOTING);
			}
		}
	}
}
