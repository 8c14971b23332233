/*
 * Drives one reward row that grants soft currency, hard currency or experience, chosen by the type
 * character passed to Init. Init fills the labels and stores the amount. Play starts the entry
 * animation after a delay. A transfer method (currency) or PlayXPGain (experience) then grants the
 * reward, and AwardInstant grants whatever is still owed without animation. The shared awarded
 * flag makes the transfer methods, AwardInstant and PlayXPGain skip once a reward is marked
 * granted. Update adds experience to the controlling player over many frames, carries it across
 * level-ups, and halts to wait for a paid rank-up when the player's LevelUp call sets its ref
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCRewardItem : MonoBehaviour {

    /// <summary>
    /// Becomes true when this row's animation is done: when Update finishes counting experience or
    /// halts for a rank-up, or when any transfer image lands in OnCompleteGive. Init clears it.
    /// </summary>
    [HideInInspector]
    public bool end = false;
    public Sprite sprtieGold;
    public Sprite spriteSilver;
    public Sprite spriteBronze;
    /// <summary>
    /// Images flown one after another from this row to iconSoft or iconHard by the transfer
    /// methods; each one is hidden again when its move completes.
    /// </summary>
    public Image[] softImgs;
    public Image[] hardImgs;

    [Header("XP")]
    [Space(2f)]
    public GameObject goXP;
    public Image xpImgIcon;
    public Image xpImgBar;
    public GameObject particleBarXp;
    public Text xpPrevLvl;
    public Text xpNextLvl;
    public Text xpGain;

    public GameObject xgGOSlide;
    public GameObject xpGORankUp;
    public GameObject xpGOLevelUp;
    public RectTransform rectParticles;
    public Text unlockedItemText;

    [Header("Soft")]
    [Space(2f)]
    public GameObject goSoft;
    public Text sText;

    [Space(2f)]
    [Header("Hard")]
    public GameObject goHard;
    public Text hText;

    private Animator animator = null;
    /// <summary>
    /// Total experience this row grants, which the tutorial rule in Init may raise; xpAdd below is
    /// how much of it Update has already added.
    /// </summary>
    private int xpToGain = 0;
    private int xpAdd = 0;
    /// <summary>
    /// Holds the amount for both the 's' and 'h' types; the bool passed to awardCurrency tells them
    /// apart.
    /// </summary>
    private int currencyToGain = 0;
    /// <summary>
    /// While true, Update adds experience every frame. PlayXPGain sets it; finishing the count, the
    /// rank-up wait or AwardInstant clears it.
    /// </summary>
    private bool bEXPGain = false;
    /// <summary>
    /// Guard read by the transfer methods, AwardInstant and PlayXPGain; reset by Init.
    /// </summary>
    private bool awarded = false;

    /// <summary>
    /// 's', 'h' or 'x'; any other value makes Play and AwardInstant do nothing.
    /// </summary>
    [HideInInspector]
    public char typ;

    private AudioClip audio_experience;

    public GameObject iconSoft;
    public GameObject iconHard;
    public GameObject pCurrecySoft;
    public GameObject pCurrecyHard;
    /// <summary>
    /// Set by the matching transfer method and read in delayProcess to pick which particle object
    /// to enable; Init does not reset them.
    /// </summary>
    bool softTransferred;
    bool hardTransferred;
    
    // Use this for initialization
    void Start () 
    {
        // The delayed Play methods and the rank-up paths rely on an Animator on this same object.
        animator = GetComponent<Animator>();
        audio_experience = (AudioClip)Resources.Load("Audios/barra_nivell_puja");
    }

    /// <summary>
    /// Must run before Play, because typ decides which entry animation Play schedules. It resets
    /// end, awarded and bEXPGain so the row can be reused. For 'x' it reads the player's
    /// experience, level and rank before any of this reward is added, so the bar starts at the
    /// current fill.
    /// </summary>
    public void Init( char t, int n)
    {
        unlockedItemText.text = string.Empty;
        typ = t;
        end = false;
        awarded = false;
        bEXPGain = false;

        if ( t == 's' )
        {
            sText.text = "+ " + LocaleManager.formatNumber( n );
            currencyToGain = n;
        }
        else if ( t == 'h' )
        {
            hText.text = "+ " + LocaleManager.formatNumber(n);
            currencyToGain = n;
        }
        else if ( t == 'x' )
        {
            int experinceAct = Game.Instance.match.MatchData.ControllerPlayer.experience;
            int maxXP = Player.GetXPRequiredToLevelUp(Game.Instance.match.MatchData.ControllerPlayer.level);

            xpGORankUp.SetActive(false);
            xpGOLevelUp.SetActive(false);

            if (Game.Instance.match.MatchData.ControllerPlayer.rank == Player.playerRank.Gold)
                xpImgIcon.sprite = sprtieGold;
            else if (Game.Instance.match.MatchData.ControllerPlayer.rank == Player.playerRank.Silver)
                xpImgIcon.sprite = spriteSilver;
            else
                xpImgIcon.sprite = spriteBronze;

            //hack tutorial
            if ((God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3) && (Game.instance.match.MatchData.ControllerPlayer.experience + n < maxXP))
            {
                // In tutorial phase T_FASE3 the gain is topped up to reach the level threshold
                // exactly. With experience 30, n 20 and maxXP 100, n becomes 20 + (100 - 50) = 70,
                // and 30 + 70 = 100. A gain that already reaches the threshold is left unchanged.
                n = n + (maxXP - (Game.instance.match.MatchData.ControllerPlayer.experience + n));
            }

            xpToGain = n;
            xpGain.text = "+ " + LocaleManager.formatNumber(n) + " 经验";

            xpPrevLvl.text = Game.Instance.match.MatchData.ControllerPlayer.level.ToString();
            xpNextLvl.text = (Game.Instance.match.MatchData.ControllerPlayer.level + 1).ToString();


            // Starting fill as a fraction of the threshold, e.g. 30 of 100 gives 0.3 before
            // SetFillXP maps it.
            SetFillXP((float)experinceAct / (float)maxXP);
        }
    }

    void PlaySoft()
    {
        animator.Play("softIn");
    }

    void PlayHard()
    {
        animator.Play("HardIn");
    }

    void PlayXP()
    {
        animator.Play("XPIn");
    }

    /// <summary>
    /// Schedules the entry animation with Invoke by method name, so PlaySoft, PlayHard and PlayXP
    /// must keep those exact names.
    /// </summary>
    public void Play(float delay)
    {
        if ( typ == 's' )
            Invoke("PlaySoft", delay );
        else if (typ == 'h')
            Invoke("PlayHard", delay);
        else if (typ == 'x')
            Invoke("PlayXP", delay);
    }

    /// <summary>
    /// Grants the soft currency at once (false selects soft; PlayHardTransfer passes true), then
    /// only animates. Each image starts at this row's position and moves to iconSoft over 0.32 s,
    /// with a start delay of 0.1 s per index, so with three images the last lands at 0.2 + 0.32 =
    /// 0.52 s. Each move calls OnCompleteGive on this object with its image.
    /// </summary>
    public void PlaySoftTransfer()
    {
        if (awarded)
            return;

        awarded = true;
        God.store.awardCurrency(false, currencyToGain);

        for (int i = 0; i < softImgs.Length; ++i)
        {
            softImgs[i].gameObject.SetActive(true);
            softImgs[i].transform.position = transform.position;
            iTween.MoveTo(softImgs[i].gameObject, iTween.Hash("position", iconSoft.transform.position, "time", 0.32f, "delay", (i * 0.1f), "oncompletetarget", gameObject, "oncomplete", "OnCompleteGive", "oncompleteparams", softImgs[i]));
            iTween.ScaleTo(softImgs[i].gameObject, iTween.Hash("scale", new Vector3(0.6f,0.6f,1f), "time", 0.32f, "delay", (i * 0.1f)));
        }
        softTransferred = true;
    }

    /// <summary>
    /// Same sequence as PlaySoftTransfer, but for hard currency, hardImgs and iconHard.
    /// </summary>
    public void PlayHardTransfer()
    {
        if (awarded)
            return;

        awarded = true;
        God.store.awardCurrency(true, currencyToGain);

        for (int i = 0; i < hardImgs.Length; ++i)
        {
            hardImgs[i].gameObject.SetActive(true);
            hardImgs[i].transform.position = transform.position;
            iTween.MoveTo(hardImgs[i].gameObject, iTween.Hash("position", iconHard.transform.position, "time", 0.32f, "delay", (i * 0.1f), "oncompletetarget", gameObject, "oncomplete", "OnCompleteGive", "oncompleteparams", hardImgs[i]));
			iTween.ScaleTo(hardImgs[i].gameObject, iTween.Hash("scale", new Vector3(0.6f, 0.6f, 1f), "time", 0.32f, "delay", (i * 0.1f)));
        }
        hardTransferred = true;
    }

    /// <summary>
    /// Maps a 0–1 progress value linearly onto the fill amount: 0 gives 0.207 and 1 gives 0.579 +
    /// 0.207 = 0.786. It also hides particleBarXp on every call.
    /// </summary>
    void SetFillXP(float percent)
    {
        particleBarXp.gameObject.SetActive (false); 
        xpImgBar.fillAmount = (0.787f - 0.208f) * percent + 0.207f;
    }

    /// <summary>
    /// For currency it grants the full stored amount. For experience it adds only the part Update
    /// has not yet added (xpToGain - xpAdd) and does not run Update's level-up handling.
    /// </summary>
    public void AwardInstant()
    {
        if ( awarded )
            return;

        if (typ == 's')
        {
            awarded = true;
            God.store.awardCurrency(false, currencyToGain);
        }
        else if (typ == 'h')
        {
            awarded = true;
            God.store.awardCurrency(true, currencyToGain);
        }
        else if (typ == 'x')
        {
            Game.Instance.match.MatchData.ControllerPlayer.experience += (xpToGain - xpAdd);
            awarded = true;
            bEXPGain = false;
        }
    }
    
    void Update () 
    {
        if (bEXPGain)
        {
            int maxXP = Player.GetXPRequiredToLevelUp(Game.Instance.match.MatchData.ControllerPlayer.level);

            // The per-frame step is a hundredth of the total, kept between 1 and 100. For example,
            // 250 XP adds 2 a frame, 50 XP adds 1 and 20000 XP adds 100.
            int xpIncrement = (xpToGain / 100);
            xpIncrement = Mathf.Clamp( xpIncrement, 1, 100);

            xpAdd += xpIncrement;

            // Once the running total passes xpToGain, the last step is cut to what is still owed.
            // For 251 XP in steps of 2, xpAdd reaches 252 and the step becomes 251 - 250 = 1. For
            // 250 XP the final step is 0, so the count ends one frame after the total is reached.
            if ( xpAdd > xpToGain )
            {
                bEXPGain = false;
                xpIncrement = xpToGain - ( xpAdd - xpIncrement );
                end = true;
                awarded = true;
            }

            Game.Instance.match.MatchData.ControllerPlayer.experience = Game.Instance.match.MatchData.ControllerPlayer.experience + xpIncrement;

            // The excess carries into the next level only when LevelUp leaves its ref flag false.
            // When LevelUp sets the flag, experience is held at maxXP and counting stops until a
            // rank-up.
            if ( Game.Instance.match.MatchData.ControllerPlayer.experience >= maxXP )
            {
                // Computed before LevelUp because it uses the old level's threshold.
                int left = Game.Instance.match.MatchData.ControllerPlayer.experience - maxXP;
                bool deberioNotificarLevelUp = false;
                Game.Instance.match.MatchData.ControllerPlayer.LevelUp(ref deberioNotificarLevelUp);

                if ( !deberioNotificarLevelUp  )
                {
                    Game.Instance.match.MatchData.ControllerPlayer.experience = left;
                    // Refreshed so the fill at the end of this frame uses the new level's
                    // threshold.
                    maxXP = Player.GetXPRequiredToLevelUp(Game.Instance.match.MatchData.ControllerPlayer.level);
                    xpPrevLvl.text = Game.Instance.match.MatchData.ControllerPlayer.level.ToString();
                    xpNextLvl.text = (Game.Instance.match.MatchData.ControllerPlayer.level + 1).ToString();
                    xpGOLevelUp.SetActive(true);
                    // The unlock text is only written when an item is found; otherwise it stays
                    // empty from Init.
                    ItemClothing unlocked = God.itemCollection.getUnlockedItem(Game.Instance.match.MatchData.ControllerPlayer.avatar.isMale, Game.Instance.match.MatchData.ControllerPlayer.avatar.isBlack, Game.Instance.match.MatchData.ControllerPlayer.level);
                    if (unlocked != null)
                        unlockedItemText.text = LocaleManager.getLiteral("new_item_unlocked") + "\n" + unlocked.GetItemTypeText() + " " + unlocked.getBenefitText( string.Empty );
                }
                else
                {
                    // Experience is held at the threshold, so the part of this step above it is
                    // not kept. awarded stays false here.
                    Game.Instance.match.MatchData.ControllerPlayer.experience = maxXP;
                    end = true; // save awaiting evolve
                    bEXPGain = false; // stop all
                    xpGORankUp.SetActive(true);
                    animator.Play("MCRewardItemXPWaitingForRankUp");

                    // The second tutorial popup is chained in the first popup's close callback.
                    if (God.instance.tutorial.ShouldShowRankUpTutorial())
                    {
                        God.instance.tutorial.CompleteRankUp();
                        UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_26", string.Empty,
                            delegate () { UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_27", string.Empty, null, false); }, false);
                    }
                }
            }

            // Uses the current maxXP, which is recomputed above after a level-up.
            SetFillXP((float)Game.Instance.match.MatchData.ControllerPlayer.experience / (float)maxXP);
        }
    }

    /// <summary>
    /// Restarts Update's frame-by-frame count from zero. It does nothing once awarded is set, which
    /// happens when the count completes or after AwardInstant.
    /// </summary>
    public void PlayXPGain()
    {
        if ( awarded )
            return;

        xpAdd = 0;
        bEXPGain = true;

        AudioSource.PlayClipAtPoint(audio_experience, Vector3.zero);
    }

    /// <summary>
    /// The price and title depend only on whether the rank is Bronze: Bronze pays
    /// RANK_UP_TO_SILVER, any other rank pays RANK_UP_TO_GOLD, and the target is the next enum
    /// value. The price is evaluated again inside the callback before RankUp runs, so it matches
    /// the one shown. Only a confirmed popup followed by a successful spend ranks the player up and
    /// plays the rank-up animation.
    /// </summary>
    public void OnButtonRankUp()
    {
        //popup
        UIGenericPopup.Instance.ShowPopupRankShow (
            LocaleManager.getLiteral ("rank_up_popup_title"),
            LocaleManager.getLiteral (Game.Instance.matchData.ControllerPlayer.rank != Player.playerRank.Bronze ? "rank_up_popup_silver_title" : "rank_up_popup_bronze_title"),
            (Game.Instance.matchData.ControllerPlayer.rank != Player.playerRank.Bronze ? StoreValues.RANK_UP_TO_GOLD : StoreValues.RANK_UP_TO_SILVER), 
            Game.Instance.matchData.ControllerPlayer.rank,
            (Player.playerRank)((int)Game.Instance.matchData.ControllerPlayer.rank + 1),
            delegate(bool ok)
            {
                UIGenericPopup.Instance.Hide();

                if (ok)
                {
                    God.store.spendCurrency(
                        (Game.Instance.matchData.ControllerPlayer.rank != Player.playerRank.Bronze ? StoreValues.RANK_UP_TO_GOLD : StoreValues.RANK_UP_TO_SILVER),
                        delegate(bool ok2)
                        {
                            if (ok2)
                            {
                                Game.Instance.matchData.ControllerPlayer.RankUp();
                                animator.Play("MCRewardItemXPRankUp");

                                // Update Item
                                UIGenericPopup.Instance.checkItemRewardedLevel(Game.Instance.match.MatchData.ControllerPlayer);
                            }
                        }
                    );
                }
            }
        );

    }

    /// <summary>
    /// Rebuilds the experience display from the player's current state, like the 'x' branch of Init
    /// but without the gain label or the tutorial top-up. It hides both badges, picks the icon by
    /// the current rank and sets the bar from experience over threshold.
    /// </summary>
    public void OnFillRankup()
    {
        int experinceAct = Game.Instance.match.MatchData.ControllerPlayer.experience;
        int maxXP = Player.GetXPRequiredToLevelUp(Game.Instance.match.MatchData.ControllerPlayer.level);

        xpGORankUp.SetActive(false);
        xpGOLevelUp.SetActive(false);

        if (Game.Instance.match.MatchData.ControllerPlayer.rank == Player.playerRank.Gold)
            xpImgIcon.sprite = sprtieGold;
        else if (Game.Instance.match.MatchData.ControllerPlayer.rank == Player.playerRank.Silver)
            xpImgIcon.sprite = spriteSilver;
        else
            xpImgIcon.sprite = spriteBronze;

        xpPrevLvl.text = Game.Instance.match.MatchData.ControllerPlayer.level.ToString();
        xpNextLvl.text = (Game.Instance.match.MatchData.ControllerPlayer.level + 1).ToString();

        SetFillXP((float)experinceAct / (float)maxXP);
    }

    /// <summary>
    /// Runs 0.02 s after an image lands and enables the particle object of whichever transfer ran.
    /// </summary>
    void delayProcess()
    {
        if (softTransferred)
            pCurrecySoft.gameObject.SetActive(true);
        if (hardTransferred)
            pCurrecyHard.gameObject.SetActive(true);
    }
    /// <summary>
    /// Called once per transfer image when its move finishes. end becomes true as soon as the first
    /// image lands.
    /// </summary>
    void OnCompleteGive(Image img)
    {        
        this.Invoke("delayProcess", 0.02f);
        img.gameObject.SetActive(false);
        end = true; //update again
    }
}
