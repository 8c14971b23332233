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
	public List<IPause> pausableObjects = new List<IPause>();

	public static bool isParket()
	{
		throw new System.NotImplementedException();
	}

	public void Pause()
	{
		throw new System.NotImplementedException();
	}

	public void SetVignetting(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool IsAnyoneWithBall()
	{
		throw new System.NotImplementedException();
	}

	public PlayerStateController GetPlayerWithBall()
	{
		throw new System.NotImplementedException();
	}

	public PlayerStateController GetDefenderFromAttacker(PlayerStateController attacker)
	{
		throw new System.NotImplementedException();
	}

	public PlayerStateController GetCurrentControllerPlayer()
	{
		throw new System.NotImplementedException();
	}
}
