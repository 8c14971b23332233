/*
 * Shows a character popup with a portrait and a speech bubble. Show stores the text, name,
 * callback and size mode, then starts ShowBoss, which loads the portrait sprite only if a
 * different one is shown, plays the full or small background intro and decides whether the skip
 * button appears. MakePlayerEntrance and MakePlayerOut play the character and bubble animations,
 * OnButtonContinue plays the background exit matching the size mode, and DisableCurrent resets
 * everything to disabled states. OnButtonSkip ends the tutorial and goes to the arcade screen,
 * loading the main menu scene first if needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIBoss : MonoBehaviour
{
    public Animator animBG;
    public GameObject g;
    public Image imageSubject;
    public Text bocadillo_text;
    public Button skipButton;
    public Animator animator_text;
    //delegates
    public delegate void Delegate_OnClose();
    public Delegate_OnClose callbackClose;
    /// <summary>
    /// Picks the full-screen background animations when true and the small ones when false.
    /// </summary>
    private bool intrussive;
    private string literal;
    private string nombre;
    private EditedMatch.PopupType _type;

    /// <summary>
    /// Maps a popup type to a Resources path; RodmanWin and any type not listed fall to the
    /// default.
    /// </summary>
    string GetSubjectResourceName(EditedMatch.PopupType t)
    {
        string mNamePNG = "";
        switch (t)
        {
            case EditedMatch.PopupType.AndersenLose:
                mNamePNG = "UI/Boss/general_image_andersen2";
                break;
            case EditedMatch.PopupType.AndersenWin:
                mNamePNG = "UI/Boss/general_image_andersen1";
                break;
            case EditedMatch.PopupType.CoachPose1:
                mNamePNG = "UI/Boss/general_image_coach1";
                break;
            case EditedMatch.PopupType.CoachPose2:
                mNamePNG = "UI/Boss/general_image_coach2";
                break;
            case EditedMatch.PopupType.HardemLose:
                mNamePNG = "UI/Boss/general_image_hardem2";
                break;
            case EditedMatch.PopupType.HardemWin:
                mNamePNG = "UI/Boss/general_image_hardem1";
                break;
            case EditedMatch.PopupType.KareemLose:
                mNamePNG = "UI/Boss/general_image_kareem2";
                break;
            case EditedMatch.PopupType.KareemWin:
                mNamePNG = "UI/Boss/general_image_kareem1";
                break;
            case EditedMatch.PopupType.MingLose:
                mNamePNG = "UI/Boss/general_image_ming2";
                break;
            case EditedMatch.PopupType.MingWin:
                mNamePNG = "UI/Boss/general_image_ming1";
                break;
            case EditedMatch.PopupType.RodmanLose:
                mNamePNG = "UI/Boss/general_image_rodman2";
                break;
            default:
                mNamePNG = "UI/Boss/general_image_rodman1";
                break;
        }
		return mNamePNG;
    }

	IEnumerator ShowBoss()
	{
		// The sprite name is compared with the third path segment, e.g.
		// "UI/Boss/general_image_coach1" gives "general_image_coach1", so showing the same
		// character again skips the load.
		if (imageSubject.sprite == null || imageSubject.sprite.name != GetSubjectResourceName(_type).Split("/"[0])[2]) 
		{
			UIGenericPopup.Instance.ShowLoading();
            // The old sprite is dropped before UnloadUnusedAssets, so the unload can free it
            // before the new one loads.
            imageSubject.sprite = null;
			yield return Resources.UnloadUnusedAssets();				
			ResourceRequest request = Resources.LoadAsync (GetSubjectResourceName (_type), typeof(Sprite));
			yield return request;
			// If the asset is missing or not a Sprite, as gives null and the image is shown empty.
			imageSubject.sprite = request.asset as Sprite;
			// Waits one more frame before hiding the loading overlay.
			yield return null;
			UIGenericPopup.Instance.HideLoading ();
        }
        imageSubject.enabled = true;
        if (intrussive)
        {
            this.animBG.Play("BossBGIN", 0, 0.0f);
        }
        else
        {
            this.animBG.Play("BossBGINSmall", 0, 0.0f);
        }

       // Skip is offered for coach poses while the tutorial is running (step not -1), or in any
       // scene whose name contains "game".
       if(((_type == EditedMatch.PopupType.CoachPose1 || _type == EditedMatch.PopupType.CoachPose2) && God.instance.tutorial.step!= -1 )
           || Application.loadedLevelName.Contains("game"))
        {
            skipButton.gameObject.SetActive(true);
        }
        else
        {
            skipButton.gameObject.SetActive(false);
        }

    }
    public void Show(EditedMatch.PopupType type, string _literal, string _name, Delegate_OnClose _callback = null, bool _intrussive = true)
    {       
        
        nombre = _name;
        this.intrussive = _intrussive;
        callbackClose = _callback;
        this.literal = _literal;
        this._type = type;
        // Kept hidden until ShowBoss has the right sprite, so the previous character does not
        // flash.
        imageSubject.enabled = false;
        // The fields above must be set before this call, since ShowBoss reads _type and
        // intrussive.
        StartCoroutine (ShowBoss ());
    }

    public void MakePlayerEntrance()
    {
        this.g.SetActive (true);
        this.g.GetComponent<Animator>().Play("BossIn", 0, 0.0f);
        this.animator_text.Play("BocadilloIn", 0, 0.0f);
        // The literal is resolved with the stored name passed under the key "nombre".
        bocadillo_text.text =  LocaleManager.getLiteral(literal, "nombre", nombre);
        
     
    }
    public void MakePlayerOut()
    {
        this.g.GetComponent<Animator>().Play("BossOut", 0, 0.0f);
        this.animator_text.Play("BocadilloOut", 0, 0.0f);
    }
    public void OnButtonContinue()
    {

        skipButton.gameObject.SetActive(false);
        // Plays the exit that matches the intro chosen in ShowBoss.
        if (!intrussive)
        {
            this.animBG.Play("BossBGOUT_Small", 0, 0.0f);
        }
        else
        {
            this.animBG.Play("BossBGOut", 0, 0.0f);
        }
    }
    public void DisableCurrent()
    {
         this.g.SetActive (false);
         this.animBG.Play("BossBGDisabled", 0, 0.0f);
         this.animator_text.Play("BocadilloDisabled", 0, 0.0f);
         skipButton.gameObject.SetActive(false);
    }
    public void OnButtonSkip()
    {
        UIGenericPopup.Instance.ShowLoading();
        God.instance.tutorial.SkipAll();
        // Marks the first player as created, so skipping leaves the same saved flag as finishing
        // the flow.
        PlayerPrefs.SetInt("first_player_created", 1);
        UIGenericPopup.Instance.HideLoading();
        DisableCurrent();
        // Already in the main menu it only switches the screen; anywhere else it loads the main
        // menu scene.
        if(Application.loadedLevelName == "main_menu")
        {
            
            UIHome.Instance.SetCurrentScreen(EHomeSrcreen.HS_ARCADE);
            
        }
        else
        {
            Application.LoadLevel("main_menu");
        }
       
    }
}
