using UnityEngine;

/// <summary>
/// Base of the player states run by PlayerStateController, with the distance and facing checks
/// that the team-mode states share. Distances are measured on the ground plane (x and z), so the
/// height of the hoop or of a jump never changes them.
/// </summary>
public class BasePlayerState
{
	protected PlayerStateController playerController;

	/// <summary>
	/// A defender counts as in front of the attacker when it stands this close, within
	/// DEFENDER_FRONT_ANGLE degrees of the line from the attacker to the basket.
	/// </summary>
	const float DEFENDER_FRONT_DISTANCE = 2.0f;
	const float DEFENDER_FRONT_ANGLE = 60.0f;

	/// <summary>
	/// Cosine of the largest angle between a facing and a direction that still counts as "towards".
	/// 0.5 is 60 degrees either side.
	/// </summary>
	const float FACING_COS = 0.5f;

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

	/// <summary>
	/// Update for states that end on their own; finished is set to true when the state is done.
	/// </summary>
	public virtual void OnUpdate(ref bool finished)
	{
	}

	public virtual void Oncollision(Collision c)
	{
	}

	/// <summary>
	/// Flat distance from this player to the basket.
	/// </summary>
	public float GetDistanceToBasket()
	{
		Vector3 basket = Game.Instance.canasta.position;
		Vector3 pos = playerController.transform.position;
		return Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(basket.x, basket.z));
	}

	/// <summary>
	/// Flat distance from this player, as attacker, to the player defending it. With no defender
	/// the distance is taken as unlimited.
	/// </summary>
	public float GetDistanceFromDefender()
	{
		PlayerStateController defender = Game.Instance.GetDefenderFromAttacker(playerController);
		if (defender == null)
			return float.MaxValue;

		Vector3 d = defender.transform.position - playerController.transform.position;
		d.y = 0;
		return d.magnitude;
	}

	/// <summary>
	/// True when this player's defender stands between it and the basket: close enough to reach the
	/// ball and no further than the basket itself.
	/// </summary>
	public bool IsDefenderInFront()
	{
		PlayerStateController defender = Game.Instance.GetDefenderFromAttacker(playerController);
		if (defender == null)
			return false;

		Vector3 toDefender = defender.transform.position - playerController.transform.position;
		toDefender.y = 0;
		Vector3 toBasket = Game.Instance.canasta.position - playerController.transform.position;
		toBasket.y = 0;

		float distance = toDefender.magnitude;
		if (distance > DEFENDER_FRONT_DISTANCE || distance > toBasket.magnitude)
			return false;

		// A defender standing on the attacker is in front whatever the angle.
		if (distance < 0.01f)
			return true;

		return Vector3.Angle(toBasket, toDefender) <= DEFENDER_FRONT_ANGLE;
	}

	/// <summary>
	/// For a defender: true when the attacker it covers is between minDistance and maxDistance
	/// away, on the side its facing points to (dir 1) or behind it (dir -1).
	/// </summary>
	protected bool IsAttackInFront(float minDistance, float maxDistance, int dir)
	{
		PlayerStateController attacker = playerController.playerDefending;
		if (attacker == null)
			return false;

		Vector3 toAttacker = attacker.transform.position - playerController.transform.position;
		toAttacker.y = 0;
		float distance = toAttacker.magnitude;
		if (distance < minDistance || distance > maxDistance)
			return false;

		if (distance < 0.01f)
			return true;

		Vector3 forward = playerController.transform.forward;
		forward.y = 0;
		return Vector3.Dot(forward.normalized * dir, toAttacker.normalized) >= FACING_COS;
	}

	/// <summary>
	/// For a defender: true when the attacker it covers is facing it, that is, moving its way.
	/// </summary>
	protected bool IsAttackerGoingTowardsDefenfer()
	{
		PlayerStateController attacker = playerController.playerDefending;
		if (attacker == null)
			return false;

		Vector3 toDefender = playerController.transform.position - attacker.transform.position;
		toDefender.y = 0;
		if (toDefender.magnitude < 0.01f)
			return true;

		Vector3 forward = attacker.transform.forward;
		forward.y = 0;
		return Vector3.Dot(forward.normalized, toDefender.normalized) >= FACING_COS;
	}
}
