/*
 * Starts a shot: an AI shooter gets its speed calculated, and the ball's points come from
 * input.Points. The shoot animation is triggered with shotPoints, and replay recording begins.
 * Each frame the shooter turns to face canasta on the ground plane.
 */
using UnityEngine;

public class PlayerTeamShootingState : BasePlayerState {

    float timeToChangeCamera;

    public PlayerTeamShootingState(PlayerStateController pc) : base(pc) { }

    float distanceToCanasta;

    public override void OnEnterState()
    {
        if (!playerController.isControlled)
        {
            playerController.input.calculateSpeed(playerController);
        }

        if (playerController.hasBall && playerController.CurrentBall != null)
        {
            // A value of 1 is raised to 2, so Points 1 gives 2 and Points 3 gives 3.
            if ( playerController.input.Points == 1 ) playerController.CurrentBall.points = 2;
            else playerController.CurrentBall.points = playerController.input.Points;
        }

        if (playerController.CurrentBall != null)
            playerController.animator.SetInteger("shotPoints", playerController.CurrentBall.points);

        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("shoot");

        playerController.playerIsBouncing = false;

        Game.Instance.replay.StartRecording();

        distanceToCanasta = GetDistanceToBasket();

    }

    public override void OnExitState()
    {

    }

    public override void OnUpdate()
    {
        Vector3 d = Game.Instance.canasta.transform.position - playerController.transform.position;
        d.y = 0;

        Quaternion r = Quaternion.LookRotation(d.normalized);
        // The Lerp factor of deltaTime*4 turns the shooter gradually while the shot animation
        // plays.
        playerController.transform.rotation = Quaternion.Lerp(playerController.transform.rotation, r, Time.deltaTime * 4);
    }
}
