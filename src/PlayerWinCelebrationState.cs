/*
 * Plays the win animation and reports completion through OnUpdate(ref bool finished), which sets
 * finished once a WIN-tagged state reaches normalizedTime 0.99999, the end of its first play. It
 * never clears the flag, and the parameterless OnUpdate does nothing.
 */
using UnityEngine;

public class PlayerWinCelebrationState : BasePlayerState {
    public PlayerWinCelebrationState(PlayerStateController pc) : base(pc) {
    }

    public override void OnEnterState() {
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("win");
    }

    public override void OnExitState() {
    }

    public override void OnUpdate(ref bool finished) {
		AnimatorStateInfo state = playerController.animator.GetCurrentAnimatorStateInfo(0);
		if (state.IsTag("WIN")) {
			if(playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99999f) {
            	finished = true;
			}           
        }
    }

    public override void OnUpdate() {
        
    }
}
