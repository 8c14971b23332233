using UnityEngine;

/// <summary>
/// Turns the player's swipe into a shot: whether one was made, its power, its points and the
/// launch velocity of the ball. The shot bar of the HUD reads its values: BarPercent is the power
/// of the swipe (0 to 1), and a shot scores when it lands inside the window IndicatorHeight ± DMult,
/// which is set by the distance to the basket and widened by the precision of the player.
/// </summary>
public class InputDetection : MonoBehaviour
{
	public int Points;
	public float BarPercent;
	public float IndicatorHeight;
	public float DMult;

	/// <summary>
	/// Upward swipe, as a share of the screen height, that fills the bar.
	/// </summary>
	const float FULL_SWIPE = 0.5f;

	/// <summary>
	/// Shortest upward swipe, as a share of the screen height, that counts as a shot rather than a
	/// tap or a sideways swipe.
	/// </summary>
	const float MIN_SWIPE = 0.05f;

	/// <summary>
	/// Half height of the scoring window at precision factor 1.
	/// </summary>
	const float WINDOW = 0.08f;

	/// <summary>
	/// Flat distance to the basket beyond which a shot is worth three points, as the shot fake
	/// plays it.
	/// </summary>
	const float THREE_POINT_DISTANCE = 5.6f;

	/// <summary>
	/// How much a power outside the window changes the launch speed: 0.2 of bar too much gives a
	/// ball 10% too fast, which flies well over the hoop.
	/// </summary>
	const float SPEED_ERROR = 0.5f;

	const float GRAVITY = 9.81f;

	bool swiping;
	Vector3 swipeStart;

	/// <summary>
	/// Drops the swipe in progress and empties the bar, so a press from before does not carry into
	/// the next shot.
	/// </summary>
	public void Reset()
	{
		swiping = false;
		BarPercent = 0.0f;
	}

	/// <summary>
	/// True on the frame a shot is made. The controlled player shoots by swiping up: the bar fills
	/// with the swipe, and the shot goes when the finger is lifted. The computer player shoots
	/// whenever asked, with a power chosen by its IA value.
	/// </summary>
	public bool DetectInput(PlayerStateController player)
	{
		SetTarget(player);

		if (!player.isControlled)
		{
			calculateSpeed(player);
			return true;
		}

		if (Input.GetMouseButtonDown(0))
		{
			swiping = true;
			swipeStart = Input.mousePosition;
			BarPercent = 0.0f;
		}

		if (!swiping)
			return false;

		float up = (Input.mousePosition.y - swipeStart.y) / Screen.height;
		BarPercent = Mathf.Clamp01(up / FULL_SWIPE);

		if (Input.GetMouseButtonUp(0))
		{
			swiping = false;
			if (up >= MIN_SWIPE)
				return true;

			// A tap or a swipe sideways or down is not a shot.
			BarPercent = 0.0f;
		}

		return false;
	}

	/// <summary>
	/// The power of a shot made without a swipe: a cutscene shot and a ghost shot land inside or
	/// outside the window as they were told; the computer player scores with a chance that grows
	/// with its IA value, from 25% at 0 to 95% at 100.
	/// </summary>
	public void calculateSpeed(PlayerStateController player)
	{
		SetTarget(player);

		bool score;
		if (player.isCutscene)
		{
			score = player.willScore;
		}
		else if (!player.isControlled && player.ghost != null && player.ghost.isFilled)
		{
			score = player.ghostShotWillScore;
		}
		else
		{
			score = Random.Range(0.0f, 100.0f) < Mathf.Lerp(25.0f, 95.0f, player.difficultyIA / 100.0f);
		}

		if (score)
		{
			BarPercent = IndicatorHeight + Random.Range(-0.5f, 0.5f) * DMult;
		}
		else
		{
			// A miss falls short of the window, or over it when there is no room below.
			float miss = DMult * Random.Range(1.5f, 3.0f);
			if (IndicatorHeight - miss >= 0.0f)
				BarPercent = IndicatorHeight - miss;
			else
				BarPercent = IndicatorHeight + miss;
		}
	}

	/// <summary>
	/// Launch velocity of the ball, from where it is in the hand: the arc that drops it through the
	/// centre of the hoop when the power is inside the window, and the same arc too slow or too fast
	/// by how far the power missed the window otherwise.
	/// </summary>
	public void CalculateVelocity(PlayerStateController player, ref Vector3 velocity)
	{
		Vector3 from = player.CurrentBall.transform.position;
		Vector3 to = player.canasta.position;

		Vector3 flat = to - from;
		flat.y = 0;
		float distance = flat.magnitude;
		float height = to.y - from.y;

		// Longer shots fly longer and higher, so the ball always comes down into the hoop.
		float flightTime = 0.7f + 0.06f * distance;

		velocity = flat / flightTime;
		velocity.y = (height + 0.5f * GRAVITY * flightTime * flightTime) / flightTime;

		float error = BarPercent - IndicatorHeight;
		if (Mathf.Abs(error) > DMult)
		{
			velocity *= 1.0f + error * SPEED_ERROR;
		}
	}

	/// <summary>
	/// Points and scoring window for a shot from where the player stands: three beyond the line,
	/// one from the free-throw spot the free-throw power sends the player to, two elsewhere. The window is higher
	/// on the bar the further the shot, and wider with the precision factor.
	/// </summary>
	void SetTarget(PlayerStateController player)
	{
		Vector3 pos = player.transform.position;
		Vector3 basket = player.canasta.position;
		float distance = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(basket.x, basket.z));

		// While the free-throw power lasts, GetNewCourtPosition is the free-throw spot.
		if (player.powerController.Powers[(int)EPowerType.P_FREE_THROW].IsActive && Vector3.Distance(pos, player.GetNewCourtPosition()) < 0.05f)
			Points = 1;
		else if (distance > THREE_POINT_DISTANCE)
			Points = 3;
		else
			Points = 2;

		IndicatorHeight = Mathf.Lerp(0.35f, 0.85f, Mathf.Clamp01((distance - 1.5f) / (8.0f - 1.5f)));
		DMult = WINDOW * player.skills.factor;
	}
}
