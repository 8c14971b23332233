/*
 * Drives one shot ball. Reset prepares it for the next shot: it clears the flags, makes the
 * rigidbody kinematic, rolls a random power-up and registers the ball for pausing. Update releases
 * the rigidbody once the ball has no parent and the game runs, plays sounds, shows the power
 * effects of its player and tracks a resting-near-hoop achievement. OnCollisionEnter sorts
 * contacts by collider name to play sounds, to mark a block or a miss on playerShot and to count
 * floor bounces. OnPause and OnResum freeze the rigidbody and restore its velocity.
 */
using UnityEngine;

public class Ball : MonoBehaviour, IPause
{
	public bool bActive;

	public int points;

	/// <summary>
	/// Reset sets it true, and any contact with the rim, board, floor or hands collider clears it,
	/// so it stays true only for a shot that touched none of them.
	/// </summary>
	public bool neta;

	public bool touchedBoard;

	public bool bUpInTheAir;

	public bool bShouldGivePowerup;

	public PlayerStateController playerShot;

	public PlayerStateController player;

	public int shotId;

	/// <summary>
	/// Reset sets this to 1; any value above 1.01 makes Update show the bonus material and effect.
	/// </summary>
	public float multPower;

	public GameObject fxFire;

	public GameObject fxBonus;

	public GameObject fxPrec;

	public GameObject fxRampage;

	public Material mat1;

	public Material matBonus;

	private AudioClip audio_floor_bounce;

	private AudioClip audio_aro_bounce;

	private AudioClip audio_tablero_bounce;

	private AudioClip audio_canasta_bounce;

	private AudioClip audio_player_bounce;

	private AudioClip audio_fire_ball;

	private AudioClip audio_aro_mate;

	/// <summary>
	/// Floor-bounce sound hysteresis for a kinematic ball: a sound plays when y falls below
	/// down_bounce, and the next one can play only after y has risen above up_bounce.
	/// </summary>
	private float down_bounce = 0.2f;

	private float up_bounce = 0.5f;

	private bool oneTimeBloc;

	[HideInInspector]
	public Material originalOrangeMat;

	private float timeOut = 0f;

	private int bounces;

	private bool has_bounced;

	private bool fire_started;

	/// <summary>
	/// Below -5 means not armed, above 0 means counting down, and 0 to -5 means done. Reset sets
	/// -10. The first frame the ball sits within 1 unit of the hoop at a speed under 0.1 sets it to
	/// 3, and the achievement fires after 3 seconds of such quiet frames. It then stays at or below
	/// 0 until the next Reset.
	/// </summary>
	private float timeQuietBall = 0f;

	private bool wasKinematic;

	private Vector3 lastVelocity;

	private void Awake()
	{
		originalOrangeMat = mat1;
		if (Game.isParket())
		{
			audio_floor_bounce = (AudioClip)Resources.Load("Audios/rebot pilota_terra parket");
		}
		else
		{
			audio_floor_bounce = (AudioClip)Resources.Load("Audios/rebot pilota_terra ciment");
		}
		audio_aro_bounce = (AudioClip)Resources.Load("Audios/rebot pilota_aro");
		audio_tablero_bounce = (AudioClip)Resources.Load("Audios/rebot pilota_tabler");
		audio_canasta_bounce = (AudioClip)Resources.Load("Audios/pilota_entra a l aro");
		audio_player_bounce = (AudioClip)Resources.Load("Audios/rebot player tap");
		audio_fire_ball = (AudioClip)Resources.Load("Audios/pilota de foc_foc");
		audio_aro_mate = (AudioClip)Resources.Load("Audios/aro_mate");
	}

	private void Update()
	{
		// In team one-on-one replays, the replay camera stops following the ball within 0.8 units
		// of canastaCheck and follows it otherwise.
		if (Game.instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
		{
			float distance = Vector3.Distance(base.transform.position, Game.instance.canastaCheck.transform.position);
			if (distance < 0.8f)
			{
				if (Game.instance.replay != null && Game.Instance.replay.isReplayOn && Game.Instance.cameraController.currentState is CameraTeamReplayState)
				{
					(Game.Instance.cameraController.currentState as CameraTeamReplayState).StopLookingAtBall(0f);
				}
			}
			else if (Game.instance.replay != null && Game.Instance.replay.isReplayOn && Game.Instance.cameraController.currentState is CameraTeamReplayState)
			{
				(Game.Instance.cameraController.currentState as CameraTeamReplayState).LookAtBall();
			}
		}
		// A kinematic ball turns dynamic only with no parent and the game unpaused, so a parented
		// ball stays kinematic.
		if (GetComponent<Rigidbody>().isKinematic && !Game.instance.isPaused && (transform.parent == null))
		{
			GetComponent<Rigidbody>().isKinematic = false;
		}
		if (!Game.instance.isPaused && !GetComponent<Rigidbody>().isKinematic)
		{
			Vector3 velocity = GetComponent<Rigidbody>().velocity;
			if (velocity.magnitude < 0.1f && Vector3.Distance(transform.position, Game.instance.canasta.position) < 1f)
			{
				if (timeQuietBall < -5f)
				{
					timeQuietBall = 3f;
				}
				else if (timeQuietBall > 0f)
				{
					timeQuietBall -= Time.deltaTime;
					if (timeQuietBall <= 0f)
					{
						God.logros.CompletarLogro("ACHIEVEMENT_ID_PLACEHOLDER");
					}
				}
			}
		}
		if (!fire_started && bShouldGivePowerup)
		{
			AudioSource.PlayClipAtPoint(audio_fire_ball, transform.position);
			fire_started = true;
		}
		// Every 5 seconds of dynamic time the ball gets an upward force of 100 in the default
		// force mode.
		if (!GetComponent<Rigidbody>().isKinematic)
		{
			timeOut -= Time.deltaTime;
			if (timeOut <= 0f)
			{
				timeOut = 5f;
				GetComponent<Rigidbody>().AddForce(Vector3.up * 100f);
			}
		}
		// Example: a kinematic ball dropping to y 0.15 plays one bounce sound, and no other plays
		// until it climbs above 0.5 and falls below 0.2 again.
		if (GetComponent<Rigidbody>().isKinematic)
		{
			if (has_bounced)
			{
				Vector3 position = transform.position;
				if (position.y > up_bounce)
				{
					has_bounced = false;
				}
			}
			else if (transform.position.y < down_bounce)
			{
				AudioSource.PlayClipAtPoint(audio_floor_bounce, transform.position);
				has_bounced = true;
			}
		}
		// Power visuals follow player, or playerShot when player is null, and are skipped in
		// three-point and team one-on-one games. No effect is switched on while fxFire is active.
		if (Game.Instance.gameType != Game.GAME_TYPE.THREE_POINT && Game.Instance.gameType != Game.GAME_TYPE.TEAM_ONE_VS_ONE)
		{
			PlayerStateController playerStateController = null;
			if (player != null)
			{
				playerStateController = player;
			}
			else if (playerShot != null)
			{
				playerStateController = playerShot;
			}
			if (playerStateController != null)
			{
				if (playerStateController.powerController.Powers[(int)EPowerType.P_BONUS_SCORE].IsActive || multPower > 1.01f)
				{
					if (!fxBonus.activeSelf && !fxFire.activeSelf)
					{
						fxBonus.SetActive(true);
					}
					GetComponent<Renderer>().material = matBonus;
				}
				else
				{
					GetComponent<Renderer>().material = mat1;
				}
				if (playerStateController.powerController.Powers[(int)EPowerType.P_PRECISION].IsActive && !fxPrec.activeSelf && !fxFire.activeSelf)
				{
					fxPrec.SetActive(true);
				}
				if (playerStateController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive && !fxRampage.activeSelf && !fxFire.activeSelf)
				{
					fxRampage.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Reads player, so player must be assigned first. The ball starts kinematic without
	/// interpolation until Update releases it.
	/// </summary>
	public void Reset()
	{
		multPower = 1f;
		timeQuietBall = -10f;
		touchedBoard = false;
		fire_started = false;
		timeOut = 5f;
		mat1 = Game.Instance.matBall;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Collider>().enabled = true;
		neta = true;
		playerShot = null;
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
		bActive = true;
		bUpInTheAir = false;
		oneTimeBloc = false;
		bounces = 0;
		bShouldGivePowerup = false;
		// Power-up balls are rolled only in solo non-three-point play with powers enabled, the
		// tutorial finished and a free slot. The chance is 1 in 4, or 1 in 20 while rampage is
		// active.
		if (!player.bTeamMode && Game.Instance.gameType != Game.GAME_TYPE.THREE_POINT && player.ghost != null && !player.ghost.isFilled && Game.Instance.powerUpsEnabled && God.instance.tutorial.status == Tutorial.ETutorialState.T_FINISHED && player.powerController.IsThereFreeSlot())
		{
			if (player.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive)
			{
				if (Random.Range(0, 20) == 0)
				{
					bShouldGivePowerup = true;
				}
			}
			else if (Random.Range(0, 4) == 0)
			{
				bShouldGivePowerup = true;
			}
		}
		if (fxFire)
		{
			fxFire.SetActive(false);
		}
		if (fxBonus)
		{
			fxBonus.SetActive(false);
		}
		if (fxPrec)
		{
			fxPrec.SetActive(false);
		}
		if (fxRampage)
		{
			fxRampage.SetActive(false);
		}
		// A rolled power-up counts as a fire ball except in RULETA, where fxFire is shown on every
		// ball without being counted.
		if (bShouldGivePowerup && Game.instance.gameType != Game.GAME_TYPE.RULETA)
		{
			player.numberFireBalls++;
		}
		if (bShouldGivePowerup || Game.Instance.gameType == Game.GAME_TYPE.RULETA)
		{
			if (fxFire)
			{
				fxFire.SetActive(true);
			}
		}
		// Adds the ball to pausableObjects only once, so repeated Resets never duplicate the
		// entry.
		if (!Game.Instance.pausableObjects.Contains(this))
		{
			Game.Instance.pausableObjects.Add(this);
		}
	}

	public void RemovePowerEffect()
	{
		if (fxFire)
		{
			fxFire.SetActive(false);
		}
		if (fxBonus)
		{
			fxBonus.SetActive(false);
		}
		if (fxPrec)
		{
			fxPrec.SetActive(false);
		}
		if (fxRampage)
		{
			fxRampage.SetActive(false);
		}
	}

	private void playAudio(string name, string check, AudioClip audio)
	{
		if (name.Contains(check) && audio != null)
		{
			AudioSource.PlayClipAtPoint(audio, transform.position);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// During a replay, a ball passing canastaCheck while the shooter's animator is in a state
		// tagged dunk plays the dunk rim sound and the rim animation; playerShot must be set here.
		if (other.gameObject.name == "canastaCheck" && Game.instance.replay != null && Game.instance.replay.isReplayOn && playerShot.animator.GetCurrentAnimatorStateInfo(0).IsTag("dunk"))
		{
			AudioSource.PlayClipAtPoint(audio_aro_mate, transform.position);
			Game.Instance.animatorAro.Play("movedunk", 0, 0f);
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other == null || !other.gameObject || other.collider == null)
		{
			return;
		}
		if (other.gameObject.tag == "tablero")
		{
			touchedBoard = true;
		}
		playAudio(other.collider.name, "Court", audio_floor_bounce);
		playAudio(other.collider.name, "floor", audio_floor_bounce);
		playAudio(other.collider.name, "aro", audio_aro_bounce);
		playAudio(other.collider.name, "tablerocollider", audio_tablero_bounce);
		playAudio(other.collider.name, "Player", audio_player_bounce);
		playAudio(other.collider.name, "HandsCollider", audio_player_bounce);
		// Replays still get contact sounds but leave shot state and scoring untouched.
		if (Game.Instance.replay != null && Game.Instance.replay.isReplayOn)
		{
			return;
		}
		// A hands collider hit counts as a block once per shot. The shooter's streaks and
		// multiplier reset, and the ball is pushed back with 50 and sideways with 60 to a random
		// side. Its vertical speed is then zeroed and an upward force of 40 lifts it.
		if (playerShot != null && !oneTimeBloc && other.gameObject.name == "HandsCollider")
		{
			playerShot.didError = true;
			oneTimeBloc = true;
			neta = false;
			playerShot.mumberConsecutiveClean = 0;
			playerShot.numberConsecutiveShots = 0;
			playerShot.numberPointsConsecutive = 0;
			playerShot.multiplier = 1f;
			if (GetComponent<Rigidbody>() != null)
			{
				GetComponent<Rigidbody>().AddForce(-playerShot.transform.forward * 50f + ((Random.Range(0, 2) != 0) ? (-1f) : 1f) * playerShot.transform.right * 60f);
				Vector3 velocity = GetComponent<Rigidbody>().velocity;
				velocity.y = 0f;
				GetComponent<Rigidbody>().velocity = velocity;
				GetComponent<Rigidbody>().AddForce(Vector3.up * 40f);
			}
			if (Game.instance.cameraController.currentState is CameraTeamShootingState)
			{
				(Game.Instance.cameraController.currentState as CameraTeamShootingState).Block();
			}
		}
		if (other.collider.name.Contains("aro") || other.collider.name.Contains("tablerocollider"))
		{
			neta = false;
		}
		// The first floor contact of an active ball fails the shot. In solo play the ball is then
		// deactivated, so later contacts do not fail it again. The second floor bounce stops
		// replay recording.
		if (playerShot != null && (other.collider.name.Contains("Court") || other.collider.name.Contains("floor")))
		{
			if (bActive)
			{
				playerShot.didError = true;
				neta = false;
				playerShot.multiplier = 1f;
				playerShot.mumberConsecutiveClean = 0;
				playerShot.numberConsecutiveShots = 0;
				playerShot.numberPointsConsecutive = 0;
				playerShot.ShotFail();
			}
			if (!playerShot.bTeamMode)
			{
				RemovePowerEffect();
				bActive = false;
			}
			bounces++;
			if (bounces == 2 && Game.instance.replay != null)
			{
				Game.Instance.replay.StopRecording();
			}
			bUpInTheAir = false;
		}
		if (playerShot != null && !playerShot.bTeamMode && (other.collider.name.Contains("Court") || other.collider.name.Contains("floor")))
		{
			bUpInTheAir = false;
			if (bActive)
			{
				playerShot.didError = true;
				neta = false;
				playerShot.multiplier = 1f;
				playerShot.mumberConsecutiveClean = 0;
				playerShot.numberConsecutiveShots = 0;
				playerShot.numberPointsConsecutive = 0;
				playerShot.ShotFail();
			}
			// In solo play the second floor bounce hides the ball.
			if (bounces == 2)
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Saves velocity and kinematic state, then freezes the ball.
	/// </summary>
	public void OnPause()
	{
		lastVelocity = GetComponent<Rigidbody>().velocity;
		wasKinematic = GetComponent<Rigidbody>().isKinematic;
		GetComponent<Rigidbody>().isKinematic = true;
	}

	/// <summary>
	/// The saved velocity is restored only to a dynamic ball.
	/// </summary>
	public void OnResum()
	{
		GetComponent<Rigidbody>().isKinematic = wasKinematic;
		if (!GetComponent<Rigidbody>().isKinematic)
		{
			GetComponent<Rigidbody>().velocity = lastVelocity;
		}
	}
}
