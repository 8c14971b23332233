/*
 * Waits after a shot: unless the possession has scored, it switches to the shot camera after a
 * short delay. After 2.5 seconds of game time with nobody holding the ball, it sends the player to
 * fight for it.
 */
using UnityEngine;

public class PlayerTeamShootingWaitState : BasePlayerState {

    public PlayerTeamShootingWaitState(PlayerStateController pc) : base(pc) { }

    float remaining;
    float distanceToCanasta;
    float cameraDelay;

    public override void OnEnterState()
    {

        remaining = 2.5f;
        distanceToCanasta = GetDistanceToBasket();
        cameraDelay = 0.01f;
    }

    public override void OnExitState()
    {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if ( Game.Instance.possessionScored  ) return;

        if ( distanceToCanasta >= 0.1f )
        {
            cameraDelay -= Time.deltaTime;
            if ( cameraDelay <= 0 )
            {
                // Zeroing works as a done flag, so the camera changes once; a shooter under 0.1
                // from canasta never triggers it.
                distanceToCanasta = 0;

                Game.Instance.cameraController.ChangeState(ECameraState.CS_TEAM_SHOOT);
            }
        }


        remaining -= TimeManagement.GetDT();

        if (remaining <= 0 && Game.Instance.ball.player == null)
        {
            playerController.ChangeState( EPlayerState.PS_TEAM_MODE_FIGHT_FOR_BALL );
            return;
        }
    }
}
