/*
 * Makes a defender jump to block: triggers jump_block and turns flat towards the player being
 * defended. After one second of scaled time it returns to covering.
 */
using UnityEngine;




public class PlayerJumpBlockState : BasePlayerState
{

	public PlayerJumpBlockState(PlayerStateController pc) : base(pc) { }

	float time;

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger("jump_block");

		time = 1.0f;

		//Rotate a puntar hacia el portador

		Vector3 diff = playerController.playerDefending.transform.position - playerController.transform.position;
		// Dropping y keeps the rotation upright.
		diff.y = 0;

		playerController.transform.rotation = Quaternion.LookRotation(diff.normalized);

	}

	public override void OnExitState()
	{

	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (playerController.isControlled)
		{
			time -= Time.deltaTime;
			if (time <= 0) playerController.ChangeState(EPlayerState.PS_COVERING);
		}
		else
		{
			time -= Time.deltaTime;
			if (time <= 0) playerController.ChangeState(EPlayerState.PS_COVERING);
		}
	}
}
