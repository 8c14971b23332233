using UnityEngine;

/// <summary>
/// Base of the idle states that only play their idle animation, by its trigger, and stay until
/// another state is asked for.
/// </summary>
public class PlayerIdleAnimationState : BasePlayerState
{
	string trigger;

	public PlayerIdleAnimationState(PlayerStateController pc, string trigger) : base(pc)
	{
		this.trigger = trigger;
	}

	public override void OnEnterState()
	{
		playerController.ResetAllTriggers();
		playerController.animator.SetTrigger(trigger);
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
