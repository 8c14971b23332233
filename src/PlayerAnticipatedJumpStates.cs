/*
 * Two mirrored states for an attacker's feint step to the left or right before driving to the
 * basket. On entry each state picks a time-scale slowdown. A controlled player switching dribbling
 * hand gets 0.1 slow motion at once. An AI attacker gets a skill-based value that is applied only
 * once the anticipate clip is playing. Entry also sets the covering defender's
 * shouldResetCoverJump, and updates fire the animation trigger after a short frame delay. Each
 * state records the new hand in handBouncing and switches to PS_TEAM_MODE_GOTO_BASKET at 80% of
 * the clip; exit restores time scale 1.
 */
using UnityEngine;

public class PlayerAnticipateLeft : BasePlayerState {
    /// <summary>
    /// Seconds of slow motion left for the controlled player; counted down only while the
    /// anticipateL clip plays.
    /// </summary>
    public float time;

    Quaternion rStart;
    Quaternion rInit;

    float lerp;
    float originalTime;

    /// <summary>
    /// Time scale chosen on entry; for an AI attacker it is applied on the first tagged frame.
    /// </summary>
    float scale;
    bool scaledUpdated;

    /// <summary>
    /// Frames left before the animation trigger; set to -1 once fired so it fires only once per
    /// entry.
    /// </summary>
    int framesUntilStartAnim;

    public PlayerAnticipateLeft(PlayerStateController p) : base(p) {
        
    }

    public override void OnEnterState() {        
        base.OnEnterState();
        scale = 1;

        // The right state leaves handBouncing at 1, so this branch is a controlled player
        // switching from a right step; time slows to 0.1 immediately.
        if(playerController.handBouncing == 1 && playerController.isControlled)
        {
            scale = 0.1f;
            time = 0.25f;
            TimeManagement.SetTimeScale(scale);
        }

        scaledUpdated = false;
        framesUntilStartAnim = 3;
        playerController.ResetAllTriggers();
        if (!playerController.isControlled) {
            
            PlayerStateController def = Game.Instance.GetDefenderFromAttacker(playerController);
            if(def==null)
            {
                TimeManagement.SetTimeScale(1);
            }
            else
            {
                // Defender defense minus attacker velocity; a stronger defender gives a lower,
                // slower scale.
                int diff = def.skills.defense - playerController.skills.velocity;
                const float skl_01 = 0.95f;
                const float skl_02 = 0.1f;

                // Line through (-100, 0.95) and (100, 0.1): m = 0.85 / -200 = -0.00425 and n = 0.1
                // + 0.425 = 0.525, so diff 0 gives 0.525 and diff 40 gives 0.355; the branches
                // below clamp outside ±100.
                float m = (skl_01-skl_02)/-200;
                float n = skl_02-m*100f;

                if(diff <= -100)
                {
                    scale = 0.95f;
                }
                else if(diff >= 100)
                {
                    scale = 0.1f;
                }
                else
                {
                    scale = m*diff + n;
                }

            
            } 

        }

		// Tells the defender covering this attacker to drop any jump in progress;
		// PlayerCoveringState reads and clears this flag on its next update.
		PlayerStateController coverer = Game.Instance.GetDefenderFromAttacker(playerController);
		if (coverer != null) coverer.shouldResetCoverJump = true;
		PositionData nextAttacking = playerController.currentPos.nextLeft;
        Vector3 dest = nextAttacking.transform.position;
        rInit = playerController.transform.rotation;
        // Direction to the next left position turned 30 degrees about the vertical axis, sign
        // chosen by goToBasketDir, kept as a facing rotation.
        Vector3 aux = Quaternion.Euler(0, playerController.goToBasketDir == 1 ? 30 : -30, 0)*(dest - playerController.transform.position).normalized;
        rStart = Quaternion.LookRotation(aux.normalized);
    }

    public override void OnExitState() {
        base.OnExitState();
        // Leaving by any path, including the switch to GOTO_BASKET, returns time to normal speed.
        TimeManagement.SetTimeScale(1);
    }

    public override void OnUpdate() {
        base.OnUpdate();

        // With a start value of 3 the trigger fires on the third update: 3→2, 2→1, then 1→0 and
        // the block below runs in the same call.
        if(framesUntilStartAnim>0)
        {
            framesUntilStartAnim--;
        }

        if(framesUntilStartAnim==0)
        {
            framesUntilStartAnim = -1;
            // The clip depends on the previous hand; handBouncing is then set to -1 for the next
            // anticipate state's entry check.
            if (playerController.handBouncing == -1) {
                playerController.animator.SetTrigger("anticipate_left_to_left");
            } else {
                playerController.animator.SetTrigger("anticipate_right_to_left");
            }
            playerController.handBouncing = -1;
        }

        AnimatorStateInfo info = playerController.animator.GetCurrentAnimatorStateInfo(0);
        // Everything below waits until the animator has entered a state tagged anticipateL, so the
        // AI slowdown is not applied during the transition.
        if (info.IsTag("anticipateL")) {
            if (info.normalizedTime >= 0.8f) {
                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_GOTO_BASKET);
            }

            if (playerController.isControlled) {

                time -= TimeManagement.GetDT();
                if(time<=0)
                {
                    TimeManagement.SetTimeScale(1);
                }
            }
            else if(!scaledUpdated)
            {
                // Only for an AI attacker, and only on the first tagged frame, the skill-based
                // scale from entry is applied.
                scaledUpdated = true;
                TimeManagement.SetTimeScale(scale);
                
            } 
        }
    }
}

public class PlayerAnticipateRight : BasePlayerState {
    Quaternion rStart;
    Quaternion rInit;

    float scale;
    bool scaledUpdated;
    public float time;

    int framesUntilStartAnim;
    public PlayerAnticipateRight (PlayerStateController p) : base(p) {
    }

    public override void OnEnterState() {
        base.OnEnterState();
        // Defaults to -1 so a controlled player without a hand switch gets time scale 1 as soon as
        // the tagged clip starts.
        time = -1;
        scale = 1;

        // handBouncing -1 is what the left state leaves, so this is the hand switch from a left
        // step.
        if(playerController.handBouncing == -1 && playerController.isControlled)
        {
            scale = 0.1f;
            time = 0.25f;
            TimeManagement.SetTimeScale(scale);
        }

        scaledUpdated = false;
        framesUntilStartAnim = 3;
        playerController.ResetAllTriggers();
        if (!playerController.isControlled) {
            
           PlayerStateController def = Game.Instance.GetDefenderFromAttacker(playerController);
            if(def==null)
            {
                TimeManagement.SetTimeScale(1);
            }
            else
            {
                // Same mapping as the left state: diff -100 or below gives 0.95, 100 or above
                // gives 0.1, linear between.
                int diff = def.skills.defense - playerController.skills.velocity;
                const float skl_01 = 0.95f;
                const float skl_02 = 0.1f;

                float m = (skl_01-skl_02)/-200;
                float n = skl_02-m*100f;

                if(diff <= -100)
                {
                    scale = 0.95f;
                }
                else if(diff >= 100)
                {
                    scale = 0.1f;
                }
                else
                {
                    scale = m*diff + n;
                }

            
            } 
        }

 		PlayerStateController coverer = Game.Instance.GetDefenderFromAttacker(playerController);
 		if (coverer != null) coverer.shouldResetCoverJump = true;
        PositionData nextAttacking = playerController.currentPos.nextRight;
        Vector3 dest = nextAttacking.transform.position;
        rInit = playerController.transform.rotation;
        Vector3 aux = Quaternion.Euler(0, playerController.goToBasketDir == 1 ? 30 : -30, 0)*(dest - playerController.transform.position).normalized;
        rStart = Quaternion.LookRotation(aux.normalized);
    }

    public override void OnExitState() {        
        base.OnExitState();
        TimeManagement.SetTimeScale(1);
    }

    public override void OnUpdate() {
        base.OnUpdate();

        if(framesUntilStartAnim>0)
        {
            framesUntilStartAnim--;
        }

        if(framesUntilStartAnim==0)
        {
            framesUntilStartAnim = -1;
            // Clip chosen from the previous hand; handBouncing becomes 1 afterwards.
            if (playerController.handBouncing == -1) {
                playerController.animator.SetTrigger("anticipate_left_to_right");
            } else {
                playerController.animator.SetTrigger("anticipate_right_to_right");
            }
            playerController.handBouncing = 1;
        }

        AnimatorStateInfo info = playerController.animator.GetCurrentAnimatorStateInfo(0);
        if (info.IsTag("anticipateR")) {

            if (info.normalizedTime >= 0.8f) {
                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_GOTO_BASKET);
            }

            if (playerController.isControlled) {

                time -= TimeManagement.GetDT();
                if(time<=0)
                {
                    TimeManagement.SetTimeScale(1);
                }
            }
            
            // Not an else branch here: a controlled player also gets its entry scale applied once,
            // 0.1 on a hand switch or 1 otherwise, while the countdown above restores 1 when time
            // reaches 0.
            if(!scaledUpdated)
            {
                scaledUpdated = true;
                TimeManagement.SetTimeScale(scale);
            }
        }
    }
}
