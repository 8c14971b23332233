using UnityEngine;

/// <summary>
/// Lost-match state (PS_LOOSE): plays one of the two losing animations and reports finished once
/// a LOOSE-tagged state has fully played, as the win celebration does.
/// </summary>
public class PlayerLooseState : BasePlayerState
{
	public PlayerLooseState(PlayerStateController pc) : base(pc) { }

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		// Random.Range with int bounds excludes 2, so each animation is picked half of the time.
		if (Random.Range(0, 2) == 0)
			playerController.animator.SetTrigger("loose1");
		else
			playerController.animator.SetTrigger("loose2");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate(ref bool finished)
	{
		AnimatorStateInfo i = playerController.animator.GetCurrentAnimatorStateInfo(0);
		if (i.IsTag("LOOSE"))
		{
			// Near 1 rather than exactly 1, since normalized time may stop just short of the end.
			if (i.normalizedTime >= 0.99999f)
			{
				finished = true;
			}
		}
	}

	public override void OnUpdate()
	{
	}
}
