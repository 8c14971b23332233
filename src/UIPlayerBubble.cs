/*
 * Animates one hint bubble: an alert, an icon with a fill amount, a success tick in either
 * direction, and the ShowCreu fail icon. Each method checks the animator's current state before
 * playing, so callers such as UIPlayer can call them every frame without restarting an animation
 * or repeating its sound. isShowing becomes true when ShowAlert or ShowIcon starts an animation,
 * and false when a hide, tick or ShowCreu animation starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerBubble : MonoBehaviour {

    public Animator animator;
    public Image imgFill;

    [HideInInspector]
    public bool isShowing = false;

    AudioClip audio_defensa_encert;
    AudioClip audio_defensa_error;

    // Use this for initialization
    void Start () {
        audio_defensa_encert = (AudioClip)Resources.Load("Audios/defensa_encert"); 
        audio_defensa_error = (AudioClip)Resources.Load("Audios/defensa_error"); 
        // Normalized time 1 puts the bubble at the last frame of its disabled state.
        animator.Play("BubbleDisabled", 0, 1f);
        isShowing = false;
    }
	
	public void ShowAlert() {
        // Unlike the hide methods, ShowAlert does not skip the disabled state, so it can start
        // from hidden.
        if ( !animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleAlertIn") )
        {
            animator.Play("BubbleAlertIn");
            isShowing = true;
        }
	}
	
	public void HideAlert()
	{
        // Skipped while already hiding or disabled, so a hidden bubble never plays its out
        // animation.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleAlertOut"))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleDisabled"))
            {
                isShowing = false;
                animator.Play("BubbleAlertOut");
            }
        }
	}

    public void ShowIcon()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleIconIn"))
        {
            animator.Play("BubbleIconIn");
            isShowing = true;
        }
    }

    public void HideIcon()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleIconOut"))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleDisabled"))
            {
                animator.Play("BubbleIconOut");
                isShowing = false;
            }
        }
    }

    public void ShowCreu()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleIconFail"))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleDisabled"))
            {
                // The sound plays once, because later calls see the fail state and skip.
                AudioSource.PlayClipAtPoint(audio_defensa_error, Vector3.zero);
                isShowing = false;
                animator.Play("BubbleIconFail");
            }
        }
    }

    public void SetPercent(float v) {
        // The value is passed to the image as is; UIPlayer sends the remaining share of the
        // anticipation window.
        imgFill.fillAmount = v;
    }

    public void ShowTick(int dir)
    {
        // Both tick states are checked, so once either tick plays, further calls with any dir do
        // nothing until the state changes.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleIconGoodLeft"))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleIconGoodRight"))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BubbleDisabled"))
                {
                    AudioSource.PlayClipAtPoint(audio_defensa_encert, Vector3.zero);
                    isShowing = false;

                    if (dir == 1)
                        animator.Play("BubbleIconGoodRight");
                    else
                        animator.Play("BubbleIconGoodLeft");
                }
            }
        }
    }
}
