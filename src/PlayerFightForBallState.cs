/*
 * Chases a loose ball: each update turns toward the ball's ground position and runs at MoveSpeed
 * once facing within 20 degrees of it. Reaching that spot, or touching a collider tagged BALL,
 * ends the chase by going idle and resetting the team's states, unless the possession has scored.
 * Once someone holds the ball or the possession has scored, the player stops moving and only plays
 * an ending animation: loose2 for the shooter's defender, idle_noball for others.
 */
using UnityEngine;

public class PlayerFightForBallState : BasePlayerState {
    Vector3 destinyPos;
    Quaternion rFinal;

    Vector3 dirMove;

    /// <summary>
    /// Only 2 moves the player; arrival sets 0.
    /// </summary>
    int state; //0: stop    2: goto

    public PlayerFightForBallState(PlayerStateController pc) : base(pc) {
    }

    public override void OnEnterState() {
        state = 2;
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("run");
    }

    public override void OnExitState() {
        state = 0;
    }

    public override void OnUpdate() {
        base.OnUpdate();

        if (Game.Instance.ball.player != null || Game.Instance.possessionScored) {
            AnimatorStateInfo i = playerController.animator.GetCurrentAnimatorStateInfo(0);
            // Triggers are set only when not already idle and not mid-transition, so they are not
            // refired every frame.
            if (!i.IsName("idle") && !playerController.animator.IsInTransition(0)) {
                playerController.ResetAllTriggers();
                        if (Game.Instance.GetDefenderFromAttacker(Game.Instance.ball.playerShot) == playerController) {
                            playerController.animator.SetTrigger("loose2");
                        } else {
                            playerController.animator.SetTrigger("idle_noball");
                        }
            }
            return;
        } else {
            AnimatorStateInfo i = playerController.animator.GetCurrentAnimatorStateInfo(0);
            // Restores the run animation if it is not playing while the ball is loose.
            if (!i.IsName("run1") && !playerController.animator.IsInTransition(0)) {
                playerController.ResetAllTriggers();
                playerController.animator.SetTrigger("run");
            }
        }

        destinyPos = GetDestiny();

        rFinal = GetDirection();
        if (state == 2) {
            playerController.transform.rotation = Quaternion.Slerp(playerController.transform.rotation, rFinal, TimeManagement.GetDT() * 5.0f);

            // Movement waits until the turn is nearly done, so the player runs forward rather than
            // sideways.
            if (Vector3.Angle(playerController.transform.forward, dirMove) < 20) {
                Vector3 dif = playerController.transform.forward * playerController.MoveSpeed * TimeManagement.GetDT();
                float difMag = dif.magnitude;

                float distance = Vector2.Distance(new Vector2(playerController.transform.position.x, playerController.transform.position.z), new Vector2(destinyPos.x, destinyPos.z));
                if (distance <= difMag) {

                    // A ball more than 2 units above the player is still in the air; the player
                    // stops short and tries again next frame.
                    if(Game.Instance.ball.transform.position.y > playerController.transform.position.y + 2.0f)
                    {
                        return;
                    }

                    playerController.transform.position = destinyPos;
                    Vector3 dirMirar = Game.instance.canasta.position - playerController.transform.position;
                    dirMirar.y = 0;

                    rFinal = Quaternion.LookRotation(dirMirar.normalized);
                    state = 0;

                    // After a score the player stays put in state 0 and this state keeps running.
                    if (!Game.Instance.possessionScored) {
                        playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
                        playerController.ResetStateTeam(playerController.team);
                    }
                } else {
                    playerController.transform.position += dif;
                }
            }
        }

        if (playerController.isControlled) {

        }
    }

    Quaternion GetDirection() {
        Vector3 dirMirar = destinyPos - playerController.transform.position;
        dirMirar.y = 0;
        dirMove = dirMirar.normalized;
        return Quaternion.LookRotation(dirMirar.normalized);
    }

    Vector3 GetDestiny() {
        Vector3 aux;

        // Keeps the player's own height, so only x and z follow the ball.
        aux = playerController.transform.position;
        aux.x = Game.Instance.ball.transform.position.x;
        aux.z = Game.Instance.ball.transform.position.z; 

        return aux;
    }

    public override void Oncollision(Collision c) {
        base.Oncollision(c);

        // Touching the ball counts as reaching it, with the same possessionScored guard as
        // arrival.
        if (c.collider.tag == "BALL" && playerController.currentStateEnum == EPlayerState.PS_TEAM_MODE_FIGHT_FOR_BALL) {
            if (!Game.Instance.possessionScored) {
                playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
                playerController.ResetStateTeam(playerController.team);
            }
        }
    }
}
