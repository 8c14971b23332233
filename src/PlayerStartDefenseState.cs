/*
 * Keeps a defender in the defense_move animation at zero defense_speed while a possession starts,
 * replaying it whenever the base layer leaves that state.
 */
using UnityEngine;

public class PlayerStartDefenseState : BasePlayerState
{
    public PlayerStartDefenseState(PlayerStateController pc) : base(pc) { }

    Vector3 destinyPos;
    Quaternion rFinal;
    Quaternion rStart;
    Vector3 dirMove;
    float lerp = 0;
    public int state = 0;

    public override void OnEnterState()
    {
        base.OnEnterState();

        playerController.ResetAllTriggers();
        playerController.animator.SetFloat( "defense_speed", 0 );
        playerController.animator.Play( "defense_move" );
        // Flags the defender's cover jump for reset, as the attacker's start state does.
        playerController.shouldResetCoverJump = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if ( !playerController.animator.GetCurrentAnimatorStateInfo(0).IsName("defense_move") )
        {
            playerController.animator.Play( "defense_move" );
        }
    }
}
