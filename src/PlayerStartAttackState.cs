/*
 * Walks an attacker from the intro spot to their assigned court position at the start of a
 * possession. On entry the player is placed at introAttack, faced towards currentPos and put
 * straight into the homing phase. OnUpdate moves them forward until they arrive. Then the matching
 * defender covers, the attacker bounces in idle, possession counting starts and the camera follows
 * the attacking team.
 */
using UnityEngine;



public class PlayerStartAttackState : BasePlayerState
{

    public PlayerStartAttackState(PlayerStateController pc) : base(pc) { }

    Vector3 destinyPos;
    Quaternion rFinal;
    Quaternion rStart;
    Vector3 dirMove;
    float lerp = 0;
    public int state = 0;

    public override void OnEnterState()
    {
        base.OnEnterState();

        playerController.playerBounced = true;
		playerController.playerIsBouncing = true;

        playerController.input.Reset();
        // Teleports to the intro spot, so the walk always starts from the same place.
        playerController.transform.position = Game.Instance.positionsData.introAttack.position;

        destinyPos = playerController.currentPos.transform.position;
        rFinal = Quaternion.LookRotation( ( destinyPos- playerController.transform.position).normalized);

        Debug.DrawRay( destinyPos, Vector3.up, Color.green, 4 );

        playerController.ResetAllTriggers();

        if (playerController.handBouncing == 1)
        {
            playerController.animator.Play("Turbo_26_Walkbouncing_Right");
        }
        else
        {
            playerController.animator.Play("Turbo_26_Walkbouncing_Left");
        }

        state = 3;
        playerController.transform.rotation = rFinal;

        PlayerStateController defensePlayer = Game.Instance.GetDefenderFromAttacker( playerController );

        if (defensePlayer != null)
        {
            // Flags the matching defender, as PlayerStartDefenseState does for itself.
            defensePlayer.shouldResetCoverJump = true;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if ( playerController.input.DetectInput( playerController  ) )
        {
        }

        if (state == 3)
        {
            float distanceXZ = Vector2.Distance( new Vector2(playerController.transform.position.x, playerController.transform.position.z), new Vector2( destinyPos.x, destinyPos.z ) );

            dirMove = playerController.transform.forward;
            dirMove.y = 0;

            // Walk speed is fixed at one unit per second of TimeManagement.GetDT, whatever
            // MoveSpeed is.
            Vector3 diff = dirMove * 1 * TimeManagement.GetDT();

            float magnitude = diff.magnitude;

            // Arrives when this frame's step would reach the spot; snapping avoids overshoot.
            if ( distanceXZ <= magnitude  )
            {
                playerController.transform.position = destinyPos;
                FinishedGoTo();
            }
            else
            {
                playerController.transform.position += diff;
            }
        }
    }

    private void FinishedGoTo()
    {
        state = 0;

        PlayerStateController defensePlayer = Game.Instance.GetDefenderFromAttacker( playerController );
        if (defensePlayer != null)
            defensePlayer.ChangeState( EPlayerState.PS_COVERING );
        playerController.ChangeState(EPlayerState.PS_TEAM_IDLE_BOUNCING);
        Game.Instance.isCountingPosession = true;

        // Team 1 attacking gets CS_TEAM_ATTACK, any other value CS_TEAM_DEFENSE;
        // immediateTransition is cleared first so the camera blends.
        if (Game.Instance.teamAttacking == 1)
        {
            Game.Instance.cameraController.immediateTransition = false;
            Game.Instance.cameraController.ChangeState(ECameraState.CS_TEAM_ATTACK);
        }
        else
        {
            Game.Instance.cameraController.immediateTransition = false;
            Game.Instance.cameraController.ChangeState(ECameraState.CS_TEAM_DEFENSE);
        }       
    }
}
