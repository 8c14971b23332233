using UnityEngine;

/// <summary>
/// The prize-wheel shot (GS_RULETA_GAME): the user's first player waits without a ball until Ruleta
/// asks for a new ball, shoots it once, and goes back to wait. A ball that lands without going in
/// gives the wheel's buttons back, as cancelling it does; a scored one is Ruleta's to award.
/// </summary>
public class RuletaGameState : BaseGameState
{
	PlayerStateController player;
	Ruleta ruleta;
	bool ballInPlay;
	int shotsBeforeBall;
	Ball shot;

	public RuletaGameState(GameStateController sm) : base(sm) { }

	public override void OnEnterState()
	{
		ruleta = Object.FindObjectOfType(typeof(Ruleta)) as Ruleta;

		Game.Instance.cameraController.InitiStates();

		for (int i = 0; i < Game.Instance.Team1.Length; i++)
		{
			Game.Instance.Team1[i].Initialize(1, false);
			Game.Instance.Team1[i].name = "P1";
			Game.Instance.Team1[i].score = 0;
		}
		player = Game.Instance.Team1[0];

		Game.Instance.cameraController.immediateTransition = true;
		Game.Instance.cameraController.ChangeState(ECameraState.CS_GAME_SINGLEPLAYER);

		Game.Instance.canastaCheck.SetActive(true);
		ballInPlay = false;
		shot = null;
		bEnd = false;
		start = true;

		player.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
	}

	public override void OnUpdate()
	{
		if (Game.Instance.isPaused)
			return;

		player.StepUpdate();

		// One ball, one shot: once it has left the hand the player waits for the next ball.
		if (ballInPlay && player.shotsFired > shotsBeforeBall)
		{
			ballInPlay = false;
			shot = player.ballShot;
			player.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
		}

		// The hoop marks a scored ball (possessionScored); one that lands unmarked is lost.
		if (shot != null && !shot.bUpInTheAir)
		{
			shot = null;
			if (!Game.Instance.possessionScored)
			{
				ruleta.cancelBall();
			}
		}
	}

	public override void OnExitState()
	{
	}

	/// <summary>
	/// The player takes a ball, in the material Ruleta chose, and gets ready to shoot it.
	/// </summary>
	public void NewBall()
	{
		ballInPlay = true;
		shot = null;
		shotsBeforeBall = player.shotsFired;
		Game.Instance.possessionScored = false;
		player.ChangeState(EPlayerState.PS_WAITING_TO_SHOOT);
	}

	/// <summary>
	/// The ball prepared and not shot is put away.
	/// </summary>
	public void CancelBall()
	{
		ballInPlay = false;
		if (player.CurrentBall != null)
		{
			player.CurrentBall.gameObject.SetActive(false);
			player.DropBall();
		}
		player.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
	}
}
