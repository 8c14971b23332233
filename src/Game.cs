using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match scene: its teams, ball, basket, carts, cameras, HUD and the clocks of the match.
/// </summary>
public class Game : MonoBehaviour
{
	public enum GAME_TYPE
	{
		ONE_PLAYER,
		VS_COMPUTER_THROW,
		VERSUS_COMPUTER,
		THREE_POINT,
		TEAM_ONE_VS_ONE,
		RULETA
	}

	/// <summary>
	/// Team numbers as teamAttacking holds them (1 or 2).
	/// </summary>
	public enum ECartIndex
	{
		CART_TEAM_2 = 2
	}

	public static Game instance;

	public static Game Instance
	{
		get { return instance; }
	}

	public static bool isMultiplayer;

	[Header("Match")]
	public GAME_TYPE gameType;
	public MatchData matchData;
	public Match match;
	public GameObjective gameObjectives;
	public GameStateController gameStateController;
	public bool powerUpsEnabled;
	public bool isPaused;
	public float gameTime;
	public float timeLeft;

	[Header("Teams")]
	public PlayerStateController[] Team1;
	public PlayerStateController[] Team2;
	public int teamAttacking;

	[Header("Possession")]
	public bool possessionScored;
	public bool posessionShot;
	public bool isCountingPosession;
	public float possessionTime;
	public bool isCountingPenaltyFiveSecond;
	public float penaltyFiveSecondsTime;

	[Header("Court")]
	public Transform canasta;
	public GameObject canastaCheck;
	public Animator animatorAro;
	public GameObject fxCanasta;
	public GameObject fxCanastaFire;
	public Ball ball;
	public Material matBall;
	public BallCart[] carts;
	public PositionsData positionsData;
	public GameObject startingShoot1;
	public GameObject startingShoot2;
	public Transform freeThrowPosition1;
	public Transform freeThrowPosition2;
	public Transform freeThrowPositionCenter;

	[Header("Scene")]
	public CameraStateController cameraController;
	public CutSceneMaker cutscene1;
	public CutSceneMaker cutscene2;
	public Replay replay;
	public UIGameManager uiGame;
	public GameObject vignetting;
	public List<IPause> pausableObjects = new List<IPause>();

	/// <summary>
	/// The indoor courts have a wooden floor; the ball's floor bounce sounds by it.
	/// </summary>
	public static bool isParket()
	{
		return LocationLoader.sceneToLoad == LocationLoader.SCENE.GYM || LocationLoader.sceneToLoad == LocationLoader.SCENE.STADIUM;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The prize wheel's scene sets gameType RULETA and has no match; any other scene plays
	/// God.matchToPlay.
	/// </summary>
	void Start()
	{
		isPaused = false;
		gameTime = 0.0f;

		if (gameType == GAME_TYPE.RULETA)
		{
			isMultiplayer = false;
			gameStateController.ChangeState(EGameState.GS_RULETA_GAME);
			return;
		}

		match = God.matchToPlay;
		matchData = match.MatchData;
		isMultiplayer = matchData.GameType == MatchData.EGameType.Multiplayer;

		// A multiplayer match against a ghost is played in the versus scene, whatever its type.
		if (isMultiplayer && matchData.Ghost != null)
			gameType = GAME_TYPE.VS_COMPUTER_THROW;
		else if (matchData.matchType == MatchData.MatchType.OneonOne)
			gameType = GAME_TYPE.TEAM_ONE_VS_ONE;
		else if (matchData.matchType == MatchData.MatchType.ThreePoints)
			gameType = GAME_TYPE.THREE_POINT;
		else if (matchData.matchType == MatchData.MatchType.ShootContestVS)
			gameType = GAME_TYPE.VS_COMPUTER_THROW;
		else
			gameType = GAME_TYPE.ONE_PLAYER;

		gameObjectives = matchData.Objectiu;
		timeLeft = gameObjectives.objective.time.timeRestriction;
		// Powers are played only in the shooting rounds.
		powerUpsEnabled = gameType != GAME_TYPE.TEAM_ONE_VS_ONE && gameType != GAME_TYPE.THREE_POINT;

		for (int i = 0; i < Team1.Length; i++)
			Team1[i].availableShots = gameObjectives.objective.intents.intentsRestriction;
		for (int i = 0; i < Team2.Length; i++)
			Team2[i].availableShots = gameObjectives.objective.intents.intentsRestriction;

		if (gameType == GAME_TYPE.TEAM_ONE_VS_ONE)
			gameStateController.ChangeState(EGameState.GS_TEAM_INTRO);
		else if (gameType == GAME_TYPE.THREE_POINT)
			gameStateController.ChangeState(EGameState.GS_3P_INTRO);
		else
			gameStateController.ChangeState(EGameState.GS_SINGLEPLAYER_INTRO);
	}

	/// <summary>
	/// The match clock of a timed objective runs while play is on: started, not over, not paused,
	/// not frozen by the tutorial and not showing a replay.
	/// </summary>
	void Update()
	{
		if (gameObjectives == null || gameObjectives.objective.time.type != GameObjective.TimeRestriction.ETimeRestriction.TIME)
			return;

		BaseGameState state = gameStateController.currentState;
		if (isPaused || state == null || !state.start || state.bEnd || God.instance.tutorial.freeze || replay.isReplayOn)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft < 0.0f)
			timeLeft = 0.0f;
	}

	/// <summary>
	/// Freezes the match and the objects registered as pausable and opens the pause panel. Play goes
	/// on through BaseGameState.StartGame once the pause panel's countdown ends.
	/// </summary>
	public void Pause()
	{
		if (isPaused)
			return;

		isPaused = true;
		for (int i = 0; i < pausableObjects.Count; i++)
		{
			pausableObjects[i].OnPause();
		}
		uiGame.SetPause(true);
	}

	public void SetVignetting(bool value)
	{
		vignetting.SetActive(value);
	}

	public bool IsAnyoneWithBall()
	{
		return GetPlayerWithBall() != null;
	}

	public PlayerStateController GetPlayerWithBall()
	{
		for (int i = 0; i < Team1.Length; i++)
		{
			if (Team1[i].hasBall)
				return Team1[i];
		}
		for (int i = 0; i < Team2.Length; i++)
		{
			if (Team2[i].hasBall)
				return Team2[i];
		}
		return null;
	}

	/// <summary>
	/// The player of the other team who marks the attacker.
	/// </summary>
	public PlayerStateController GetDefenderFromAttacker(PlayerStateController attacker)
	{
		PlayerStateController[] defenders = attacker.team == 1 ? Team2 : Team1;
		for (int i = 0; i < defenders.Length; i++)
		{
			if (defenders[i].playerDefending == attacker)
				return defenders[i];
		}
		return null;
	}

	/// <summary>
	/// The player the user controls, whose shot bar and multiplier the HUD shows.
	/// </summary>
	public PlayerStateController GetCurrentControllerPlayer()
	{
		for (int i = 0; i < Team1.Length; i++)
		{
			if (Team1[i].isControlled)
				return Team1[i];
		}
		return null;
	}
}
