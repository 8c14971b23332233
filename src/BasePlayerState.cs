using UnityEngine;

/// <summary>
/// Base of the player states run by PlayerStateController, with the distance and facing checks
/// that the team-mode states share.
/// </summary>
public class BasePlayerState
{
	protected PlayerStateController playerController;

	public BasePlayerState(PlayerStateController pc)
	{
		playerController = pc;
	}

	public virtual void OnEnterState()
	{
	}

	public virtual void OnExitState()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnUpdate(ref bool finished)
	{
	}

	public virtual void Oncollision(Collision c)
	{
	}

	public float GetDistanceToBasket()
	{
		throw new System.NotImplementedException();
	}

	public float GetDistanceFromDefender()
	{
		throw new System.NotImplementedException();
	}

	public bool IsDefenderInFront()
	{
		throw new System.NotImplementedException();
	}

	protected bool IsAttackInFront(float minDistance, float maxDistance, int dir)
	{
		throw new System.NotImplementedException();
	}

	protected bool IsAttackerGoingTowardsDefenfer()
	{
		throw new System.NotImplementedException();
	}
}
