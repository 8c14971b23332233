/*
 * Drives one basketball player's 3D model as a state machine. Initialize chooses the player data,
 * customizes the model, registers one state object per EPlayerState (some chosen by game type),
 * builds a ball pool and sets move speed; SetInitialState and then ChangeState switch the active
 * state, whose OnUpdate runs each time StepUpdate is called. Ball handling moves a Ball between
 * the hand bone and physics, and AddScoreToTeam turns a made basket into points, streaks,
 * achievements and static events. A replayed multiplayer opponent is driven by recorded ghost
 * events in StepUpdate, while the controlled player records its own results. Initialize must run
 * before any other call, since the state table, pool and hand bone are created there.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// Player 3D model state controller.
/// Changes states based on available state list
/// </summary>
public class PlayerStateController : MonoBehaviour
{
    /// <summary>
    /// Key of the active state; ChangeState and SetInitialState keep it in step with currentState,
    /// and CanShoot, setIdle, EndGame and the release event read it.
    /// </summary>
    [Header("States")]
    public EPlayerState currentStateEnum;
    /// <summary>
    /// Holds the state left by the last ChangeState; after SetInitialState it equals the current
    /// state.
    /// </summary>
    public EPlayerState previousStateEnum;
    /// <summary>
    /// Set at the start of ChangeState, before the old state's OnExitState runs, so during that
    /// exit it already names the state being entered.
    /// </summary>
    public EPlayerState futureStateEnum;
    public EPlayerState initialState;

    [Header("References")]
    [Header("Anim speed (1->normal)")]
    public CustomizePlayer customizer = null;
    /// <summary>
    /// Supplies the ball's launch velocity through CalculateVelocity when the release animation
    /// event fires.
    /// </summary>
    public InputDetection input = null;
    public Transform canasta = null; // temporal canasta reference
    public ParticleSystem aura = null; //aura particle system for when you have fireball

    [Header("Units / sec")]
    public float MoveSpeed = 1.0f;
    public float walkSpeed = 2.0f;
    public float RotationSpeed = 1.0f;
    /// <summary>
    /// For a non-controlled player in a game with match data, Initialize overwrites this with the
    /// player data's IAValue.
    /// </summary>
    public int difficultyIA = 10;

    [HideInInspector]
    public string name = string.Empty;
    public Animator animator;
    public PowerStateController powerController;
    public bool isControlled;
    public InputManager inputManager;

    /*ANIM*/
    public RuntimeAnimatorController runtimeController;


    /*LOGROS*/

    public int availableShots;
    /// <summary>
    /// shotsFired counts release events that had a ball in hand; shotsIn counts made baskets,
    /// including ones replayed from ghost events. EndGame compares the two.
    /// </summary>
    public int shotsFired;
    public int shotsIn;

    [Header("Powers Debug")]
    public bool activateBulletTime;
    public bool activateTeleport;
    public bool activateRampage;
    public bool activateBonus;
    public bool activatePrecision;
    public bool activateFreeThrow;

    /// <summary>
    /// Comes from Initialize; when set, no ball pool is built and each made basket asks the
    /// TeamGameState for a delayed replay.
    /// </summary>
    [HideInInspector]
    [Space(2)]
    public bool bTeamMode;
    /// <summary>
    /// goWalk, lookAt and goShoot are written by GoTo together with the private destination and
    /// instant flag, just before the running state is entered.
    /// </summary>
    [HideInInspector]
    public bool goWalk;
    [HideInInspector]
    public Vector3 lookAt;
    [HideInInspector]
    public bool goShoot;
    [HideInInspector]
    public bool willScore;
    /// <summary>
    /// While true, the release animation event keeps the current state instead of moving to
    /// PS_SHOOTING_WAITING; Shoot sets it.
    /// </summary>
    [HideInInspector]
    public bool isCutscene;
    /// <summary>
    /// Grows by the awarded points in AddScoreToTeam, or by the recorded points for a replayed
    /// ghost; EndGame's low-score achievement reads it.
    /// </summary>
    public int score;
    [HideInInspector]
    public iAVersusController iaController;

    [HideInInspector]
    public bool didError;

    /// <summary>
    /// Hand bone that held balls are parented to; taken from the customizer in Initialize, so it is
    /// null before that.
    /// </summary>
    private Transform _ballBone;

    /// <summary>
    /// Active state object; null until SetInitialState succeeds, and while null StepUpdate and the
    /// collision handlers do nothing.
    /// </summary>
    private BasePlayerState currentState = null;
    /// <summary>
    /// Maps each EPlayerState to its state object; filled in Initialize, so ChangeState works only
    /// after Initialize and only for keys added there.
    /// </summary>
    private Hashtable stateList;
    /// <summary>
    /// Pool of this player's balls reused by GetBall; null in team mode and in the three-point
    /// game, where balls come from GiveBall or the carts.
    /// </summary>
    private List<Ball> balls;
    /// <summary>
    /// Ball in the hand; set by GetBall, GiveBall and GrabNextBall and cleared on release, drop or
    /// dunk.
    /// </summary>
    private Ball currentBall = null;

    [HideInInspector]
    public PlayerStateController playerDefending;

    /// <summary>
    /// Set true by GetBall even when no ball can be returned; cleared by every release, drop or
    /// dunk.
    /// </summary>
    [HideInInspector]
    public bool hasBall = false;
    [HideInInspector]
    public int team = 0;
    [HideInInspector]
    public float lastFallTime = -1.0f;
    /// <summary>
    /// Set only by EndGame; once true, ChangeState and GoTo return at once and a basket counted in
    /// a timed game becomes a buzzer beater.
    /// </summary>
    public bool end = false;
    [HideInInspector]
    public bool playerBounced = false;
    [HideInInspector]
    public bool newPossession = false;
    [HideInInspector]
    public bool playerIsBouncing = false;

    [HideInInspector]
    public PositionData currentPos = null;

    [HideInInspector]
    public bool shouldResetCoverJump = false;

    [HideInInspector]
    public bool instantTransition;

    /// <summary>
    /// Index into Game.Instance.carts for GrabNextBall and the fixed-camera choice in ChangeCam3P,
    /// where 0 to 3 pick named cameras and any higher value picks the last one.
    /// </summary>
    [HideInInspector]
    public int currentCart = 0;

    [HideInInspector]
    public int currentIndexPos = 0;

    [HideInInspector]
    public int goToBasketDir = 0;

    [HideInInspector]
    public int numPowersUsed = 0;

    /// <summary>
    /// Last ball released by a shot; it outlives currentBall, which is cleared at release, so
    /// ChangeCam3P can still aim at it.
    /// </summary>
    [HideInInspector]
    public Ball ballShot = null;

    //LOGROS

    [HideInInspector]
    public int maxConsecutiveShots = 0;

    [HideInInspector]
    public int maxConsecutivePoints = 0;

    /// <summary>
    /// Current run of made baskets; AddScoreToTeam raises it and derives the score multiplier from
    /// it, and a replayed ghost shot with no recorded result resets it to 0.
    /// </summary>
    [HideInInspector]
    public int numberConsecutiveShots = 0;

    /// <summary>
    /// Points gathered over the current run; maxConsecutivePoints keeps the highest value it
    /// reaches.
    /// </summary>
    [HideInInspector]
    public int numberPointsConsecutive = 0;

    [HideInInspector]
    public int numberMoves = 0;

    [HideInInspector]
    public int handBouncing = -1; //-1 none; 0 left; 1 right;

    /// <summary>
    /// Chooses which force DropBallFromDunk applies to the ball.
    /// </summary>
    [HideInInspector]
    public bool dunkWillScore = false;

    [HideInInspector]
    public bool isDunkMinigame = false;

    /// <summary>
    /// Streak multiplier of the latest basket, recomputed on every call to AddScoreToTeam.
    /// </summary>
    [HideInInspector]
    public float multiplier = 1.0f;

    /// <summary>
    /// Copied into each ball as multPower at release, so a basket is scored with the value in
    /// effect when the ball left the hand.
    /// </summary>
    [HideInInspector]
    public float multiplicadorPower = 1.0f;

    /// <summary>
    /// For a replayed ghost shot, tells whether the recording holds a result for that shot.
    /// </summary>
    [HideInInspector]
    public bool ghostShotWillScore = false;

    /// <summary>
    /// Next ghost event to replay; StepUpdate applies it once the game time reaches its time and
    /// then fetches the following one. Null when nothing is being replayed.
    /// </summary>
    [HideInInspector]
    public GhostEventData nextGhostEvent = null;

    /// <summary>
    /// Incremented for every ball handed out by GetBall or GiveBall and copied into the ball's
    /// shotId, which links a recorded shot to its recorded result.
    /// </summary>
    [HideInInspector]
    public int ballID = 0;

    [HideInInspector]
    public int numDunks = 0;
    [HideInInspector]
    public int num2Shots = 0;
    [HideInInspector]
    public int num3Shots = 0;
    /// <summary>
    /// shots2 and shots3 are compared at EndGame with num2Shots and num3Shots for the
    /// all-two-pointers and all-three-pointers achievements.
    /// </summary>
    [HideInInspector]
    public int shots2 = 0;
    [HideInInspector]
    public int shots3 = 0;
    [HideInInspector]
    public Camera cameraEnd = null;

    [HideInInspector]
    public int numFreeThrows = 0;

    [HideInInspector]
    public int numberFireBalls = 0;
    /// <summary>
    /// Made baskets with a ball flagged bShouldGivePowerup; EndGame compares it with
    /// numberFireBalls.
    /// </summary>
    [HideInInspector]
    public int numberFireBallsIN = 0;

    [HideInInspector]
    public bool buzzBeater = false;

    /// <summary>
    /// Run of clean baskets (ball.neta); a basket that is not clean resets it to 0, and reaching 3,
    /// 6 or 9 unlocks an achievement.
    /// </summary>
    [HideInInspector]
    public int mumberConsecutiveClean = 0;

    /// <summary>
    /// True while this player's collider overlaps a trigger named ZoneTrigger.
    /// </summary>
    public bool inZone = false;

    //copy model list
    public PlayerModel[] modelCopy;

    private Vector3 destinyPos;
    private bool instant = false;
    private AudioClip player_shoot_normal = null;
    private AudioClip player_shoot_fire = null;
    private AudioClip audio_clean_ball = null;
    private AudioClip audio_end_game = null;
    private AudioClip audio_aro_mate = null;

    /// <summary>
    /// Recording or playback of this player's actions: the controlled player and offline opponents
    /// get a fresh GhostData to record into, while a multiplayer opponent gets the match's
    /// recording, marked isFilled, which is replayed.
    /// </summary>
    public GhostData ghost = null;
    private Player playerData = null;
    public Skills skills;
    /// <summary>
    /// Ball prefab, loaded together with the pool; GetBall uses it to grow the pool when every
    /// pooled ball is active.
    /// </summary>
    private UnityEngine.Object prefab;

    /// <summary>
    /// called when we scored
    /// </summary>
    public static event System.Action<int> eOnScored;

    /// <summary>
    /// when we fail
    /// </summary>
    public static event System.Action eOnFail;

    /// <summary>
    /// These events are static, so subscribers hear from every instance; eOnDunk is raised when a
    /// controlled player's dunk goes into the scoring branch.
    /// </summary>
    public static event System.Action eOnDunk;

    //active when we score 3 shots in a row
    public static event System.Action eOnConsecutiveShots;


    public Transform ballBone
    {
        get { return _ballBone; }
    }

    public Ball CurrentBall
    {
        get { return currentBall; }
    }

    public Vector3 DestinyPos
    {
        get { return destinyPos; }
    }

    public bool Instant
    {
        get { return instant; }
    }

	/// <summary>
	/// Returns a new array built from the pool, so callers cannot change the list itself; null when
	/// no pool was built.
	/// </summary>
	public Ball[] getBalls()
	{
		if(balls == null)
			return null;

		return balls.ToArray();
	}

    public BasePlayerState CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// Places the defender 1.5 units from the attacker toward the basket on the flattened line,
    /// facing away from the basket and so toward the attacker. Example: attacker at (0,0,0), basket
    /// at (0,3,10): the direction is (0,0,10), the defender goes to (0,0,1.5) and faces -z.
    /// currentPos is cleared because this spot is not a PositionData slot.
    /// </summary>
    public void SetToDefensePositionFromAttacker(PositionData attacker)
    {
        currentPos = null;
        Vector3 dirToCanasta = Game.Instance.canasta.transform.position - attacker.transform.position;
        dirToCanasta.y = 0.0f;
        
        transform.position = attacker.transform.position + dirToCanasta.normalized * 1.5f;
        transform.rotation = Quaternion.LookRotation(-dirToCanasta.normalized);
    }

    /// <summary>
    /// Copies the slot's position and rotation and remembers the slot in currentPos.
    /// </summary>
    public void SetToPosition(PositionData p)
    {
        currentPos = p;
        transform.position = p.transform.position;
        transform.rotation = p.transform.rotation;
    }

    /// <summary>
    /// initialize player
    /// </summary>
    public void Initialize(int _team, bool teamMode = false)
    {
        // Clips are loaded on every Initialize; a missing resource leaves the field null because
        // of the as cast.
        audio_end_game = Resources.Load("Audios/buzzer") as AudioClip;
        player_shoot_normal = Resources.Load("Audios/pilota_llencar") as AudioClip;
        player_shoot_fire = Resources.Load("Audios/pilota de foc_llencar pilota") as AudioClip;
        audio_clean_ball = Resources.Load("Audios/destello_pilota entra neta") as AudioClip;
        audio_aro_mate = Resources.Load("Audios/aro_mate") as AudioClip;
        bTeamMode = teamMode;
        // Needs a child named CameraEnd carrying a Camera component.
        cameraEnd = transform.FindChild("CameraEnd").GetComponent<Camera>();
        buzzBeater = false;
        numberFireBalls = 0;
        numberFireBallsIN = 0;
        numDunks = 0;
        num2Shots = 0;
        num3Shots = 0;
        numFreeThrows = 0;
		ballID = 0;
        end = false;
        didError = false;

        // Player data comes from one of three sources: the user's first team player in RULETA, a
        // default Player with the first three power-ups when there is no match data, or the
        // match's controlled or enemy player.
        if(Game.instance.gameType == Game.GAME_TYPE.RULETA)
        {
            playerData = God.usuari.userTeam.players[0];
            customizer.Customize(playerData);
            skills = customizer.GetSkills(playerData);
        }
        else
        if (Game.Instance.matchData == null)
        {
            customizer.Customize(null);
            skills = customizer.GetSkills(null);

            playerData = new Player();
            playerData.activePowers = new PowerUp[3];
            playerData.activePowers[0] = PowerUpData.powerUps[0];
            playerData.activePowers[1] = PowerUpData.powerUps[1];
            playerData.activePowers[2] = PowerUpData.powerUps[2];
        }
        else
        {
            playerData = isControlled ? Game.Instance.matchData.ControllerPlayer : Game.Instance.matchData.EnemyPlayer;

            nextGhostEvent = null;

            // The controlled player always records into a fresh GhostData; an opponent replays the
            // match ghost only in a multiplayer game that has one, and its first event is fetched
            // now.
            if (isControlled)
                ghost = new GhostData();
            else
            {
                if (Game.Instance.matchData.Ghost != null && Game.instance.matchData.GameType == MatchData.EGameType.Multiplayer)
                {
                    ghost = Game.Instance.matchData.Ghost;
                    ghost.isFilled = true;
                    nextGhostEvent = ghost.GetNextEvent();
                }
                else
                    ghost = new GhostData();
            }
            if(!isControlled)
            {
                difficultyIA = playerData.IAValue;
            }

            customizer.Customize(playerData);
            skills = customizer.GetSkills(playerData);
        }

		// Only the controlled player in a match loads the ball material, named after the avatar's
		// ball item; that player's balls then take it from Game.Instance.matBall.
		if(isControlled && Game.Instance.matchData!=null)
		Game.Instance.matBall = Resources.Load("Materials Ball/"+God.itemCollection.findById(Game.Instance.matchData.ControllerPlayer.avatar.ball).Name+"_m_small") as Material;
		// The animator comes from the customized model, so Customize must already have run; the
		// model also gets a link back to this controller.
		animator = customizer.Model.animator;
        customizer.Model.playerController = this;
        
        // The controlled player reads the saved hand setting (default 1) and is right-handed when
        // it equals 1; other players are always right-handed.
        if (isControlled == true)
        {
            int value = PlayerPrefs.GetInt("hand_isleft", 1);
            animator.SetBool("isRightHanded", value == 1);
        }
        else
            animator.SetBool("isRightHanded", true);

        // Four unparented copies of the model are built and linked to this player's animator
        // through Init; SetOneGhostModel later starts SetGhostEffect on one of them.
        int numCopy = 4;
        modelCopy = new PlayerModel[numCopy];

        for (int i = 0; i < numCopy; ++i)
        {
            GameObject objCopy = (GameObject)Instantiate(customizer.Model.gameObject);
            objCopy.name = "ModelCopy";
            objCopy.transform.SetParent(null);
            modelCopy[i] = objCopy.GetComponent<PlayerModel>();
            modelCopy[i].Init(animator);
        }


        // Counters and streaks are reset so a repeated Initialize starts the game from zero.
        _ballBone = customizer.GetBallBone();
        currentIndexPos = 0;
        currentCart = 0;
        numPowersUsed = 0;
        handBouncing = -1;
        mumberConsecutiveClean = 0;
        maxConsecutiveShots = 0;
        numberConsecutiveShots = 0;
        numberPointsConsecutive = 0;
        maxConsecutivePoints = 0;
        shots2 = 0;
        shots3 = 0;
        multiplier = 1.0f;
        multiplicadorPower = 1.0f;
        numberMoves = 0;
        team = _team;
        playerBounced = false;
        playerIsBouncing = false;
        // A new table is made on each Initialize; every key is added once, which matters because
        // Hashtable.Add throws on a duplicate key.
        stateList = new Hashtable();

        // Three slots have variants by game type: waiting-to-shoot in THREE_POINT, shooting in
        // TEAM_ONE_VS_ONE, and shooting-wait in both of those.
        if(Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
        {
            stateList.Add(EPlayerState.PS_WAITING_TO_SHOOT, new PlayerWaitingToShoot(this));
            // In the three-point game the player's collider is disabled, so collision and trigger
            // callbacks stop reaching the states.
            GetComponent<Collider>().enabled = false;
        }
        else
        {
            stateList.Add(EPlayerState.PS_WAITING_TO_SHOOT, new PlayerWaitingState(this));
        }

        if (Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
        {
            stateList.Add(EPlayerState.PS_SHOOTING, new PlayerTeamShootingState(this));
        }
        else
        {
            stateList.Add(EPlayerState.PS_SHOOTING, new PlayerShootingState(this));
        }
        stateList.Add(EPlayerState.PS_RUNNING, new PlayerRunningState(this));
        stateList.Add(EPlayerState.PS_COVERING, new PlayerCoveringState(this));

        if (Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
        {
            stateList.Add(EPlayerState.PS_SHOOTING_WAITING, new PlayerTeamShootingWaitState(this));
        }
        else if (Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
        {
            stateList.Add(EPlayerState.PS_SHOOTING_WAITING, new Player3PShootingWait(this));
        }
        else
        {
            stateList.Add(EPlayerState.PS_SHOOTING_WAITING, new PlayerShootingWaitState(this));
        }
        
        stateList.Add(EPlayerState.PS_LOOSE, new PlayerLooseState(this));
        stateList.Add(EPlayerState.PS_WIN_CELEBRATION, new PlayerWinCelebrationState(this));
        stateList.Add(EPlayerState.PS_IDLE_NO_BALL, new PlayerIdleNoBallState(this));
        stateList.Add(EPlayerState.PS_IDLE_BOUNCE_BALL, new PlayerIdleBounceBallState(this));
        stateList.Add(EPlayerState.PS_IDLE_SPINBALL, new PlayerIdleSpinBallState(this));
        stateList.Add(EPlayerState.PS_IDLE_UNDER_LEGS, new PlayerIdleUnderLegsState(this));
       
        /*team states*/
        stateList.Add(EPlayerState.PS_TEAM_MODE_IDLE_BALL, new PlayerIdleBallState(this));
        stateList.Add(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK, new PlayerJumpBlockState(this));
        stateList.Add(EPlayerState.PS_TEAM_MODE_GOTO_BASKET, new PlayerGoToBasketState(this));
        stateList.Add(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL, new PlayerHitAndFallState(this));
        stateList.Add(EPlayerState.PS_TEAM_MODE_FIGHT_FOR_BALL, new PlayerFightForBallState(this));
        stateList.Add(EPlayerState.PS_TEAM_FALL, new PlayerFallState(this));
        stateList.Add(EPlayerState.PS_TEAM_FALL_BACK, new PlayerFallBackState(this));
        stateList.Add(EPlayerState.PS_TEAM_FAINT, new PlayerFaintState(this));
        stateList.Add(EPlayerState.PS_TEAM_IDLE_BOUNCING, new PlayerIdleBallBouncingState(this));
        stateList.Add(EPlayerState.PS_TEAM_HOLD, new PlayerHoldPositionState(this));
        stateList.Add(EPlayerState.PS_TEAM_DUNK, new PlayerDunkState(this));
        stateList.Add(EPlayerState.PS_TEAM_ANTICIPATE_LEFT, new PlayerAnticipateLeft(this));
        stateList.Add(EPlayerState.PS_TEAM_ANTICIPATE_RIGHT, new PlayerAnticipateRight(this));
        stateList.Add(EPlayerState.PS_TEAM_INTRO_ATTACK, new PlayerStartAttackState(this));
        stateList.Add(EPlayerState.PS_TEAM_INTRO_DEFENSE, new PlayerStartDefenseState(this));

        stateList.Add(EPlayerState.PS_3P_WAIT_GRAB_BALL, new PlayerWaitingGrabBall(this));
        stateList.Add(EPlayerState.PS_3P_GRAB_BALL, new PlayerGrabBall(this));

        /*IA*/

        iaController = new iAVersusController(this);

        shotsFired = 0;
        shotsIn = 0;


        // A pool of 25 inactive balls, scaled to 0.55 and owned by this player, is built only
        // outside team mode and the three-point game.
        if (teamMode == false && Game.Instance.gameType != Game.GAME_TYPE.THREE_POINT)
        {
            prefab = Resources.Load("Prefabs/Balls/OrangeBall");
            int numBalls = 25;
            balls = new List<Ball>();
            for (int i = 0; i < numBalls; ++i)
            {
                GameObject gameObjectBall = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                gameObjectBall.transform.parent = null;
                gameObjectBall.transform.localPosition = Vector3.zero;
                gameObjectBall.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                balls.Add(gameObjectBall.GetComponent<Ball>());
                if (isControlled)
                {
                    balls[i].mat1 = Game.Instance.matBall;
                }
                else
                    balls[i].mat1 = balls[i].originalOrangeMat;

                balls[i].player = this;
                gameObjectBall.gameObject.SetActive(false);
            }
        }
        lastFallTime = -1.0f;

        // Mathf.Lerp clamps its factor to 0..1. With velocity 50: 3.8 + 0.5 × 4.2 = 5.9 in most
        // games, 3 + 0.5 × 2 = 4 in THREE_POINT, and in TEAM_ONE_VS_ONE the later branch replaces
        // 5.9 with 2 + 0.5 × 3 = 3.5.
        if(Game.Instance.gameType != Game.GAME_TYPE.THREE_POINT)
        {
            MoveSpeed = Mathf.Lerp(3.8f, 8.0f, skills.velocity / 100.0f);

        }
        else
        {
            MoveSpeed = Mathf.Lerp(3.0f, 5.0f, skills.velocity / 100.0f);
        }

        if(Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
        {
            MoveSpeed = Mathf.Lerp(2.0f, 5.0f, skills.velocity / 100.0f);
        }

        // Each IC_SPEED entry multiplies the speed by 1.25, so two such entries give 1.5625 times
        // the skill speed.
        if (Game.Instance.matchData != null && Game.Instance.matchData.Items != null && isControlled)
        {
            for (int i = 0; i < Game.Instance.matchData.Items.Length; ++i)
            {
                if (Game.Instance.matchData.Items[i] == ItemConsumable.EItemConsumable.IC_SPEED)
                    MoveSpeed *= 1.25f;
            }
        }
        
        // Powers are set up last, once playerData has been chosen.
        powerController.InitPowers(this, playerData);
        canasta = Game.Instance.canasta;
    }

    /// <summary>
    /// Starts the ghost effect on the first model copy whose renderer is off, which is taken to be
    /// free; null entries are skipped. At most one copy starts per call, and nothing happens when
    /// all four are showing.
    /// </summary>
    public void SetOneGhostModel(float time)
    {
        for (int i = 0; i < modelCopy.Length; ++i)
        {
            if (modelCopy[i] == null)
                continue;

            if (modelCopy[i].renderer.enabled == false)
            {
                modelCopy[i].SetGhostEffect(time);
                break;
            }
        }
    }
	
    /// <summary>
    /// Scores a made basket for ball b. Null does nothing, and a replayed ghost opponent is skipped
    /// because its points arrive through recorded E_SHOT_RESULT events in StepUpdate.
    /// </summary>
    public void AddScoreToTeam(Ball b)
    {
        if (b == null)
            return;

        if (ghost != null)
        {
            if(ghost.isFilled && !isControlled)
                return;
        }

        // The fire effect is used while the bonus-score power is active, the normal one otherwise;
        // each is switched off before being switched on so an effect that is already showing is
        // activated again.
        if (powerController.Powers[(int)EPowerType.P_BONUS_SCORE].IsActive)
        {
            Game.Instance.fxCanasta.SetActive(false);
            Game.Instance.fxCanastaFire.SetActive(false);
            Game.Instance.fxCanastaFire.SetActive(true);
        }
        else
        {
            Game.Instance.fxCanastaFire.SetActive(false);
            Game.Instance.fxCanasta.SetActive(false);
            Game.Instance.fxCanasta.SetActive(true);
        }

        

        // In RULETA only the effect and eOnScored(0) happen; no points, counters or achievements
        // change.
        if (Game.instance.gameType == Game.GAME_TYPE.RULETA)
        {
            if (eOnScored != null)
                eOnScored(0);
            return;
        }

        int newPoints = b.points;

        // A basket counted after EndGame has set end, in a game with a time limit, is a buzzer
        // beater for the controlled player.
        if (Game.instance.gameObjectives.objective.time.type == GameObjective.TimeRestriction.ETimeRestriction.TIME && end == true && isControlled)
        {
            God.logros.CompletarLogro("ACHIEVEMENT_BUZZER_BEATER_ID");
            buzzBeater = true;
        }

        if (isControlled && b.touchedBoard)
            God.logros.CompletarLogro("ACHIEVEMENT_BANK_SHOT_ID");

        // A clean basket extends the clean run; any other basket breaks it.
        if (b.neta == true)
            mumberConsecutiveClean++;
        else
            mumberConsecutiveClean = 0;

        //LOGRO 3 aciertos consecutivos
        if (isControlled && numberConsecutiveShots >= 2)
        {
            if (eOnConsecutiveShots != null)
                eOnConsecutiveShots();
        }

        //LOGRO 3 bolas limpias consecutivas
        if (isControlled && mumberConsecutiveClean == 3)
            God.logros.CompletarLogro("ACHIEVEMENT_CLEAN_3_ID");

        //LOGRO 6 bolas limpias consecutivas
        if (isControlled && mumberConsecutiveClean == 6)
            God.logros.CompletarLogro("ACHIEVEMENT_CLEAN_6_ID");

        //LOGRO 9 bolas limpias consecutivas
        if (isControlled && mumberConsecutiveClean == 9)
            God.logros.CompletarLogro("ACHIEVEMENT_CLEAN_9_ID");


        shotsIn++;
        // The streak counter goes up only after the "3 in a row" check above has read it, so that
        // check counts this make by testing for 2 before it: it fires on the 3rd straight make on.
        numberConsecutiveShots++;

        if (numberConsecutiveShots > maxConsecutiveShots)
            maxConsecutiveShots = numberConsecutiveShots;

        if (numberConsecutiveShots == 3 && isControlled)
            God.logros.CompletarLogro("ACHIEVEMENT_STREAK_3_ID");

        if (numberConsecutiveShots == 6 && isControlled)
            God.logros.CompletarLogro("ACHIEVEMENT_STREAK_6_ID");

        if (numberConsecutiveShots == 9 && isControlled)
            God.logros.CompletarLogro("ACHIEVEMENT_STREAK_9_ID");

        if (numberConsecutiveShots == 12 && isControlled)
            God.logros.CompletarLogro("ACHIEVEMENT_STREAK_12_ID");

        if (numberConsecutiveShots == 15 && isControlled)
            God.logros.CompletarLogro("ACHIEVEMENT_STREAK_15_ID");

        // A clean basket earns one extra point, but only outside THREE_POINT and TEAM_ONE_VS_ONE.
        int netaPlus = 0;
        float multiplicadorExtra = 1.0f;
        // Several IC_2X entries still give a factor of 2, not more.
        if (Game.Instance.matchData != null && Game.Instance.matchData.Items != null && isControlled)
        {
            for (int i = 0; i < Game.Instance.matchData.Items.Length; ++i)
            {
                // A 2X item doubles the points of this player's baskets.
                if (Game.Instance.matchData.Items[i] == ItemConsumable.EItemConsumable.IC_2X)
                    multiplicadorExtra = 2.0f;
            }
        }

        if (Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT || Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
        {
            multiplier = 1.0f;
        }
        else
        {
            netaPlus = (b.neta == true) ? 1 : 0;
            // Integer division, with the streak already counting this basket: streaks of 1 to 2
            // give 1, 3 to 5 give 2, 6 to 8 give 3.
            multiplier = 1.0f + (numberConsecutiveShots / 3);
            if (b.neta == true && isControlled)
                Game.Instance.uiGame.info.ShowText(LocaleManager.getLiteral("clean"));
            if (b.neta == true)
                AudioSource.PlayClipAtPoint(audio_clean_ball, this.transform.position);
        }

        // The product of multipliers is floored before use. Example: a clean 2-pointer on the
        // fourth straight make, multPower 1, no items: (2 + 1) × floor(2 × 1 × 1) = 6; with a 2X
        // item it is 3 × 4 = 12. A multPower of 1.5 alone gives floor(1.5) = 1 and adds nothing.
        int pointsAwarded = (newPoints + netaPlus) * Mathf.FloorToInt(multiplier * b.multPower * multiplicadorExtra);

        //Ghost
        if (ghost != null)
        {
            // Only a recording ghost logs the result, keyed by the ball's shotId so playback can
            // match it with the E_SHOOT of the same shot.
            if (ghost.isFilled == false)
                ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_SHOT_RESULT, Game.Instance.gameTime, Vector3.zero, pointsAwarded, EPowerType.P_BONUS_SCORE, b.shotId));
        }

        score += pointsAwarded;
        // The shot-type counters feed EndGame's achievements; a 1-point basket counts as a free
        // throw.
        if (isControlled)
        {
            God.UpdateMission(Mission.EMissionType.ShotsInForIntentsOverall, 1);
            if (b.points == 3)
                num3Shots++;
            if (b.points == 2)
                num2Shots++;
            if (b.points == 1)
                numFreeThrows++;
        }

        if (b.bShouldGivePowerup == true)
            numberFireBallsIN++;
        numberPointsConsecutive += (pointsAwarded);
        if (numberPointsConsecutive > maxConsecutivePoints)
            maxConsecutivePoints = numberPointsConsecutive;
        // eOnScored receives the awarded points only for the controlled player.
        if (isControlled)
        {
            if (eOnScored != null)
                eOnScored(pointsAwarded);
        }
        // Team mode expects the current game state to be a TeamGameState and asks it for a replay
        // after 2 seconds.
        if(bTeamMode)
        {
            (Game.Instance.gameStateController.currentState as TeamGameState).PlayerReplayDelayed(2.0f);
        }
    }

    /// <summary>
    /// Does nothing unless the current game state is a TeamGameState, which then receives the
    /// attacking team index.
    /// </summary>
    public void ResetStateTeam(int teamAttacking)
    {
        if (Game.Instance.gameStateController.currentState is TeamGameState)
        {
            (Game.Instance.gameStateController.currentState as TeamGameState).SetInitialState(teamAttacking);
        }
    }

    /// <summary>
    /// A player waiting for a shot's outcome stays in that state; any other state goes to
    /// PS_IDLE_NO_BALL.
    /// </summary>
    public void setIdle()
    {
        if (currentStateEnum != EPlayerState.PS_SHOOTING_WAITING)
        {
            ChangeState(EPlayerState.PS_IDLE_NO_BALL);
        }
    }

    /// <summary>
    /// Use this to switch to end state
    /// </summary>
    public void EndGame()
    {
        // Runs once: end blocks repeat calls and is set last, because ChangeState does nothing
        // after end and setIdle must run before it.
        if (end)
            return;

        AudioSource.PlayClipAtPoint(audio_end_game, this.transform.position);

        powerController.StopAllPowers();

        // A player in PS_TEAM_MODE_JUMP_BLOCK keeps that state; everyone else goes through
        // setIdle.
        if (currentStateEnum != EPlayerState.PS_TEAM_MODE_JUMP_BLOCK)
        {
            setIdle();
        }

        // The all-made checks need a nonzero count so a game without shots does not earn them;
        // no-shots-in and low-score (3 points or fewer) can trigger on an empty game.
        if (isControlled && numberFireBallsIN == numberFireBalls && numberFireBallsIN > 0 && numberFireBalls > 0)
            God.logros.CompletarLogro("ACHIEVEMENT_ALL_FIREBALLS_ID");

        if (isControlled && shotsFired == shotsIn && shotsIn > 0)
            God.logros.CompletarLogro("ACHIEVEMENT_PERFECT_GAME_ID");

        if (isControlled && num2Shots == shots2 && shots2 > 0)
            God.logros.CompletarLogro("ACHIEVEMENT_ALL_TWO_POINTERS_ID");

        if (isControlled && num3Shots == shots3 && shots3 > 0)
            God.logros.CompletarLogro("ACHIEVEMENT_ALL_THREE_POINTERS_ID");

        if (isControlled && shotsIn == 0)
            God.logros.CompletarLogro("ACHIEVEMENT_NO_SHOTS_IN_ID");

        if (isControlled && score <= 3)
            God.logros.CompletarLogro("ACHIEVEMENT_LOW_SCORE_ID");

        end = true;
    }

    public void SetInitialState(EPlayerState newState)
    {
        // Enters the first state without calling OnExitState on any earlier one and without the
        // end check; an unknown key leaves currentState null and the enums unchanged.
        currentState = stateList[newState] as BasePlayerState;
        if (currentState == null)
            return;

        currentState.OnEnterState();
        previousStateEnum = newState;
        currentStateEnum = newState;
    }

    public void ChangeState(EPlayerState newState)
    {
        // Ignored after EndGame, so no state change happens once the game is over.
        if (end)
            return;
        previousStateEnum = currentStateEnum;
        StringBuilder info = new StringBuilder(string.Empty);
        info.Append("Changing Player state from:").Append(previousStateEnum);
        info.Append(" to: ").Append(newState);
        futureStateEnum = newState;
        if (currentState != null)
        {
            currentState.OnExitState();
        }
        // newState must have been registered in Initialize. currentStateEnum is set only after
        // OnEnterState, so during the new state's entry both enums still name the old state.
        currentState = stateList[newState] as BasePlayerState;
        currentState.OnEnterState();
        currentStateEnum = newState;
    }

    /// <summary>
    /// Checks current progression and decides if it finished
    /// </summary>
    /// <returns></returns>
    public bool CheckEndGame()
    {
        // The decision comes from the game objectives, which are handed this player.
        return Game.Instance.gameObjectives.CheckGameEnd(this);
    }

    /// <summary>
    /// Returns the held ball if there is one; otherwise it reuses the first inactive pooled ball,
    /// or creates one when all are active. Without a pool it returns null, yet hasBall has already
    /// been set.
    /// </summary>
    public Ball GetBall()
    {
        hasBall = true;
        if (currentBall != null)
            return currentBall;

        if (balls == null)
            return null;
        // An active ball counts as in use; the first inactive one is taken.
        for (int i = 0; i < balls.Count; ++i)
        {
            if (balls[i].gameObject.activeSelf)
                continue;

            balls[i].gameObject.SetActive(true);
            balls[i].player = this;
            balls[i].Reset();
            if (isControlled)
            {
                balls[i].mat1 = Game.Instance.matBall;
            }
            else
                balls[i].mat1 = balls[i].originalOrangeMat;

            // Every ball handed out gets a new shotId, starting at 1 after Initialize.
            ballID += 1;
            balls[i].shotId = ballID;
            balls[i].transform.SetParent(_ballBone);
            balls[i].transform.localPosition = Vector3.zero;
            balls[i].transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);

            currentBall = balls[i];

            if (currentBall.bShouldGivePowerup == true)
            {
                if (aura)
                    aura.Play();
            }

            return currentBall;
        }

        // All pooled balls are active: a new one is made from prefab and added to the pool for
        // later reuse.
        GameObject ball = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
        ball.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
        Ball b = ball.GetComponent<Ball>();
        balls.Add(b);
        b.gameObject.SetActive(true);
        b.player = this;
        b.Reset();
        if (isControlled)
        {
            b.mat1 = Game.Instance.matBall;
        }
        else
            b.mat1 = b.originalOrangeMat;

        ballID += 1;
        b.shotId = ballID;
        b.transform.SetParent(_ballBone);
        b.transform.localPosition = Vector3.zero;
        b.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);

        currentBall = b;

        if (currentBall.bShouldGivePowerup == true)
        {
            if (aura)
                aura.Play();
        }

        return currentBall;
    }

    /// <summary>
    /// Current state update
    /// </summary>
    public void StepUpdate()
    {
        // Called by other code, not as a Unity message; it does nothing while paused or before a
        // state exists, and ends by running the active state's OnUpdate.
        if (Game.Instance.isPaused)
            return;

        if (currentState == null)
            return;

        if (activateBulletTime)
        {
            activateBulletTime = false;
            powerController.AddPowerNow(EPowerType.P_BULLETTIME);
        }

        if (activateTeleport)
        {
            activateTeleport = false;
            powerController.AddPowerNow(EPowerType.P_TELETRANSPORT);
        }

        if (activateBonus)
        {
            activateBonus= false;
            powerController.AddPowerNow(EPowerType.P_BONUS_SCORE);
        }

        if (activateFreeThrow)
        {
            activateFreeThrow = false;
            powerController.AddPowerNow(EPowerType.P_FREE_THROW);
        }

        if (activatePrecision)
        {
            activatePrecision = false;
            powerController.AddPowerNow(EPowerType.P_PRECISION);
        }

        if (activateRampage)
        {
            activateRampage = false;
            powerController.AddPowerNow(EPowerType.P_RAMPAGE);
        }

        // Only one ghost event is handled per call, so several events that are due at once play
        // out over consecutive calls.
        if (nextGhostEvent != null && isControlled == false && ghost != null)
        {
            if (Game.Instance.gameTime >= nextGhostEvent.fTimeEvent)
            {
                if (nextGhostEvent.eType == GhostEventData.EGhostEventType.E_MOVE)
                {
                    // A recorded move replays as a running GoTo toward the stored point, looking
                    // at the basket.
                    GoTo(new Vector3(nextGhostEvent.fDestinyX, nextGhostEvent.fDestinyY, nextGhostEvent.fDestinyZ), false, false, true, Game.Instance.canasta.position);
                }
                else if (nextGhostEvent.eType == GhostEventData.EGhostEventType.E_POWERUP)
                {
                    powerController.AddPowerNow(nextGhostEvent.ePowerType);
                }
                else if (nextGhostEvent.eType == GhostEventData.EGhostEventType.E_SHOOT)
                {
                    // A replayed shot scores only if the recording holds an E_SHOT_RESULT with the
                    // same shotID; a recorded miss has none, so the streak counters are reset
                    // here.
                    bool willScore = false;

                    for (int i = 0; i < ghost.events.Count; ++i)
                    {
                        if (ghost.events[i].eType == GhostEventData.EGhostEventType.E_SHOT_RESULT && ghost.events[i].shotID == nextGhostEvent.shotID)
                        {
                            willScore = true;
                            break;
                        }
                    }

                    if (willScore == false)
                    {
                        mumberConsecutiveClean = 0;
                        numberConsecutiveShots = 0;
                        numberPointsConsecutive = 0;
                    }
                    
                    ghostShotWillScore = willScore;
                    ChangeState(EPlayerState.PS_SHOOTING);
                }
                else if (nextGhostEvent.eType == GhostEventData.EGhostEventType.E_SHOT_RESULT)
                {
                    // Applies the recorded points directly, updating the same totals
                    // AddScoreToTeam keeps for a live player, since that method returns early for
                    // a replayed opponent.
                    score += nextGhostEvent.iPoints;
                    numberPointsConsecutive += nextGhostEvent.iPoints;
                    shotsIn++;
                    numberConsecutiveShots++;

                    if (maxConsecutiveShots < numberConsecutiveShots)
                        maxConsecutiveShots = numberConsecutiveShots;

                    if (maxConsecutivePoints < numberPointsConsecutive)
                        maxConsecutivePoints = numberPointsConsecutive;
                }

                nextGhostEvent = ghost.GetNextEvent();
            }
        }

        currentState.OnUpdate();
    }

    /// <summary>
    /// Runs after every Update, so the animator speed reflects pause, items, tutorial freeze and
    /// bullet time for this frame.
    /// </summary>
    private void LateUpdate()
    {
        UpdatePaused();
    }

    private void UpdatePaused()
    {
        // Pausing stops the animator without touching Time.timeScale.
        if (Game.Instance.isPaused)
        {
            animator.speed = 0.0f;
            return;
        }

        float multiplicadorExtra = 1.0f;

        // Any IC_SPEED item makes the controlled player animate 1.2 times as fast; several entries
        // still give 1.2.
        if (Game.Instance.matchData != null && Game.Instance.matchData.Items != null)
        {
            if (isControlled)
            {
                for (int i = 0; i < Game.Instance.matchData.Items.Length; ++i)
                {
                    if (Game.Instance.matchData.Items[i] == ItemConsumable.EItemConsumable.IC_SPEED)
                        multiplicadorExtra = 1.2f;
                }
            }
        }

        // A tutorial freeze overrides the item bonus and stops the animator.
        if (God.instance.tutorial.freeze == true)
            multiplicadorExtra = 0.0f;

        // At a time scale of 0.0001 or less the animator stops, which also keeps the bullet-time
        // division away from zero.
        if (Time.timeScale > 0.0001f)
        {
            // While bullet time is active the animator speed is divided by the time scale, so the
            // player animates at real-time speed while the world is slowed. At timeScale 0.25 it
            // runs at 4x.
            if (powerController.Powers[(int)EPowerType.P_BULLETTIME].IsActive)
            {
                animator.speed = multiplicadorExtra / Time.timeScale;
            }
            else
            {
                animator.speed = multiplicadorExtra;
            }
        }
        else
            animator.speed = 0.0f;
    }

    /// <summary>
    /// Move player from point A to point B
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_instant"></param>
    /// <param name="walking"></param>
    /// <param name="toShoot"></param>
    /// <param name="_lookAt"></param>
    public void GoTo(Vector3 _pos, bool _instant, bool walking, bool toShoot, Vector3 _lookAt)
    {
        // Ignored after EndGame. The target and flags are stored before ChangeState so they are in
        // place when PS_RUNNING is entered.
        if (end)
            return;

        destinyPos = _pos;
        lookAt = _lookAt;
        instant = _instant;
        goWalk = walking;
        goShoot = toShoot;
        ChangeState(EPlayerState.PS_RUNNING);
    }

    /// <summary>
    /// Shoot DUH. Change state to shoot state
    /// </summary>
    /// <param name="_willScore"></param>
    public void Shoot(bool _willScore)
    {
        // isCutscene stops the release event from switching to PS_SHOOTING_WAITING; the expected
        // outcome is stored before PS_SHOOTING is entered.
        isCutscene = true;
        willScore = _willScore;
        ChangeState(EPlayerState.PS_SHOOTING);
    }

    /// <summary>
    /// Lower the ball
    /// </summary>
    public void DropBall()
    {
        // Hands the held ball to physics with gravity and clears both owner links; without a ball
        // it does nothing. No velocity, counters or state change are applied.
        if (currentBall == null)
            return;
        currentBall.transform.SetParent(null);
        currentBall.GetComponent<Rigidbody>().isKinematic = false;
        currentBall.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        currentBall.GetComponent<Rigidbody>().useGravity = true;
        currentBall.player = null;
        currentBall.playerShot = null;
        currentBall = null;
        hasBall = false;
    }

    /// <summary>
    /// Only the controlled player outside a replay gets the minigame: time slows to 0.1,
    /// isDunkMinigame is set and the down arrow shows. DropBallFromDunk ends it and restores a time
    /// scale of 1.
    /// </summary>
    public void StartDunkMinigame()
    {
        if (isControlled == true && !Game.Instance.replay.isReplayOn)
        {
            TimeManagement.SetTimeScale(0.1f);
            isDunkMinigame = true;
            Game.Instance.uiGame.tutorial.ShowArrow(Game.Instance.uiGame.tutorial.animatorArrowDown);
        }
    }

    public void DropBallFromDunk()
    {
        // si la pelota es null o estamos en replay, return
        if (currentBall == null || Game.Instance.replay.isReplayOn)
            return;
        
        // The same mission update as a normal release, made before the ball leaves the hand.
        God.UpdateMission(Mission.EMissionType.ShotsInForIntentsOverall, 0, 1);

        /* Se considera que una vez la pelota abandona la mano del jugador, se realiza el tiro. La posesion activa no se tiene en cuenta en tiros hasta llegar a canasta */
        Game.Instance.isCountingPenaltyFiveSecond = false;
        Game.Instance.isCountingPosession = false;
        Game.Instance.posessionShot = true;

        // Unlike DropBall, playerShot is kept and the ball is pushed by a force chosen below.
        currentBall.transform.SetParent(null);
        currentBall.GetComponent<Rigidbody>().isKinematic = false;
        currentBall.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        currentBall.GetComponent<Rigidbody>().useGravity = true;
        currentBall.player = null;

        // Ending the minigame hides the arrow, clears dunkWillScore and restores normal time.
        if (isDunkMinigame == true)
        {
            Game.Instance.uiGame.tutorial.HideArrow();
            dunkWillScore = false;
            isDunkMinigame = false;
            TimeManagement.SetTimeScale(1.0f);
        }

        // Forces are along the basket's own axes: a scoring dunk pushes 200 down and 60 along
        // -right, a miss 500 down and 600 sideways, throwing the ball far off the rim.
        if (dunkWillScore == true)
        {
            currentBall.GetComponent<Rigidbody>().AddForce(-(Game.Instance.canasta.up * 200.0f) - Game.Instance.canasta.right * 60.0f);
            if (isControlled == true)
            {
                if (eOnDunk != null)
                    eOnDunk();
            }
        }
        else
        {
            currentBall.GetComponent<Rigidbody>().AddForce(-(Game.Instance.canasta.up * 500.0f) - Game.Instance.canasta.right * 600.0f);
            if (isControlled == true)
            {
                God.logros.CompletarLogro("ACHIEVEMENT_MISSED_DUNK_ID");
                if (eOnFail != null)
                    eOnFail();
            }
        }

        // currentBall is cleared only after the force, which needs the reference.
        currentBall = null;
        hasBall = false;

        // The rim sound and rim animation play from the start for both outcomes.
        AudioSource.PlayClipAtPoint(audio_aro_mate, this.transform.position);
        Game.Instance.animatorAro.enabled = true;
        Game.Instance.animatorAro.Play("movedunk", 0, 0.0f);
    }

    /// <summary>
    /// Animator event, at the end of the release animation, triggers the event
    /// </summary>
    public void OnAnimationEventRelaseBall()
    {
        // Ignored in PS_IDLE_NO_BALL; with no ball in hand the player only moves to
        // PS_SHOOTING_WAITING and no shot is counted.
        if (currentStateEnum == EPlayerState.PS_IDLE_NO_BALL)
            return;

        if (currentBall == null)
        {
            ChangeState(EPlayerState.PS_SHOOTING_WAITING);
            return;
        }
        //shoot ball
        if (currentBall.bShouldGivePowerup == true)
            AudioSource.PlayClipAtPoint(player_shoot_fire, this.transform.position);
        else
            AudioSource.PlayClipAtPoint(player_shoot_normal, this.transform.position);

        // The aura started for a power-up ball stops when the ball leaves the hand.
        if (aura)
            aura.Stop();

        // A shot counts as fired at release; AddScoreToTeam later counts it as made.
        shotsFired++;
        God.UpdateMission(Mission.EMissionType.ShotsInForIntentsOverall, 0, 1);

        ballShot = currentBall;

        /* Se considera que una vez la pelota abandona la mano del jugador, se realiza el tiro. La posesion activa no se tiene en cuenta en tiros hasta llegar a canasta */
        Game.Instance.posessionShot = true;
        Game.Instance.isCountingPenaltyFiveSecond = false;
        Game.Instance.isCountingPosession = false;

        // The body is made non-kinematic before its velocity is set, since a kinematic body
        // ignores velocity.
        Vector3 velocity = Vector3.zero;
        input.CalculateVelocity(this, ref velocity);
        currentBall.transform.SetParent(null);
        currentBall.GetComponent<Rigidbody>().isKinematic = false;
        currentBall.GetComponent<Rigidbody>().velocity = velocity;
        currentBall.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

        // right is perpendicular to both the line to the basket and world up, so the torque spins
        // the ball about a horizontal axis across the throw.
        Vector3 toCanasta = canasta.position - currentBall.transform.position;
        Vector3 direction = toCanasta.normalized;
        Vector3 right = Vector3.Cross(direction, Vector3.up).normalized;
        currentBall.GetComponent<Rigidbody>().AddTorque(right * 10.0f);

        currentBall.bUpInTheAir = true;
        // playerShot keeps the shooter while player is cleared, so the ball in flight still knows
        // who threw it.
        currentBall.playerShot = currentBall.player;
        currentBall.multPower = multiplicadorPower;
        currentBall.player = null;
        if (isCutscene == false)
        {
            ChangeState(EPlayerState.PS_SHOOTING_WAITING);
        }
        
        // In THREE_POINT a ball whose name contains Stripped switches to a fixed camera 0.4
        // seconds later through ChangeCam3P; Restore3PCam undoes it.
        if(Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT && currentBall.gameObject.name.Contains("Stripped"))
        {
            Invoke("ChangeCam3P", 0.4f);
        }

        // currentBall is cleared last because the three-point check above still reads its name.
        currentBall = null;
        hasBall = false;
    }

    /// <summary>
    /// Expects the camera controller's current state to be a CameraSingleGameState. It stops the
    /// camera following the player, enables the fixed camera for currentCart (0 first, 1 second, 2
    /// middle, 3 fourth, higher values last), switches off the main camera and turns the fixed one
    /// toward ballShot.
    /// </summary>
    private void ChangeCam3P()
    {
        (Game.Instance.cameraController.currentState as CameraSingleGameState).timeToFollowPlayer3P = -1000.0f;
        Game.Instance.cameraController.bCamera3PFollowPlayer = false;
        if (currentCart == 0)
        {
            Game.Instance.cameraController.cCurrentTreePoint = Game.Instance.cameraController.cFirst;
        }
        else if (currentCart == 1)
        {
            Game.Instance.cameraController.cCurrentTreePoint = Game.Instance.cameraController.cSecond;
        }
        else if (currentCart == 2)
        {
            Game.Instance.cameraController.cCurrentTreePoint = Game.Instance.cameraController.cMiddle;
        }
        else if (currentCart == 3)
        {
            Game.Instance.cameraController.cCurrentTreePoint = Game.Instance.cameraController.cFourth;
        }
        else
        {
            Game.Instance.cameraController.cCurrentTreePoint = Game.Instance.cameraController.cLast;
        }

        Game.Instance.cameraController.cCurrentTreePoint.enabled = true;
        Game.Instance.cameraController.GetComponent<Camera>().enabled = false;
        Vector3 toBall = ballShot.transform.position - Game.Instance.cameraController.cCurrentTreePoint.transform.position;
        Game.Instance.cameraController.cCurrentTreePoint.transform.rotation = Quaternion.LookRotation(toBall.normalized);
    }

    /// <summary>
    /// Re-enables the main camera even when no fixed camera is set, then disables and forgets the
    /// fixed one; a second call only re-enables the main camera.
    /// </summary>
    public void Restore3PCam()
    {
        Game.Instance.cameraController.GetComponent<Camera>().enabled = true;
        if (Game.Instance.cameraController.cCurrentTreePoint == null)
            return;
        Game.Instance.cameraController.cCurrentTreePoint.enabled = false;
        Game.Instance.cameraController.cCurrentTreePoint = null;
    }

    /// <summary>
    /// Clears every animator trigger the states use, so a trigger that was set but not yet consumed
    /// cannot start a transition later.
    /// </summary>
    public void ResetAllTriggers()
    {
        animator.ResetTrigger("run");
        animator.ResetTrigger("waiting_to_shoot_idle");
        animator.ResetTrigger("shoot");
        animator.ResetTrigger("win");
        animator.ResetTrigger("idle_noball");
        animator.ResetTrigger("walk");
        animator.ResetTrigger("idle_underlegs");
        animator.ResetTrigger("idle_bounceball");
        animator.ResetTrigger("idle_spinball");
        //team
        animator.ResetTrigger("jump_block");
        animator.ResetTrigger("loose1");
        animator.ResetTrigger("fall");
        animator.ResetTrigger("faint_shot");
        animator.ResetTrigger("dunk1");
        animator.ResetTrigger("loose2");
        animator.ResetTrigger("grab_ball");
        animator.ResetTrigger("waiting_to_shoot_3p");
        animator.ResetTrigger("standstill");
        animator.ResetTrigger("defense");
        animator.ResetTrigger("jump_defense_left");
        animator.ResetTrigger("jump_defense_right");
        animator.ResetTrigger("fall_back");
        animator.ResetTrigger("falldown");
        animator.ResetTrigger("run_bounce_right");
        animator.ResetTrigger("run_bounce_left");
        animator.ResetTrigger("anticipate_left_to_left");
        animator.ResetTrigger("anticipate_right_to_left");
        animator.ResetTrigger("anticipate_left_to_right");
        animator.ResetTrigger("anticipate_right_to_right");
        animator.ResetTrigger("walk_ball_left");
        animator.ResetTrigger("walk_ball_right");
    }

    /// <summary>
    /// Activates the given ball, parents it to the hand bone at scale 0.55 with no local rotation,
    /// resets it, gives it this player's material and a new shotId, and makes it kinematic so
    /// physics no longer moves it. The ball is not added to the pool.
    /// </summary>
    public void GiveBall(Ball b)
    {
        b.gameObject.SetActive(true);
        b.player = this;
        b.playerShot = null;
        b.transform.SetParent(_ballBone);
        b.transform.localRotation = Quaternion.identity;
        b.transform.localPosition = Vector3.zero;
        b.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);

        b.Reset();

        if (isControlled)
        {
            b.mat1 = Game.Instance.matBall;
        }
        else
            b.mat1 = b.originalOrangeMat;

        ballID += 1;
        b.shotId = ballID;

        b.GetComponent<Rigidbody>().isKinematic = true;
        currentBall = b;
        hasBall = true;

        // A power-up ball starts the aura, which the release event stops.
        if(currentBall.bShouldGivePowerup == true)
        {
            if(aura)
                aura.Play();
        }
    }

    /// <summary>
    /// Contacts are forwarded to the active state on Enter and on every Stay step, so states
    /// receive the same contact repeatedly.
    /// </summary>
    private void OnCollisionEnter(Collision c)
    {
        if (currentState == null) return;
        currentState.Oncollision(c);
    }

    private void OnCollisionStay(Collision c)
    {
        if (currentState == null) return;
        currentState.Oncollision(c);
    }

    

    /// <summary>
    /// Enter reuses Stay so inZone is set on the first overlapping step; Exit clears it only for
    /// ZoneTrigger.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        OnTriggerStay(c);
    }

    private void OnTriggerExit(Collider c)
    {
        if(c.name == "ZoneTrigger")
        {
            inZone = false;
        }
    }

    private void OnTriggerStay(Collider c)
    {
        if(c.name == "ZoneTrigger")
        inZone = true;
    }

    public Vector3 GetNewCourtPosition()
    {
        Vector3 result = Vector3.zero;
        // While the free-throw power is active the player takes a fixed free-throw spot. Team 1 with no
        // second team member uses the centre spot.
        if (powerController.Powers[(int)EPowerType.P_FREE_THROW].IsActive)
        {
            if(team == 1)
            {
                if(Game.Instance.Team2.Length==0 || Game.Instance.Team2[0]==null)
                {
                    result = Game.Instance.freeThrowPositionCenter.position;
                    return result;
                }
            }
            // Otherwise team 1 takes freeThrowPosition1 and any other team freeThrowPosition2.
            if (team == 1)
            {
                result = Game.Instance.freeThrowPosition1.position;
                return result;
            }
            else
            {
                result = Game.Instance.freeThrowPosition2.position;
                return result;
            }
        }
        // A random point within 6 units is pushed out to at least 1.8 units, and its x is made
        // non-negative so the spot is never on the -x side of the basket. Example: (0.1, 0.2) × 6
        // = (0.6, 1.2), length 1.34, becomes (0.80, 1.61), giving x = basket x + 1.80 and z =
        // basket z + 1.61, with y always 0.
        float diffFromCanasta = 6.0f;
        float radius = 1.8f;
        float distFromCanasta = diffFromCanasta;
        Vector2 randInsideCircle = UnityEngine.Random.insideUnitCircle * distFromCanasta;
        if (randInsideCircle.magnitude < radius)
        {
            randInsideCircle.Normalize();
            randInsideCircle *= radius;
        }
        randInsideCircle.x = Mathf.Abs(randInsideCircle.x);
        Vector3 direction;

        Vector3 canastaPosition = canasta.position;

        result = new Vector3(canastaPosition.x + randInsideCircle.x + 1.0f, 0.0f,randInsideCircle.y +
            canasta.position.z);
        direction = result - canasta.transform.position;
        direction.y = 0.0f;

        return result;
    }

    /// <summary>
    /// True in six states: the two bouncing idles, going to the basket, waiting to shoot, team idle
    /// with ball, and shooting itself.
    /// </summary>
    public bool CanShoot()
    {
        return (currentStateEnum == EPlayerState.PS_IDLE_BOUNCE_BALL || currentStateEnum == EPlayerState.PS_TEAM_IDLE_BOUNCING ||
            currentStateEnum == EPlayerState.PS_TEAM_MODE_GOTO_BASKET || currentStateEnum == EPlayerState.PS_WAITING_TO_SHOOT ||
            currentStateEnum == EPlayerState.PS_TEAM_MODE_IDLE_BALL || currentStateEnum == EPlayerState.PS_SHOOTING);
    }

    /// <summary>
    /// Takes the next ball from the cart at currentCart; when the cart returns null nothing
    /// changes, hasBall included. Unlike GiveBall it leaves shotId, material and aura as they are.
    /// </summary>
    public void GrabNextBall()
    {
        Ball b = Game.Instance.carts[currentCart].GetBall();
        if (b != null)
        {
            b.player = this;
            b.playerShot = null;
            b.transform.SetParent(_ballBone);
            b.transform.localPosition = Vector3.zero;
            b.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            b.Reset();
            b.GetComponent<Rigidbody>().isKinematic = true;
            currentBall = b;
            hasBall = true;
        }
    }

    /// <summary>
    /// Only the controlled player raises eOnFail.
    /// </summary>
    public void ShotFail()
    {
        if (isControlled == true)
        {
            if (eOnFail != null)
                eOnFail();
        }
    }
}
