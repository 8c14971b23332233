/*
 * Drives one crowd member. At start it plays a random clip from animationCandidates and subscribes
 * to the player's score, fail, dunk and streak events, which set crowd triggers, some after a
 * short random delay. Each LateUpdate turns the head bone toward a ball in flight, or else toward
 * the first Team1 player, then sets animator speed from pause, bullet time and timeScale, and from
 * time to time sets a talk trigger. Every reaction clears all six crowd triggers before setting
 * one, so only the newest reaction stays queued. With no candidates, Start returns early, game
 * stays null and the spectator never reacts.
 */
using UnityEngine;

public class SpectatorController : MonoBehaviour {

	public string[] animationCandidates;
	public enum ETalkDirection {
		LEFT,
		RIGHT,
		BOTH,
		NONE
	}
	public ETalkDirection talkDirection = ETalkDirection.BOTH;
	private float baseTimeTalkDelay = 15.0f;
	private float lastTimeTalk = 0.0f;
	private Transform headBone;
	private Animator animator;
	private Game game;
	private Ball currentBall;
	private Transform lookTransform;
	private Quaternion lookAt = new Quaternion(0, 0, 0, 0);
	private AudioClip player_clap_hands;
	
	// Use this for initialization
	void Start () {
		player_clap_hands = (AudioClip) Resources.Load ("Audios/clap_hands");
		animator = GetComponent<Animator> ();
		if (animationCandidates == null || animationCandidates.Length == 0) {
			return;
		}
		// The first talk needs Time.time - 15 to reach 15 plus an offset of -5 to 10, so it comes
		// somewhere between 25 and 40 seconds in.
		lastTimeTalk = baseTimeTalkDelay;
		game = Game.Instance;
		animator.Play(animationCandidates[Random.Range(0, animationCandidates.Length)]);
		// If this bone path is not found, headBone stays null and head turning is skipped, but
		// animation speed and talking still run.
		headBone = transform.Find ("Bip_TurboHub001/Bip_TurboSpine1/Bip_TurboSpine2/Bip_TurboSpine3/Bip_TurboHub002/Bip_TurboSpine/Bip_TurboHub004");
		OnEnable();
	}
	
	// Start hooks the events the first time, through here; an enable after OnDisable hooks them again.
	void OnEnable () {
		if (game != null) {
			PlayerStateController.eOnScored += OnPlayerScored;
			PlayerStateController.eOnFail += OnPlayerFail;
			PlayerStateController.eOnDunk += Hurray;
			PlayerStateController.eOnConsecutiveShots += Hurray;
		}
	}

	/// <summary>
	/// Removing a handler that was never added does nothing in C#, so unsubscribing does not depend
	/// on game being set.
	/// </summary>
	void OnDisable () {
		PlayerStateController.eOnScored -= OnPlayerScored;
		PlayerStateController.eOnFail -= OnPlayerFail;
		PlayerStateController.eOnDunk -= Hurray;
		PlayerStateController.eOnConsecutiveShots -= Hurray;
	}
	
	/// <summary>
	/// LateUpdate runs after the Animator has written this frame's pose, so the Rotate below is
	/// applied on top of the animated head.
	/// </summary>
	void LateUpdate( )
	{
	    if (game == null) {
			return;
		}
		if ( headBone != null )
		{
			// Look target order: the game's current ball, then the last tracked ball while it is
			// active and in the air, then a search through AssignLookTransform.
			if (game.ball != null) {
				lookTransform = game.ball.transform;
				currentBall = game.ball;
			} else if (currentBall != null && currentBall.gameObject.activeSelf && currentBall.bUpInTheAir) {
				lookTransform = currentBall.transform;
			} else {
				AssignLookTransform();
			}
			// While the current state is tagged talk, the head is left to the animation.
			if (lookTransform != null && animator != null && !animator.GetCurrentAnimatorStateInfo(0).IsTag("talk")) {
				Debug.DrawLine(headBone.position, lookTransform.position, Color.yellow);
				// Eases toward a point one unit above the target at a rate of 4 per second, so the
				// head does not snap.
				lookAt = Quaternion.Lerp(lookAt, Quaternion.LookRotation(lookTransform.position  + Vector3.up - headBone.position ), Time.deltaTime * 4);
           		// Pitch is limited to -20..30 degrees; DeltaAngle maps eulerAngles (0..360) into
           		// -180..180 first, e.g. 350 becomes -10.
           		float targetAngleX = Mathf.Clamp(Mathf.DeltaAngle( 0, -lookAt.eulerAngles.x), -20.0f, 30.0f);
           		// Yaw is taken relative to the body's facing, e.g. body 90 and look 120 give -30,
           		// and is limited to ±50 degrees.
           		float targetAngleY = Mathf.Clamp(Mathf.DeltaAngle( 0, transform.eulerAngles.y - lookAt.eulerAngles.y), -50.0f, 50.0f);  
           		// If either angle is exactly zero, the head is not turned this frame.
           		if (targetAngleY != 0 && targetAngleX != 0) {
           			headBone.Rotate(targetAngleY, 0, targetAngleX);
           		}
       		}
       	}
       	if (game.isPaused) {
       		animator.speed = 0;
       	} else {
       		float animSpeed;
       		// Reads the first Team1 player's bullet-time power, so Team1[0] and its powers must
       		// exist while not paused.
       		if (Game.Instance.Team1[0].powerController.Powers[(int)EPowerType.P_BULLETTIME].IsActive) {
       			animSpeed = 0.1f;
       		} else {
       			animSpeed = 1.0f;
       		}
       		// Dividing by timeScale keeps the crowd at normal speed during slow motion, e.g.
       		// 1.0/0.25 gives animator speed 4; the 0.1 case slows them while the first player's
       		// bullet time is active.
       		animator.speed = animSpeed/Time.timeScale;
       	}
       	// The random offset is drawn again every frame, so the wait ends between 10 and 25 seconds
       	// after the last talk.
       	if (animator != null && talkDirection != ETalkDirection.NONE && Time.time - lastTimeTalk >= baseTimeTalkDelay + Random.Range(-5.0f, 10.0f)) {
			lastTimeTalk = Time.time;
			animator.ResetTrigger("talkLeft");
			animator.ResetTrigger("talkRight");
			animator.ResetTrigger("bored");
			animator.ResetTrigger("celebrate2");
			animator.ResetTrigger("celebrate");
			animator.ResetTrigger("boo");
			if (talkDirection == ETalkDirection.LEFT) {
				animator.SetTrigger("talkLeft");
			} else if (talkDirection == ETalkDirection.RIGHT) {
				animator.SetTrigger("talkRight");
			} else if (Random.Range(0, 2) == 0) {
				animator.SetTrigger("talkLeft");
			} else {
				animator.SetTrigger("talkRight");
			}
		}
	}

	/// <summary>
	/// Finds a ball in the air to look at and records it in currentBall, so LateUpdate can keep
	/// following it while it flies; with none in the air it looks at the first Team1 player.
	/// </summary>
	private void AssignLookTransform() {
		if (game.gameType == Game.GAME_TYPE.THREE_POINT) {
			bool isBallInAir = false;
			bool ballFound = false;
			// break only leaves the inner loop, so ballFound is what stops the scan over carts
			// after the first airborne ball.
			for (int cart = 0; cart < Game.Instance.carts.Length && !ballFound; cart++) {
				for (int ball = 0; ball < Game.Instance.carts[cart].GetRealBalls().Count; ball++) {
					if (Game.Instance.carts[cart].GetRealBalls()[ball].bUpInTheAir) {
						isBallInAir = true;
						currentBall = Game.Instance.carts[cart].GetRealBalls()[ball];
						lookTransform = Game.Instance.carts[cart].GetRealBalls()[ball].transform;
						ballFound = true;
						break;
					}
				}
			}
			if (!isBallInAir) {
				lookTransform = Game.Instance.Team1[0].transform;
			}
		} else {
			// With no ball array, lookTransform keeps whatever it held from earlier frames.
			if (Game.Instance.Team1[0].getBalls() == null) return;
			
			bool isBallInAir = false;
			for (int ball = 0; ball < Game.Instance.Team1[0].getBalls().Length; ball++) {
				if (Game.Instance.Team1[0].getBalls()[ball].bUpInTheAir) {
					isBallInAir = true;
					currentBall = Game.Instance.Team1[0].getBalls()[ball];
					lookTransform = Game.Instance.Team1[0].getBalls()[ball].transform;
					break;
				}
			}
			if (! isBallInAir) {
				lookTransform = Game.Instance.Team1[0].transform;
			}
		}
	}
	
	private void OnPlayerFail() {
		// Cancelling first means a run of fails leaves at most one pending Boo.
		CancelInvoke("Boo");
		if (Random.Range(0,2) == 0)
		{
			// Half the time, this spectator reacts after up to 0.4 s, so the crowd does not
			// respond in unison.
			Invoke("Boo", Random.Range(0.0f, 0.4f));
		}
	}
	
	private void OnPlayerScored(int n) {
		CancelInvoke("Celebrate");
		// Odds are one in |3-n|, and a range of width 0 or 1 always gives 0: n = 3 or 2 always
		// celebrates, n = 1 half the time, n = 0 one time in three.
		if (Random.Range(0,Mathf.Abs(3-n)) == 0)
		{
			Invoke("Celebrate", Random.Range(0.0f, 0.6f));
		}
	}
	
	private void Boo() {
		animator.ResetTrigger("talkLeft");
		animator.ResetTrigger("talkRight");
		animator.ResetTrigger("bored");
		animator.ResetTrigger("celebrate2");
		animator.ResetTrigger("celebrate");
		animator.ResetTrigger("boo");
		// One time in three, boo; otherwise, bored.
		if (Random.Range(0,3) == 0) {
			animator.SetTrigger("boo");
		} else {
			animator.SetTrigger("bored");
		}
	}
	
	/// <summary>
	/// Set right away and with no random chance, for dunks and consecutive-shot streaks.
	/// </summary>
	private void Hurray() {
		animator.ResetTrigger("talkLeft");
		animator.ResetTrigger("talkRight");
		animator.ResetTrigger("bored");
		animator.ResetTrigger("celebrate2");
		animator.ResetTrigger("celebrate");
		animator.ResetTrigger("boo");
		animator.SetTrigger("celebrate2");
	}
	
	private void Celebrate() {
		animator.ResetTrigger("talkLeft");
		animator.ResetTrigger("talkRight");
		animator.ResetTrigger("bored");
		animator.ResetTrigger("celebrate2");
		animator.ResetTrigger("celebrate");
		animator.ResetTrigger("boo");
		animator.SetTrigger("celebrate");
	}

	/// <summary>
	/// Plays the clap clip once at this spectator's position, on a temporary audio source.
	/// </summary>
	public void ClapHands() {
		AudioSource.PlayClipAtPoint (player_clap_hands, this.transform.position);
	}
}
