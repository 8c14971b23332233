/*
 * Holds a ball carrier standing still without dribbling, set to shoot. A controlled player can
 * only shoot, dunk or faint from here; side swipes do nothing. An AI player defers to
 * iaController.iaAttackAction. Both run only outside the boss tutorial phase or at its step 48.
 */
using UnityEngine;

public class PlayerIdleBallState : BasePlayerState
{
    public PlayerIdleBallState(PlayerStateController pc) : base(pc) { }

    float delayActions;
    float lastAction;

    float delayIdleBallStart;

    public override void OnEnterState()
    {
		playerController.ResetAllTriggers();

		// instantTransition starts idle2 at once from its first frame instead of blending by
		// trigger, and is cleared so it applies to one entry only.
		if ( playerController.instantTransition )
		{
			playerController.animator.Play("idle2", 0, 0f);
			playerController.instantTransition = false;
		}
		else
		{
			playerController.animator.SetTrigger("waiting_to_shoot_idle");
		}        

        if (playerController.isControlled)
        {
            delayActions = 0.1f;
        }
        else
        {
            delayActions = Mathf.Lerp(0.05f, 0.3f, (100 - playerController.difficultyIA)/100.0f);
        }

        delayIdleBallStart = 0;
        lastAction = Time.time + delayIdleBallStart;

        // Unlike the bouncing idle, the ball is held rather than dribbled.
        playerController.playerIsBouncing = false;
	}

	public override void OnExitState()
    {
        
    }

    public override void OnUpdate()
    {     


        if (playerController.isControlled)
        {
            //Tutorial
            if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step == 48)
            {
                UpdateControlled();
            }
        }
        else
        {
            if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step == 48)
            {
                UpdateIA();
            }
        }
    }

    private void UpdateControlled()
    {
        if (playerController.input.DetectInput(playerController))
        {
            // Same rule as the other ball states: dunk when within 3 units of canasta projected to
            // y = 0 with no defender in front, and shoot otherwise.
            float d = Vector3.Distance(playerController.transform.position, new Vector3(Game.Instance.canasta.position.x, 0, Game.Instance.canasta.position.z));
            
            if (!IsDefenderInFront() && d < 3)
            {
                playerController.ChangeState(EPlayerState.PS_TEAM_DUNK);
            }
            else
            {
                playerController.ChangeState(EPlayerState.PS_SHOOTING);
            }

            return;
        }

        InputManager.INPUT sw = playerController.inputManager.DetectSwipe();

        // Only a tap acts here; side swipes are ignored while the ball is held.
        switch (sw)
        {
            case InputManager.INPUT.SWIPE_DOWN:
                break;
            case InputManager.INPUT.TAP:
                playerController.ChangeState( EPlayerState.PS_TEAM_FAINT );
                break;
        }
    }

    private void UpdateIA()
    {
        playerController.iaController.iaAttackAction();
    }

    private void AI_Faint()
    {
        playerController.ChangeState(EPlayerState.PS_TEAM_FAINT);
    }

    private void AI_Shoot()
    {
        playerController.ChangeState(EPlayerState.PS_SHOOTING);
    }

    private void AI_AttackToBasket()
    {
        // Picks a side with even odds, since Random.Range's integer form excludes 2.
        if (Random.Range(0,2) == 0)
        {
            playerController.goToBasketDir = 1;
            playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_RIGHT);
        }
        else
        {
            playerController.goToBasketDir = -1;
            playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_LEFT);
        }
    }
}
