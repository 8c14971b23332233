using UnityEngine;

/// <summary>
/// Base of the three-point states that last a set time: OnEnterState sets remaining, the time
/// runs while the game is not paused, and OnTimeUp then moves the player on.
/// </summary>
public abstract class PlayerTimedState : BasePlayerState
{
	protected float remaining;

	public PlayerTimedState(PlayerStateController pc) : base(pc) { }

	public override void OnUpdate()
	{
		if (Game.Instance.isPaused)
			return;

		remaining -= Time.deltaTime;
		if (remaining > 0)
			return;

		OnTimeUp();
	}

	protected abstract void OnTimeUp();
}
