/*
 * Drives a computer-controlled attacker in one-on-one play by asking ActionGiver for actions and
 * turning them into player state changes. iaAttackAction first forces an end-of-clock action when
 * possession or match time is nearly out. It then notes whether a defender in front has committed
 * to a hold, block or fall. At most once per timeAI seconds, it picks an action from the distance
 * to the basket and the defender's state. Higher difficulty shortens timeAI, and the difficulty is
 * passed to every ActionGiver call.
 */
using UnityEngine;

public class iAVersusController
{
    public PlayerStateController playerController;
    float waitTimeToAction;
    bool alreadyReacted;
    bool hasJustReacted;
    public int difficultyIA = 10;

    float lastTimeAI = 0.1f;
    float timeAI = 1.0f;

    public iAVersusController(PlayerStateController _player)
    {
        playerController = _player;
        difficultyIA = _player.difficultyIA;
        // The decision interval falls linearly with difficulty: 10 gives 1.375 s, and 100 gives
        // 0.25 s.
        timeAI = (-1.25f * difficultyIA / 100) + 1.50f;
    }

    /// <summary>
    /// GoIn becomes a shot when the player is already idle with the ball, otherwise a drive; Avoid
    /// is always a drive.
    /// </summary>
    void goStateFromAction(BaseIaValues.ActionTypes action)
    {
        switch (action)
        {
            case BaseIaValues.ActionTypes.Shoot:
                playerController.ChangeState(EPlayerState.PS_SHOOTING);
                break;
            case BaseIaValues.ActionTypes.Avoid:
                AI_AttackToBasket();
                break;
            case BaseIaValues.ActionTypes.Dunk:
                playerController.ChangeState(EPlayerState.PS_TEAM_DUNK);
                break;
            case BaseIaValues.ActionTypes.Feint:
                playerController.ChangeState(EPlayerState.PS_TEAM_FAINT);
                break;
            case BaseIaValues.ActionTypes.GoIn:
                if (playerController.currentStateEnum != EPlayerState.PS_TEAM_MODE_IDLE_BALL)
                    AI_AttackToBasket();
                else
                    goStateFromAction(BaseIaValues.ActionTypes.Shoot);
                break;

        }
    }

    public void iaAttackAction()
    {
        // With 1.1 s or less of possession left, the end-time action is taken on every call, ahead
        // of the interval check.
        if (Game.Instance.possessionTime <= 1.1f)
        {
            goStateFromAction(ActionGiver.EndTime(difficultyIA));
            return;
        }

        if (Game.Instance.gameObjectives == null)
        {
            return;
        }

        // Only timed one-on-one games check the match clock.
        if (Game.Instance.gameObjectives.objective.time.type == GameObjective.TimeRestriction.ETimeRestriction.TIME &&
           Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE)
        {
            if (Game.Instance.timeLeft <= 1.1f)
            {
                goStateFromAction(ActionGiver.EndTime(difficultyIA));
                return;
            }
        }

        PlayerStateController defender = Game.Instance.GetDefenderFromAttacker(playerController);
        bool defenderInFront = playerController.CurrentState.IsDefenderInFront();

        if (defender.currentStateEnum == EPlayerState.PS_TEAM_HOLD ||
            defender.currentStateEnum == EPlayerState.PS_TEAM_MODE_JUMP_BLOCK ||
            defender.currentStateEnum == EPlayerState.PS_TEAM_FALL)
        {
            // Reacts once per committed defender: waitTimeToAction is cut by the difficulty
            // percentage (50 halves it), and the latch holds through the next decision.
            if (!alreadyReacted)
            {
                if (defenderInFront)
                {
                    alreadyReacted = true;
                    waitTimeToAction -= (waitTimeToAction * difficultyIA / 100.0f);
                    hasJustReacted = true;

                }
            }
        }

        // Interval test, lengthened by waitTimeToAction. lastTimeAI starts at 0.1, so the first
        // decision comes at 0.1 + timeAI.
        if (Time.time - lastTimeAI - waitTimeToAction >= timeAI)
        {
            // A reaction set just before this decision survives it, and is cleared on the decision
            // after.
            if (alreadyReacted && !hasJustReacted)
                alreadyReacted = false;

            lastTimeAI = Time.time;
            waitTimeToAction = 0;
            hasJustReacted = false;

            float distance = playerController.CurrentState.GetDistanceToBasket();
            if (defenderInFront == false)
            {
                // Within 2 units of the basket with nobody in front.
                if (distance < 2.0f)
                {
                    goStateFromAction(ActionGiver.UndernetUndefended(difficultyIA));
                    return;
                }


                // An undefended player who is already driving or anticipating keeps doing so.
                if (playerController.currentStateEnum != EPlayerState.PS_TEAM_MODE_GOTO_BASKET &&
                    playerController.currentStateEnum != EPlayerState.PS_TEAM_ANTICIPATE_LEFT &&
                     playerController.currentStateEnum != EPlayerState.PS_TEAM_ANTICIPATE_RIGHT)
                {
                    if (defender.currentStateEnum == EPlayerState.PS_TEAM_FALL)
                    {
                        goStateFromAction(ActionGiver.AloneDefendDown(difficultyIA));
                        return;
                    }

                    goStateFromAction(ActionGiver.Alone(difficultyIA));
                    return;
                }

            }
            else
            {
                if (defender.currentStateEnum == EPlayerState.PS_TEAM_HOLD)
                {
                    goStateFromAction(ActionGiver.DefendHold(difficultyIA));
                    return;
                }
                else
                {
                    if (defender.currentStateEnum == EPlayerState.PS_TEAM_MODE_JUMP_BLOCK)
                    {
                        // Responds only once the block animation is past its first tenth.
                        if (defender.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
                        {
                            goStateFromAction(ActionGiver.DefendJump(difficultyIA));
                            return;
                        }
                    }
                    else
                    {
                        // A drive already in progress is left alone.
                        if (playerController.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT ||
                            playerController.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT)
                        {
                            return;
                        }
                        else
                        {
                            if (playerController.currentStateEnum != EPlayerState.PS_TEAM_MODE_GOTO_BASKET)
                            {
                                goStateFromAction(ActionGiver.NormalState(difficultyIA));
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    void AI_AttackToBasket()
    {
        // Random.Range(0, 2) yields 0 or 1, so each side has even odds. The direction sign matches
        // the state: +1 for right, -1 for left.
        if (Random.Range(0, 2) == 0)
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


    void Start()
    {

    }

    void Update()
    {

    }
}
