/*
 * Drives the two hint bubbles above a player, only in one-versus-one team mode. Start takes the
 * PlayerStateController from the parent object. Each frame, Update reads that player's state and
 * the first Team1 player's state. For a non-controlled player while team 2 attacks, it shows a
 * filling timer, a tick or the ShowCreu icon. For the controlled player while holding, it shows an
 * alert. LateUpdate turns the bubbles toward the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayer : MonoBehaviour
{
    public UIPlayerBubble bubbleLeft;
    public UIPlayerBubble bubbleRight;

    private PlayerStateController thisPlayer;

    /// <summary>
    /// Side of the last anticipation: 1 after ANTICIPATE_LEFT (right bubble) and -1 after
    /// ANTICIPATE_RIGHT (left bubble). It picks which bubble shows the outcome. Starting at -1
    /// means an outcome before any anticipation uses the left bubble.
    /// </summary>
    private int dir = -1;

    // Use this for initialization
    void Start () 
	{
		// If the parent has no PlayerStateController, thisPlayer stays null and Update returns
		// early every frame.
		thisPlayer = transform.parent.GetComponent<PlayerStateController>();
	}

    void LateUpdate()
    {
        if (Game.Instance.cameraController == null) return;
        // Runs in LateUpdate so it faces the camera's position after this frame's moves.
        transform.LookAt(Game.Instance.cameraController.transform.position);
    }

    // Update is called once per frame
    void Update () 
	{
        if (Game.Instance.gameType != Game.GAME_TYPE.TEAM_ONE_VS_ONE ||
            thisPlayer == null) return;

        // Keeps the bubble animations at real-time speed under slow motion; below the threshold
        // their speeds are left unchanged.
        if (Time.timeScale > 0.001f)
        {
            bubbleLeft.animator.speed = 1f / Time.timeScale;
            bubbleRight.animator.speed = 1f / Time.timeScale;
        }

        // When the player is not controlled and team 2 is not attacking, nothing changes.
        if (!thisPlayer.isControlled)
        {
            if (Game.Instance.teamAttacking == 2) {
	            // This branch runs when the player is out of the anticipation states, or when the
	            // first Team1 player has already made a correct cover jump. The anticipation
	            // branches below run only while anticipating and before that jump.
	            if ((thisPlayer.currentStateEnum != EPlayerState.PS_TEAM_ANTICIPATE_LEFT && thisPlayer.currentStateEnum != EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) ||
	                (Game.Instance.Team1[0].CurrentState is PlayerCoveringState && ((PlayerCoveringState)Game.Instance.Team1[0].CurrentState).didJumpcorrect)) {
	                if (Game.Instance.Team1[0].CurrentState is PlayerCoveringState && ((PlayerCoveringState)Game.Instance.Team1[0].CurrentState).didJumpcorrect) {
	                    // ja s'ha anticipat correctament
	                    if(dir == 1)
	                        bubbleRight.ShowTick (dir);
	                    else
	                        bubbleLeft.ShowTick (dir);
	                } else if(thisPlayer.previousStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT || thisPlayer.previousStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT){
	                    // mostrar creu
	                    if(dir == 1)
	                        bubbleRight.ShowCreu();
	                    else
	                        bubbleLeft.ShowCreu();
	                }else{
	                    // No outcome to show, so both icons are hidden.
	                    bubbleLeft.HideIcon ();
	                    bubbleRight.HideIcon ();
	                }
	            }
	            // team controls bubble
	            // depending on the state of the cover bubble indicator
	            else if (thisPlayer.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_LEFT) {
	                dir = 1;
                    float per = 1f;
                    AnimatorStateInfo animatorStateInfoLeft = thisPlayer.animator.GetCurrentAnimatorStateInfo(0);
                    if (animatorStateInfoLeft.IsTag("anticipateR") || animatorStateInfoLeft.IsTag("anticipateL")){
                        // Remaining share of the anticipation window: at normalizedTime 0.4 it is
                        // (0.8 - 0.4) / 0.8 = 0.5, and at 0.8 it is 0. Outside the tagged
                        // animations the bubble stays full.
                        per = (0.8f - animatorStateInfoLeft.normalizedTime) / 0.8f;
                    }
                    bubbleRight.SetPercent (per);
                    bubbleRight.ShowIcon ();
	            } else if (thisPlayer.currentStateEnum == EPlayerState.PS_TEAM_ANTICIPATE_RIGHT) {
	                dir = -1;
                    float per = 1f;
                    AnimatorStateInfo animatorStateInfoRight = thisPlayer.animator.GetCurrentAnimatorStateInfo(0);
                    if (animatorStateInfoRight.IsTag("anticipateR") || animatorStateInfoRight.IsTag("anticipateL")){
                        per = (0.8f - animatorStateInfoRight.normalizedTime) / 0.8f;
                    }
                    bubbleLeft.SetPercent (per);
	                bubbleLeft.ShowIcon ();
	            }
	        } else if (thisPlayer.currentStateEnum == EPlayerState.PS_TEAM_HOLD) {
	        
	            PlayerStateController holderP = Game.Instance.Team1[0];

                // An alert only starts when neither bubble is showing: the right bubble when
                // handBouncing is 1, the left bubble otherwise.
                if (holderP == null) return;

	            // when the first player is controlled and there is a ball in defense
	            if (holderP.handBouncing == 1 && !bubbleLeft.isShowing && !bubbleRight.isShowing) {
	                //if the ball is in left
	                bubbleRight.ShowAlert ();
	            } else {
	                if (!bubbleLeft.isShowing && !bubbleRight.isShowing) bubbleLeft.ShowAlert ();
	            }
	        } else {
	            // In any other state, the controlled player's alerts are hidden.
	            bubbleLeft.HideAlert ();
	            bubbleRight.HideAlert ();
	        }
	    }
	}

}
