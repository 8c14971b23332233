/*
 * Shows a player's score multiplier badge. StepUpdate, called with the player each step, sets the
 * label, color and animation speeds. It plays the show animation when the rounded multiplier
 * changes and the hide animation once the multiplier drops below 1.5. Init must run first to clear
 * the remembered value and park the badge in its disabled state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplier : MonoBehaviour {

    public Text textMultiplier;
    public Animator animator;
    public Animator animatorText;
    public Color colorMin;
    public Color colorMax;

    private int currentMult;
    private int lastMult;

    public void Init()
    {
        // A value of -1 never equals a rounded multiplier of 2 or more, so the first value at or
        // above 1.5 after Init always plays the show animation.
        lastMult = -1;
        currentMult = 1;
        // Normalized time 1 jumps straight to the last frame of the disabled state.
        animator.Play("multiplierDisabled", 0, 1f);
        animatorText.Play("Still");
    }

    public void ShowMultiplier() {
        // The badge's show animation only restarts when it is not already playing, but the text
        // explosion restarts on every call.
        if ( !animator.GetCurrentAnimatorStateInfo(0).IsName("multiplierShow") )
            animator.Play("multiplierShow");
        
        animatorText.Play("multiplierTextExplosion");

    }

    public void HideMultiplier() {
        animator.Play("multiplierHide");
        animatorText.Play("Still");
    }

   public void StepUpdate(PlayerStateController player)
    {
        if (player == null || Game.Instance.gameObjectives == null || Game.Instance.gameObjectives.objective == null) return;

        if (Time.timeScale >= 0.001f)
        {
            // Dividing by timeScale keeps both animators at real-time speed during slow motion; at
            // timeScale 0.5 the badge runs at speed 2. Before that division, the text speed grows
            // with the multiplier from 0.2 up to 1. Lerp clamps its factor to 0–1, so a multiplier
            // of 1 gives 0.2. Below a timeScale of 0.001 the division is skipped and both
            // animators freeze.
            animatorText.speed = Mathf.Lerp(0.2f, 1, (player.multiplier / 9) - (1f / 9)) / (Time.timeScale);
            animator.speed = 1f / Time.timeScale;
        }
        else
        {
            animator.speed = 0f;
            animatorText.speed = 0f;
        }

        // Make sure that we have the latest value always
        // This is because the order of Updates is undetermined
        if (player.multiplier >= 1.5f)
            currentMult = Mathf.RoundToInt(player.multiplier);
        // Below 1.5, currentMult keeps its last value, so the label shows x1 after Init, or the
        // last multiplier while the badge hides.
        textMultiplier.text = "x" + currentMult.ToString();


        AnimatorStateInfo animatorState = animator.GetCurrentAnimatorStateInfo(0);
        if (player.multiplier >= 1.5f)
        {

            if ( lastMult != currentMult )            
            {
                lastMult = currentMult;
                ShowMultiplier();
            }

            // Uses the same factor as the text speed, so a multiplier of 1 gives colorMin.
            textMultiplier.color = Color.Lerp(colorMin, colorMax, (player.multiplier / 9) - (1f / 9));
            

        }
        else if (animatorState.IsName("multiplierShow") ||
                 animatorState.IsName("multiplierStay") ) 
        {   // If one is active I aggree the others will be too...
            // Hide only starts when no transition is running; the check repeats every step until
            // that holds.
            if (!animator.IsInTransition(0))  {
                HideMultiplier();
            }
        }

    }
 }
