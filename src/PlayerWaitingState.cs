/*
 * Holds the ball before a shot: entry gives the ball to the player, syncs the rampage flag, starts
 * the waiting idle and clears input. Each update keeps the idle animation matched to the rampage
 * power, then moves to PS_SHOOTING on input or a 5 s timeout for a controlled player. An AI player
 * shoots after a random 0.1 to 0.3 s unless ghost.isFilled is set. Nothing runs while the game is
 * paused.
 */
using UnityEngine;

public class PlayerWaitingState : BasePlayerState {
    float timeWaitingIA;
    float timeout;

    public PlayerWaitingState(PlayerStateController pc) : base(pc) {
    }

    public override void OnEnterState() {
        timeWaitingIA = UnityEngine.Random.Range(0.1f,0.3f);
        playerController.GetBall();
        playerController.animator.SetBool("isRampage", playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive);
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("waiting_to_shoot_idle");
        playerController.input.Reset();
        timeout = 5f;

        // At step 7 of the T_FASE6_BOSS tutorial, steps back to 6 and calls DoMagic.
        if(God.instance.tutorial.status==Tutorial.ETutorialState.T_FASE6_BOSS && God.instance.tutorial.step==7)
        {
            God.instance.tutorial.step = 6;
            God.instance.tutorial.DoMagic();
        }
    }

   
    public override void OnExitState() {       
    }

    public override void OnUpdate() {

        if(Game.instance != null && Game.instance.isPaused)
        {
            return;
        }

        // Keeps the animator flag in step with the rampage power, which can switch on or off while
        // waiting.
        playerController.animator.SetBool("isRampage", playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive);
        if(playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive)
        {
            // If the rampage power is on but the rampage idle is not playing, retrigger the idle so
            // the animator picks the rampage branch.
            AnimatorStateInfo st = playerController.animator.GetCurrentAnimatorStateInfo(0);
            if(!st.IsName("rampage_idle"))
            {
                playerController.animator.SetTrigger("waiting_to_shoot_idle");
            }
        }

        // The reverse case: rampage_idle still plays after the power ended, so the retrigger
        // returns to the normal idle.
        if(!playerController.powerController.Powers[(int)EPowerType.P_RAMPAGE].IsActive)
        {
            AnimatorStateInfo st = playerController.animator.GetCurrentAnimatorStateInfo(0);
            if(st.IsName("rampage_idle"))
            {
                playerController.animator.SetTrigger("waiting_to_shoot_idle");
            }
        }

        if (playerController.isControlled) {            
            // timeout is checked before it is decremented, so the shot starts on the first update
            // after 5 s have run out.
            if (playerController.input.DetectInput(playerController) || timeout <= 0) {
                playerController.ChangeState(EPlayerState.PS_SHOOTING);
            }

            timeout -= Time.deltaTime;
        } else {
            // While ghost.isFilled is true the AI countdown is paused rather than reset.
            if(!playerController.ghost.isFilled)
            {
                timeWaitingIA -= TimeManagement.GetDT();
                if (timeWaitingIA <= 0) {
                    playerController.ChangeState(EPlayerState.PS_SHOOTING);
                }
            }
            
        }
    }
}
