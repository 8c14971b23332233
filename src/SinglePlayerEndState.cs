using UnityEngine;

/// <summary>
/// End of the solo or versus shooting round (GS_SINGLEPLAYER_END): the players lower their balls,
/// the winner celebrates and the loser hangs his head, and the mission-complete panel appears after
/// one second of unpaused time, as at the end of the three-point contest.
/// </summary>
public class SinglePlayerEndState : ThreePointEnd
{
	public SinglePlayerEndState(GameStateController sm) : base(sm) { }

	public override void OnEnterState()
	{
		// Team 1 wins by reaching a medal of its objective; in the versus round the opponent wins
		// otherwise.
		bool team1Won = Game.Instance.gameObjectives.CheckObjective() > 0;

		for (int i = 0; i < Game.Instance.Team1.Length; i++)
		{
			Game.Instance.Team1[i].DropBall();
			// The players have ended, so ChangeState refuses them; SetInitialState does not.
			Game.Instance.Team1[i].SetInitialState(team1Won ? EPlayerState.PS_WIN_CELEBRATION : EPlayerState.PS_LOOSE);
		}
		for (int i = 0; i < Game.Instance.Team2.Length; i++)
		{
			Game.Instance.Team2[i].DropBall();
			Game.Instance.Team2[i].SetInitialState(team1Won ? EPlayerState.PS_LOOSE : EPlayerState.PS_WIN_CELEBRATION);
		}

		panelDelay = 1;
		once = false;
	}
}
