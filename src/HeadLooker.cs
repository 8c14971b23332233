/*
 * Turns a character's head bone toward the ball while it is in the air, or toward game.canasta
 * when the main ball is not airborne. Start caches the game singleton and finds the head bone at a
 * fixed path under this transform. LateUpdate picks a look target, eases a stored rotation toward
 * it and adds a small clamped turn to the bone. With no main ball, it keeps following the last
 * airborne ball it remembered, or AssignLookTransform searches the carts or the first Team1
 * player's balls for one in flight.
 */
using UnityEngine;

public class HeadLooker : MonoBehaviour 
{
	Transform headBone;
	Ball currentBall;
	Transform lookTransform;
	Quaternion lookAt;
	Game game;
	PlayerStateController player;

	
	void Start()
	{
		game = Game.Instance;
		headBone = transform.Find("Bip_TurboHub001/Bip_TurboSpine1/Bip_TurboSpine2/Bip_TurboSpine3/Bip_TurboHub002/Bip_TurboSpine/Bip_TurboHub004");
	}
	
	
	
	/// <summary>
	/// Runs after every Update and after animation is evaluated, so the turn added to the bone sits
	/// on top of this frame's animated pose.
	/// </summary>
	void LateUpdate()
	{
		// Nothing happens until the bone was found and the object has a parent; player is fetched
		// from the parent lazily, once.
		if (game == null || !headBone || !transform.parent) return;
		
		if (player == null)
			player = transform.parent.gameObject.GetComponent<PlayerStateController>();
		
		if (game.ball != null) 
		{
			currentBall = game.ball;
			if (currentBall.bUpInTheAir == true) 
			{
				lookTransform = currentBall.transform;
			} 
			else 
			{
				lookTransform = game.canasta;
			}
		} 
		else if ((currentBall != null) && currentBall.gameObject.activeSelf && (currentBall.bUpInTheAir == true)) 
		{
			// Reached only when the game has no main ball: keep tracking the remembered ball while
			// it is active and still airborne.
			lookTransform = currentBall.transform;
		} 
		else 
		{
			// No main ball and no remembered ball in flight, so search the balls for one that is
			// airborne.
			AssignLookTransform();
		}	
		
		if (lookTransform) 
		{
			Debug.DrawLine(headBone.position, lookTransform.position, Color.yellow);
			
			// lookAt persists across frames; with factor deltaTime*3 at 60 fps it moves about 0.05
			// of the way each frame, so the head eases rather than snaps.
			lookAt = Quaternion.Lerp(lookAt, Quaternion.LookRotation(lookTransform.position - headBone.position), Time.deltaTime* 3.0f);
			
			// DeltaAngle maps the 0..360 Euler value into -180..180 before clamping, e.g.
			// eulerAngles.x 350 gives DeltaAngle(0, -350) = 10, limiting pitch to ±10 degrees.
			float x = Mathf.Clamp(Mathf.DeltaAngle(0.0f, -lookAt.eulerAngles.x), -10, 10);
			
			// Yaw is body facing minus look yaw, e.g. body 90 and look 120 give -30, clamped to
			// -10.
			float y = Mathf.Clamp(Mathf.DeltaAngle(0.0f, transform.eulerAngles.y - lookAt.eulerAngles.y), -10, 10);
			
			if ((y != 0) && (x != 0))
				headBone.Rotate(y, 0.0f, x);

		}
		
	}
	
	
	/// <summary>
	/// The first airborne ball found wins; if none is airborne, currentBall and lookTransform keep
	/// their previous values. Outside THREE_POINT it returns early when the first Team1 player has
	/// no ball array.
	/// </summary>
	void AssignLookTransform()
	{

		if (game.gameType == Game.GAME_TYPE.THREE_POINT) 
		{
			bool nobody = false;
			bool done = false;
			
			for (int i=0; i<Game.Instance.carts.Length && !done; i++)
			{
				for (int j=0; j<Game.Instance.carts[i].GetRealBalls().Count; j++)
				{
					if ( Game.Instance.carts[i].GetRealBalls()[j].bUpInTheAir )
					{
						nobody = true;
						currentBall = Game.Instance.carts[i].GetRealBalls()[j];
						lookTransform = Game.Instance.carts[i].GetRealBalls()[j].transform;
						done = true;
						break;
					}
				}
			}
		}
		else {
			if (Game.Instance.Team1 [0].getBalls () == null) {
				return;
			}
			bool nobody = false;
			for (int i = 0; i < Game.Instance.Team1[0].getBalls ().Length; i++) {
				if (Game.Instance.Team1 [0].getBalls () [i].bUpInTheAir) {
					nobody = true;
					currentBall = Game.Instance.Team1 [0].getBalls () [i];
					lookTransform = Game.Instance.Team1 [0].getBalls () [i].transform;
					break;
				}
			}
		}
	}
}
