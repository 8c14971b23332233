/*
 * Keeps a defender between its attacker and the basket and decides its reactions. Each update
 * first checks exits: an attacker dunk after a score, a loose ball, or an attacker still dunking.
 * It then computes a target on the basket–attacker line, turns to face the attacker and
 * accelerates toward the target. A controlled defender reacts to swipes compared against the
 * attacker's anticipate state, while an AI defender rolls against difficultyIA to block, jump,
 * fall or hold. The anticipate states set shouldResetCoverJump, which this state consumes to clear
 * its jump.
 */
using UnityEngine;
using System;

public class PlayerCoveringState : BasePlayerState {

    /// <summary>
    /// -1 waits at the target; 0 lasts no time, since the same update turns it into 2, so movement
    /// begins on the following update.
    /// </summary>
    int state; //-1:wait    0:anticipate     2:moving   

    Vector3 destiny;
    Quaternion rFinal;

    Vector3 dirMove;

    /// <summary>
    /// 70% of MoveSpeed per second, so from rest the defender reaches MoveSpeed in about 1.43 s.
    /// </summary>
    float acceleration;
    float currentV;

    /// <summary>
    /// Time.time when the attacker was seen shooting or feinting; -1 while not tracking.
    /// </summary>
    float timeAttackerShootStart;
    /// <summary>
    /// -1 after entry or reset; Jump sets it to -2.1, and the hold check reads values below -2 as a
    /// jump having happened.
    /// </summary>
    float timeAttackerMoveStart;

    /// <summary>
    /// Seconds accumulated while jump is true; the AI hold check needs at least 0.3.
    /// </summary>
    float timeInFrontJump;

    /// <summary>
    /// Time.time of the last fall roll; entry does not reset it, so the one-second gap also spans
    /// re-entries.
    /// </summary>
    float timeAlmostFell;

    bool jump;

    /// <summary>
    /// Set only when a controlled defender jumps, through a matching swipe or Jump.
    /// </summary>
    public bool didJumpcorrect = false;
    
    public PlayerCoveringState(PlayerStateController pc) : base(pc) {
    }

    public override void OnEnterState() {
		didJumpcorrect = false;
		playerController.ResetAllTriggers();
        playerController.animator.SetFloat("defense_speed", 0.0f);
        // instantTransition plays defense_move from its start instead of blending, and is consumed
        // here.
        if (playerController.instantTransition) {
            playerController.animator.Play("defense_move", 0, 0);
            playerController.instantTransition = false;
        } else {
            playerController.animator.SetTrigger("defense");
        }        

        state = -1;
        timeAttackerShootStart = -1.0f;
        timeAttackerMoveStart = -1.0f;

        acceleration = playerController.MoveSpeed * 0.7f;
        currentV = 0;
        timeInFrontJump = 0.0f;
        jump = false;
    }

    public override void OnExitState() {
    }

    public override void OnUpdate() {
        base.OnUpdate();

        if (playerController.playerDefending != null && playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_DUNK && Game.Instance.possessionScored) {
            playerController.ChangeState(EPlayerState.PS_IDLE_NO_BALL);
            return;
        }
        
        // Decays the blend parameter toward 0 each frame, more slowly while jumping (rate 2
        // against 10); the moving branch below pulls it back toward currentV.
        float f = Mathf.Lerp(playerController.animator.GetFloat("defense_speed"), 0.0f, Time.deltaTime * (jump == false ? 10.0f : 2.0f));
        playerController.animator.SetFloat("defense_speed", f);

		// Raised by an anticipate state on the attacker; clears the jump so the defender can react
		// to the new step.
		if (playerController.shouldResetCoverJump) {
			playerController.shouldResetCoverJump = false;
			jump = false;
			didJumpcorrect = false;
			currentV = 0.0f;
			timeAttackerMoveStart = -1.0f;
			timeInFrontJump = 0.0f;
			playerController.ResetAllTriggers();
			playerController.animator.SetTrigger("defense");
		}

        if (Game.Instance.ball.player == null) {
            currentV = 0;
            playerController.ChangeState(EPlayerState.PS_TEAM_MODE_FIGHT_FOR_BALL);
            return;
        }

        // Attacker dunking before a score: only the idle trigger, with no repositioning this
        // frame.
        if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_DUNK) {
            playerController.animator.SetTrigger("idle");
            return;
        }

        destiny = GetIdealPosition();

        Vector3 dirMirar =  playerController.playerDefending.transform.position-playerController.transform.position;
        dirMirar.y = 0;
        dirMove = (destiny - playerController.transform.position);
        dirMove.y = 0;
        dirMove = dirMove.normalized;
        rFinal = Quaternion.LookRotation(dirMirar.normalized);


        float distanceToDestiny = Vector3.Distance(playerController.transform.position, destiny);
        float distanceToBasket = Vector3.Distance(playerController.transform.position, new Vector3(Game.Instance.canasta.position.x, 0, Game.Instance.canasta.position.z));

        playerController.transform.rotation = Quaternion.Slerp(playerController.transform.rotation, rFinal, 20 * Time.deltaTime);

        // 0.05 is the arrival tolerance: farther away starts moving, closer stops.
        if (state == -1 && distanceToDestiny >= 0.05f) {
            state = 0;
        } if (state != -1 && distanceToDestiny < 0.05f) {
            state = -1;
        }

        if (state == 0) {
            state = 2;
        } else if (state == 2) {            
            //Let's move
            if (jump) {
                // A jump starts at three times a MoveSpeed and loses 40 times the acceleration per
                // second, but never drops below the attacker's MoveSpeed, so the defender keeps
                // pace with the drive.
                currentV -= acceleration * 40.0f * Time.deltaTime;
                currentV = Mathf.Clamp(currentV, playerController.playerDefending.MoveSpeed, 100);
            } else {
                currentV += acceleration * Time.deltaTime;
                currentV = Mathf.Clamp(currentV, 0, playerController.MoveSpeed);
            }

            playerController.animator.SetFloat("defense_speed", Mathf.Lerp(playerController.animator.GetFloat("defense_speed"), currentV, Time.deltaTime * 10));

            Vector3 dif = dirMove.normalized * currentV * TimeManagement.GetDT();

            float difMag = dif.magnitude;

            float distance = Vector2.Distance(new Vector2(playerController.transform.position.x, playerController.transform.position.z), new Vector2(destiny.x, destiny.z));
            // If this frame's step would overshoot, the defender snaps onto the target and waits.
            if (distance <= difMag) {
                playerController.transform.position = destiny;
                state = -1;
            } else {
                playerController.transform.position += dif;
            }
        }

        if (jump == true) {
            timeInFrontJump += Time.deltaTime;
        }
        if (playerController.isControlled)
        {
            // In the T_FASE6_BOSS tutorial the defender reacts only at step 48.
            if(God.instance.tutorial.status!=Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step== 48)
            {
				UpdateControlled();
            }
            
        }
        else
        {
             if(God.instance.tutorial.status!=Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step== 48)
             {
                 UpdateIA();
             }
        }
    }

    void UpdateControlled() {
        // A side swipe must go against the attacker's step: left matches ANTICIPATE_RIGHT, right
        // matches ANTICIPATE_LEFT. A match restores time scale 1, starts a jump at three times the
        // attacker's speed and fires the jump trigger. A mismatch restores time scale and falls.
        // Side swipes are ignored while jumping or when the attacker is not anticipating.
        switch (playerController.inputManager.DetectSwipe()) {
            case InputManager.INPUT.SWIPE_LEFT:
                if (!jump) {
                        if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT || playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) {
                            if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) {   
                                TimeManagement.SetTimeScale(1);                            
                                currentV = playerController.playerDefending.MoveSpeed * 3.0f;
                                jump = true;
                                didJumpcorrect = true;
                                playerController.ResetAllTriggers();
                                playerController.animator.SetTrigger("jump_defense_left");
                            } else {
                                TimeManagement.SetTimeScale(1);
                                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL);
                            }
                        }
                }
                break;
            case InputManager.INPUT.SWIPE_RIGHT:
                if (!jump) {
                        if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT || playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) {
                            if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT) {
                                TimeManagement.SetTimeScale(1);
                                currentV = playerController.playerDefending.MoveSpeed * 3.0f;
                                jump = true;
                                didJumpcorrect = true;
                                playerController.ResetAllTriggers();
                                playerController.animator.SetTrigger("jump_defense_right");
                            } else {
                                TimeManagement.SetTimeScale(1);
                                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL);
                            }
                        }
                }
                break;
            // Up and down act regardless of jump or attacker state.
            case InputManager.INPUT.SWIPE_UP:
                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK);
                break;
            case InputManager.INPUT.SWIPE_DOWN:
                playerController.ChangeState(EPlayerState.PS_TEAM_HOLD);
                break;
        }
    }

    /// <summary>
    /// Target on the flat line from basket to attacker, pulled one unit toward the basket, then
    /// scaled. An attacker 6 units out gives 5 units, so the target sits 4.5 units out with the
    /// ball or 2 without. An attacker closer than one unit gives a negative length, putting the
    /// target on the far side of the basket.
    /// </summary>
    Vector3 GetIdealPosition() {
        Vector3 aux;

        Vector3 dirBallPlayerA = playerController.playerDefending.transform.position - Game.Instance.canasta.position;
        dirBallPlayerA.y = 0;
        dirBallPlayerA = dirBallPlayerA - dirBallPlayerA.normalized;


        float scale;
        if (playerController.playerDefending.hasBall) {
            scale = 0.9f;
        } else {
            scale = 0.4f;
        }	

        Vector3 canastaPos = Game.Instance.canasta.position;
        aux = new Vector3(canastaPos.x, 0, Game.Instance.canasta.position.z) + dirBallPlayerA * scale;


        // Marks the target in the editor's scene view.
        Debug.DrawRay(aux, Vector3.up, Color.blue);

        return aux;
    }

    public override void Oncollision(Collision c) {
        base.Oncollision(c);
    }

    void UpdateIA() {

        if (timeAttackerShootStart < 0) {
            if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_SHOOTING || playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_FAINT) {
                timeAttackerShootStart = Time.time;
            }
        }

        if (timeAttackerShootStart > 0) {
            //0.25 is the time to recognize oppositor shooting
            //& it's multiplied by a max of 0.5 + difficulty
            if (Time.time - timeAttackerShootStart >= 0.25f + UnityEngine.Random.Range(0.0f, 0.5f) * (100.0f - playerController.difficultyIA) / 100.0f) {
                timeAttackerShootStart = -1;
                // Integer Range excludes its upper bound, so a real shot is blocked with chance
                // (difficulty + 1) / 150, 61/150 at difficulty 60. A feint draws a block with (139
                // - difficulty) / 140, 79/140 at 60, so weaker AIs bite on fakes more often.
                if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_SHOOTING && UnityEngine.Random.Range(0, 150) <= playerController.difficultyIA)
                {
					playerController.ChangeState(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK);
					return;
                } else if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_FAINT && UnityEngine.Random.Range(0, 140) > playerController.difficultyIA)
                {
					playerController.ChangeState(EPlayerState.PS_TEAM_MODE_JUMP_BLOCK);
					return;    
                }
            }
        }

       

        if (playerController.playerDefending != null) {
            bool jumped = false;
            if (!jump) {
                // Each frame an AI that is not jumping jumps with chance difficultyIA/100, but
                // only against an anticipating attacker unless difficulty exceeds 50.
                if (UnityEngine.Random.Range(0, 100) < playerController.difficultyIA && Time.time - timeAttackerMoveStart >= 0.3f * ((100 - playerController.difficultyIA) / 100.0f)) {
                    if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT || playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT || playerController.difficultyIA > 50) {
                        Jump();
                        jumped = true;
                    }
                }
            }

            // At most once per second while the attacker anticipates, the AI may fall; both rolls
            // must pass, which at difficulty 60 is 44/105 × 2/10, about 8%.
            if (!jumped && (Time.time - timeAlmostFell) > 1) {
                if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT || playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) {
                    timeAlmostFell = Time.time;
                    if (UnityEngine.Random.Range(0, 105) > playerController.difficultyIA && UnityEngine.Random.Range(0, 10) <= 1) {
                        playerController.ChangeState(EPlayerState.PS_TEAM_MODE_HIT_AND_FALL);
                    }
                }
            }
        }
       
       bool isInFront = IsAttackInFront(0.0f, 0.6f, 1);
		bool attackerGoesTowards = IsAttackerGoingTowardsDefenfer();
        if (isInFront) {
            // Hold needs all of these: the attacker in front and moving toward this defender, at
            // least 0.3 s of jump time, and the attacker in GOTO_BASKET at a position with
            // distanceToBasket 1. A Jump must also have happened since entry or the last reset.
            if (attackerGoesTowards && timeInFrontJump >= 0.3f && playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_MODE_GOTO_BASKET && timeAttackerMoveStart < -2 && playerController.playerDefending.currentPos.distanceToBasket == 1) {
                timeInFrontJump = 0;
                // Passing the gate resets the timer whether or not the roll (chance
                // difficultyIA/110) succeeds.
                if (UnityEngine.Random.Range(0, 110) < playerController.difficultyIA) {
					if (isInFront) {
						if (attackerGoesTowards) {
							if (playerController.playerDefending.currentStateEnum == EPlayerState.PS_TEAM_MODE_GOTO_BASKET) {
								playerController.ChangeState(EPlayerState.PS_TEAM_HOLD);
							}
						}
					}
                }
            }
        }
    }

   /// <summary>
   /// Used by the AI; here the speed comes from the defender's own MoveSpeed, not the attacker's as
   /// in the swipe path.
   /// </summary>
   public void Jump() {
        timeAttackerMoveStart = -2.1f;
        currentV = playerController.MoveSpeed * 3.0f;
        jump = true;

        if(playerController.isControlled)
        {
           didJumpcorrect = true;
        }
   }
}
