/*
 * Holds a dribbling ball carrier between moves and dispatches their next action. A controlled
 * player can shoot or dunk, swipe sideways to start an anticipate move, or tap to faint, once
 * delayActions has passed since lastAction. An AI player hands each frame to
 * iaController.iaAttackAction. Entering resets numberMoves, so drive counting restarts here.
 */
using UnityEngine;

public class PlayerIdleBallBouncingState : BasePlayerState
{
    public PlayerIdleBallBouncingState(PlayerStateController pc) : base(pc) { }

    float delayActions;
    float lastAction;
    float delayIdleBallStart;

    public override void OnEnterState()
    {
        playerController.numberMoves = 0;

        playerController.ResetAllTriggers();
        playerController.animator.SetFloat("attack_speed", 0);

        if (playerController.handBouncing == 1)
        {
            playerController.animator.SetTrigger("run_bounce_right");
        }
        else
        {
            playerController.animator.SetTrigger("run_bounce_left");
        }

        if (playerController.isControlled)
        {
            delayActions = 0.1f;
        }
        else
        {
            // AI reaction delay by difficulty: 100 gives 0.1 seconds, 50 gives 0.25 and 0 gives
            // 0.4.
            delayActions = Mathf.Lerp(0.1f, 0.4f, (100 - playerController.difficultyIA)/100.0f);
        }

        // After a change of possession, stale input is cleared and 0.5 seconds are added; clearing
        // newPossession limits this to the first entry.
        if ( playerController.newPossession )
        {
            playerController.input.Reset();
            delayIdleBallStart = 0.5f;
        }
        else
        {
            delayIdleBallStart = 0;
        }

       playerController.newPossession = false;


        // lastAction is set once per entry, possibly in the future, so the first action waits
        // delayIdleBallStart plus delayActions.
        lastAction = Time.time + delayIdleBallStart;

        playerController.playerIsBouncing = true;
        playerController.playerBounced = true;


        // A tutorial hook that advances the boss tutorial when the carrier reaches idle at step 5.
        if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS && God.instance.tutorial.step == 5)
        {
            God.instance.tutorial.DoMagicStep();
        }

    }

    public override void OnExitState()
    {

    }

    public override void OnUpdate()
    {
        if (playerController.isControlled)
        {
            // In the boss tutorial, actions resume from step 48 onwards.
            if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step >= 48)
            {
                UpdateControlled();
            }
        }
        else
        {
            if (God.instance.tutorial.status != Tutorial.ETutorialState.T_FASE6_BOSS || God.instance.tutorial.step >= 48)
            {
                UpdateIA();
            }
        }
    }

    private void UpdateControlled()
	{

		if (Time.time - lastAction >= delayActions)
		{

			if ( CanShoot())
			{
				DETECTSHOOT();
			}

			InputManager.INPUT sw = playerController.inputManager.DetectSwipe();

			switch (sw)
			{
				case InputManager.INPUT.SWIPE_DOWN:
					break;
				case InputManager.INPUT.SWIPE_LEFT:
					if (CanLeft())
					{
						LEFT();
					}
					break;
				case InputManager.INPUT.SWIPE_RIGHT:
					if (CanRight())
					{
						RIGHT();
					}
					break;
				case InputManager.INPUT.TAP:
					if (CanTap())
					{					    
					    TAP();
					}
					break;								
			}
		}
	}

	public bool CanShoot()
	{
		return true;
	}

	public bool CanTap()
	{

        return true;
	}

	public bool CanLeft()
	{

        return true;
	}

	public bool CanRight()
	{

	    return true;
	}

	private void DETECTSHOOT()
	{
		if (playerController.input.DetectInput(playerController))
		{
			// Dunk within 3 units of canasta on the ground plane with no defender in front; shoot
			// otherwise.
			float d = Vector3.Distance(playerController.transform.position, new Vector3(Game.Instance.canasta.position.x, 0, Game.Instance.canasta.position.z));

			if ( !IsDefenderInFront() && d < 3 )
			{
				playerController.ChangeState(EPlayerState.PS_TEAM_DUNK);
			}
			else
			{
				playerController.ChangeState(EPlayerState.PS_SHOOTING);
			}

			return;
		}
	}

	private void TAP()
	{
		playerController.ChangeState(EPlayerState.PS_TEAM_FAINT);
	}

	private void LEFT()
	{
		// The direction is stored before the state change, so PlayerGoToBasketState later picks
		// its target side from it.
		playerController.goToBasketDir = -1;
		playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_LEFT);
	}

	private void RIGHT()
	{
		playerController.goToBasketDir = 1;
		playerController.ChangeState(EPlayerState.PS_TEAM_ANTICIPATE_RIGHT);
    }

    private void UpdateIA()
    {
        playerController.iaController.iaAttackAction();
    }
}
