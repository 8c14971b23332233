/*
 * Drives the main-menu camera and its header, body and footer UI animators, switching between the
 * main camera and the arcade camera. CrossFadeArcade and CrossFadeMain each start a coroutine that
 * shows the loading popup, swaps which camera is enabled and plays the matching animations before
 * hiding the popup. Update counts down a short frame delay, then hides the initial loading popup
 * and requests a post-load interstitial. Once the body animator has left its PreIntro state,
 * Update acts on at most one pending static navigation flag per frame and clears it, so each
 * request runs once.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SocialPlatforms.GameCenter;

public class CameraMainController : MonoBehaviour
{
	public Animator uiBodyAnimator;
	public Animator uiFooterAnimator;
	public Animator uiHeaderAnimator;
	
	public MainArcadeController mainArcade;
	public TutorialMainCamera tutorialMainC;
	public Camera cameraArcade;

	public char state;

	public AnimationCurve fadeCurve;
	public InputManager input;
	public Animator animator;
	private bool bArcadeTransition = false; 
	
	public float crossFadeTime = 0.3f;

	/// <summary>
	/// Set from outside to ask Update to open a screen once the intro is over; Update clears
	/// whichever one it handles.
	/// </summary>
	public static bool vullAanarATeam = false;
	public static bool vullAnarATemEdit = false;
	public static bool vullAanarAMulti = false;
	public static bool vullAanarAEvento = false;
    
    private AudioClip audio_swipe;

	/// <summary>
	/// Raised by BeginCameraArcadeTransition before the arcade fade starts; null when nothing has
	/// subscribed.
	/// </summary>
	public static event Action eOnPlay;

	static CameraMainController()
	{
	}

	void Start () {
       audio_swipe = (AudioClip)Resources.Load("Audios/menu_canvi seccions");
		Time.timeScale = 1.0f;
		TimeManagement.SetTimeScale(1);
	}
	
	/// <summary>
	/// Frames left before the loading popup is hidden: counts 30 down to 0, acts once, then is
	/// parked at -1 so neither branch in Update runs again.
	/// </summary>
	private int frametohideLoading = 30;

	/// <summary>
	/// Returns from the arcade: the first yield lets the loading popup appear for a frame before
	/// the customizer model is destroyed, and the popup is hidden only after unused assets have
	/// been unloaded.
	/// </summary>
	IEnumerator cCrossFadeMain(){
		UIGenericPopup.Instance.ShowLoading();
		
		yield return null;
		if(mainArcade.player != null && mainArcade.player.customizer != null && mainArcade.player.customizer.Model != null)
			Destroy(mainArcade.player.customizer.Model.gameObject);
		
		this.GetComponent<Camera>().enabled = true;
		cameraArcade.enabled = false;

		animator.Play("cam_main_arcade_transition_reverse", 0, 0);
		tutorialMainC.OnBackFromGlory();

		yield return Resources.UnloadUnusedAssets();
		UIGenericPopup.Instance.HideLoading();
	}
	

	public void CrossFadeMain(){
		StartCoroutine(cCrossFadeMain());
	}
	
	/// <summary>
	/// Enters the arcade: waits for mainArcade.cInitFill to finish before showing the glory UI, and
	/// waits for end of frame before reporting visibility and switching to the arcade camera.
	/// </summary>
	IEnumerator cCrossFadeArcade(){
		yield return null;
		UIGenericPopup.Instance.ShowLoading();
		yield return null;
		yield return StartCoroutine(mainArcade.cInitFill());
		ShowGloryUI();
		yield return new WaitForEndOfFrame();

		mainArcade.ArcadeDidBecomeVisible();

		this.GetComponent<Camera>().enabled = false;
		cameraArcade.enabled = true;
		UIGenericPopup.Instance.HideLoading();
	}
	private void ShowGloryUI()
	{
		uiBodyAnimator.Play("GloryIn");
		uiFooterAnimator.Play("FooterGloryIn");
	}
	public void CrossFadeArcade(){
		StartCoroutine(cCrossFadeArcade());
	}

	public void BeginCameraArcadeTransition(){
		// Subscribers are notified before the crossfade coroutine starts.
		if (eOnPlay != null)
			eOnPlay();

		CrossFadeArcade();
		
	}

	private void SwipeMenuAudio(){
        AudioSource.PlayClipAtPoint(audio_swipe, transform.position);
    }

	void Update()
	{
		if(frametohideLoading > 0)
			frametohideLoading--;
		
		if(frametohideLoading == 0)
		{
			UIGenericPopup.Instance.HideLoading();
			frametohideLoading = -1;
			InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen);
		}

        // Nothing below runs while the body animator is in PreIntro, so requests wait for the
        // intro to end; the else-if chain handles only the first set flag each frame and leaves
        // the others for later frames.
        if (!uiBodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("PreIntro"))
        {
            if (vullAnarATemEdit)
            {
                CameraMainController.vullAnarATemEdit = false;
                MainArcadeController.goToArcade = false;
                uiBodyAnimator.SetInteger("Screen", 3);
                uiBodyAnimator.Play("PlayerEditIn");
                uiHeaderAnimator.SetInteger("Screen", 3);
                uiFooterAnimator.Play("FooterPlayerEditIn");
                uiFooterAnimator.SetInteger("Screen", 3);

                UIHome.Instance.uiTeamManager.editPlayer(0);
            }
            else if (vullAanarATeam)
            {
                CameraMainController.vullAanarATeam = false;
                uiBodyAnimator.SetTrigger("ArcadeToTeam");
                uiBodyAnimator.SetInteger("Screen", 3);
                uiHeaderAnimator.SetInteger("Screen", 3);
                uiFooterAnimator.SetTrigger("ArcadeToTeam");
                uiFooterAnimator.SetInteger("Screen", 3);
            }
            else if (vullAanarAMulti)
            {
                CameraMainController.vullAanarAMulti = false;
                uiBodyAnimator.SetTrigger("ArcadeToMultiplayer");
                uiBodyAnimator.SetInteger("Screen", 1);
                uiHeaderAnimator.SetInteger("Screen", 1);
                uiFooterAnimator.SetTrigger("ArcadeToMultiplayer");
                uiFooterAnimator.SetInteger("Screen", 1);
            }
            else if (vullAanarAEvento)
            {
                CameraMainController.vullAanarAEvento = false;
                uiBodyAnimator.Play("EventsRightIn");
                uiBodyAnimator.SetInteger("Screen", 2);
                uiHeaderAnimator.SetInteger("Screen", 2);
                uiFooterAnimator.Play("FooterEventsIn");
                uiFooterAnimator.SetInteger("Screen", 2);
            }
            else if (MainArcadeController.goToArcade)
            {
                // Jumps GloryIn to its end (normalized time 1) instead of animating it.
                uiBodyAnimator.Play("GloryIn", 0, 1);
                uiFooterAnimator.SetTrigger("bug");
                uiFooterAnimator.SetInteger("Screen", 5);
                uiBodyAnimator.SetInteger("Screen", 5);
                MainArcadeController.goToArcade = false;
                CrossFadeArcade();
                bArcadeTransition = false;
                
                // A pending boss popup is shown once with the first team player's avatar name and
                // then cleared.
                if (MainArcadeController.cartoonTypeToShow != EditedMatch.PopupType.None)
                {
                    UIGenericPopup.Instance.ShowBoss(MainArcadeController.cartoonTypeToShow, MainArcadeController.cartoonLiteralToShow, God.usuari.userTeam.players[0].avatar.name);
                    MainArcadeController.cartoonTypeToShow = EditedMatch.PopupType.None;
                }
            }
            else if (UIMultiplayer.goToMultiplayer)
            {
                uiBodyAnimator.SetInteger("Screen", 1);
                uiFooterAnimator.SetInteger("Screen", 1);
                UIMultiplayer.goToMultiplayer = false;
            }
            else if (UITeamManager.goToTeamManager)
            {
                CrossFadeMain();
                uiBodyAnimator.Play("TeamLeftIn");
                uiFooterAnimator.Play("FooterTeamIn");
                uiBodyAnimator.SetInteger("Screen", 3);
                uiFooterAnimator.SetInteger("Screen", 3);
                UITeamManager.goToTeamManager = false;
                UIHome.Instance.uiTeamManager.showMyTeam();
                
            }
        }
        
    }
}
