/*
 * Sets up the team screen for the tutorial. It registers itself in the shared tutorial list on
 * God.instance, and every time it is enabled it rebuilds the screen from that tutorial's status
 * and step. SetState first restores all players and buttons and removes any old hand pointer. It
 * then hides players and either spawns a pointing hand or shows a coach popup, depending on the
 * current phase and step. ThisScreenVisible calls DoMagicStep when the screen appears at certain
 * steps, and starts the PW-change sequence once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTeam : MonoBehaviour, ITutorial
{
    public GameObject prefabMano;
    public Button buttonLegendary;
    public Button buttonBack;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;
    public GameObject player5;

    /// <summary>
    /// The one hand pointer this component spawned. SetState destroys it before creating another,
    /// so this screen never leaves more than one behind.
    /// </summary>
    private GameObject goMano;

    void OnEnable()
    {
        // The Contains check stops duplicate list entries when the object is disabled and enabled
        // again.
        if(!God.instance.tutorial.lTutorials.Contains(this))
        {
            God.instance.tutorial.lTutorials.Add(this);
        }
        SetState();
    }

    public void ThisScreenVisible()
    {
        // At these four status and step pairs (phase 4 steps 3 and 9, phase 7 steps 4 and 7),
        // reaching this screen is itself the tutorial action, so each pair makes the same
        // DoMagicStep call.
        if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM && God.instance.tutorial.step == 3)
        {
            God.instance.tutorial.DoMagicStep();
        }
        else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM && God.instance.tutorial.step == 9)
        {
            God.instance.tutorial.DoMagicStep();
        }
        else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER && God.instance.tutorial.step == 4)
        {
            God.instance.tutorial.DoMagicStep();
        }
        else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER && God.instance.tutorial.step == 7)
        {
            God.instance.tutorial.DoMagicStep();
        }

        if(God.instance.tutorial.ShouldShowPWChangeTutorial() && !God.instance.tutorial.isPWChange)
        {
            // The flag is set before DoMagic runs, so later visits do not restart the sequence.
            // Setting step to 0 makes SetState's PW branch begin with the popup.
            God.instance.tutorial.isPWChange = true;
            God.instance.tutorial.step = 0;
            God.instance.tutorial.DoMagic();
        }
    }

    public void SetState()
    {
        // Everything is reset first so each branch below only has to hide what it doesn't need.
        // Without this, objects hidden at an earlier step would stay hidden.
        player1.SetActive(true);
        player2.SetActive(true);
        player3.SetActive(true);
        player4.SetActive(true);
        player5.SetActive(true);
        buttonBack.interactable = true;
        buttonLegendary.interactable = true;

        // Unity's boolean check on an object is false for both null and already destroyed objects.
        if(goMano)
        {
            Destroy(goMano);
        }

        if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
        {
            player1.SetActive(false);
            player2.SetActive(false);
            player3.SetActive(false);
            player4.SetActive(false);
            player5.SetActive(false);

            if (God.instance.tutorial.step == 4)
            {
                // At step 4 only player5 stays visible, with the hand offset by (30, -40, -1) from
                // it.
                player5.SetActive(true);
                goMano = (GameObject)GameObject.Instantiate(prefabMano);
                goMano.transform.SetParent(player5.transform);
                goMano.transform.localPosition = Vector3.zero;
                goMano.transform.localRotation = Quaternion.identity;
                goMano.transform.localScale = Vector3.one;
                goMano.transform.SetParent(player5.transform, false);
                goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
                goMano.GetComponent<RectTransform>().localPosition = new Vector3(30f, -40f, -1f);
            }
            else if (God.instance.tutorial.step == 10)
            {
                goMano = (GameObject)GameObject.Instantiate(prefabMano);
                // At step 10 all players stay hidden and the hand points at the back button
                // instead.
                goMano.transform.SetParent(buttonBack.transform);
                goMano.transform.localPosition = Vector3.zero;
                goMano.transform.localRotation = Quaternion.identity;
                goMano.transform.localScale = Vector3.one;
                goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
                buttonBack.interactable = true;
            }
        }
        else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER)
        {
            // Phase 7 leaves only player3 visible; at step 5 the hand sits on its "Block" child at
            // (30, -60, -1).
            player1.SetActive(false);
            player2.SetActive(false);
            player4.SetActive( false);
            player5.SetActive(false);

            if (God.instance.tutorial.step == 5)
            {
                goMano = (GameObject)GameObject.Instantiate(prefabMano);
                goMano.transform.SetParent(player3.transform.FindChild("Block"), false);
                goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
                (goMano.transform as RectTransform).localPosition = new Vector3(30f, -60, -1f);
            }
            else if (God.instance.tutorial.step == 8)
            {
                // At step 8 a coach popup is shown, and closing it sets the tutorial status to
                // T_FINISHED.
                UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_13", "", delegate()
                {
                    God.instance.tutorial.SetState(Tutorial.ETutorialState.T_FINISHED);
                }, true);
            }
        }

        if(God.instance.tutorial.isPWChange)
        {
            // This check runs after the phase branches and hides all players regardless of phase,
            // so it can override what they set up.
            player1.SetActive(false);
            player2.SetActive(false);
            player3.SetActive(false);
            player4.SetActive(false);
            player5.SetActive(false);

            if(God.instance.tutorial.step == 0)
            {
                // At PW step 0 a coach popup is shown, and dismissing it calls DoMagicStep.
                UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_23", "", delegate ()
                {
                    God.instance.tutorial.DoMagicStep();
                }, false);
            }
            else if(God.instance.tutorial.step == 1)
            {
                player5.SetActive(true);
                goMano = (GameObject)GameObject.Instantiate(prefabMano);
                goMano.transform.SetParent(player5.transform, false);
                goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(30f, -40f, -1f);
                Animator animator = goMano.transform.GetChild(0).GetComponent<Animator>();
                // Passing a normalized time of 0 restarts the animation from its beginning.
                animator.Play("ManoTutTapLvlSelect", 0, 0f);
            }
        }
    }
}
