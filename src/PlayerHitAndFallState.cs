/*
 * Knocks a player down: plays falldown and drops any held ball. After two seconds it returns to
 * the previous state if someone holds the ball, and otherwise sends the player to fight for it.
 */
using UnityEngine;



public class PlayerHitAndFallState : BasePlayerState {

    public PlayerHitAndFallState(PlayerStateController pc) : base(pc) { }

    float time;

    public override void OnEnterState()
    {
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("falldown");

        time = 2;

        if (playerController.hasBall)
        {
            playerController.DropBall();
        }
    }

    public override void OnExitState()
    {
        
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The countdown uses Time.deltaTime, so it follows the current time scale.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            if (Game.Instance.ball.player != null)
            {
                playerController.ChangeState(playerController.previousStateEnum);
            }
            else
            {
                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_FIGHT_FOR_BALL);
            }
        }
    }

    public override void OnUpdate(ref bool finished)
    {

    }
}
