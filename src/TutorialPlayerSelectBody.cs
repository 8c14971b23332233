/*
 * Runs the tutorial on the screen where a mission is chosen, blocking the nine item buttons and
 * pointing a hand at the play, precision, power-change or energy control. OnEnable registers the
 * component with the shared tutorial and calls SetState, which picks a popup or hand for the
 * current status and step. ThisScreenOpened, PlayClicked and PowerChange are action callbacks that
 * call DoMagicStep only when the tutorial is at the matching step. OnEnter can start a separate
 * energy sequence for mission 1 of world 1, which SetState finishes at step 1, and Update then
 * advances the step after a two-second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPlayerSelectBody : MonoBehaviour, ITutorial
{
	public GameObject prefabMano;
	/// <summary>
	/// Current hand instance; SetState destroys it before it may create a new one, so at most one
	/// of its hands is left after a call.
	/// </summary>
	GameObject goMano;
	Animator animatorMano;

	public RectTransform rectPlay;
	public RectTransform rectPrecision;
	public RectTransform rectPowerChange;
	public RectTransform rectEnergy;
	public Button itemA1;
	public Button itemA2;
	public Button itemA3;
	public Button itemB1;
	public Button itemB2;
	public Button itemB3;
	public Button itemC1;
	public Button itemC2;
	public Button itemC3;

	/// <summary>
	/// Countdown set by the energy sequence; Update calls DoMagicStep once it runs out.
	/// </summary>
	bool nextAction; float nextActionTime;

	void OnEnable()
	{
		// Avoids duplicate entries in the tutorial list when the screen is enabled more than once.
		if (!God.instance.tutorial.lTutorials.Contains(this))
			God.instance.tutorial.lTutorials.Add(this);
		SetState();
	}

	public void ThisScreenOpened()
	{
		// Each tutorial phase has its own step that means "this screen has opened": step 2 for
		// most phases but step 1 in FASE3.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU)
		{
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE)
		{
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3)
		{
			if (God.instance.tutorial.step == 1){
				God.instance.tutorial.DoMagicStep();
			}
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5)
		{
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS)
		{
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
		}
	}

	public void OnEnter(int mission, int world)
	{
		if (mission == 1 && world == 1 )
        {
            // Starts only when ShouldShowEnergy is true and the sequence is not already running;
            // the flag and step 0 are set before the popup so a second OnEnter does nothing.
            if (God.instance.tutorial.ShouldShowEnergy() && !God.instance.tutorial.isEnergy)
            {
                God.instance.tutorial.isEnergy = true;
                God.instance.tutorial.step = 0;
                UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_20", "",
                                                (delegate
                                                    {
                                                        // The popup callback sets step 1 directly before
                                                        // DoMagic, which is the step SetState uses to show
                                                        // the energy hand.
                                                        God.instance.tutorial.step = 1;
                                                        God.instance.tutorial.DoMagic();
                                                    }),
                                                false);
            }
        }
    }

	public void PlayClicked()
	{
		// The accepted steps 4, 5 and 4 match the steps where SetState places the hand over
		// rectPlay in each phase.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU)
		{
			if (God.instance.tutorial.step == 4)
				God.instance.tutorial.DoMagicStep();

		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE)
		{
			if (God.instance.tutorial.step == 5)
				God.instance.tutorial.DoMagicStep();
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3)
		{
			if (God.instance.tutorial.step == 4)
				God.instance.tutorial.DoMagicStep();
		}
	}

	public void PowerChange()
	{
		// Accepted only at FASE3 step 3, the step where SetState points at rectPowerChange.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3)
		{
			if (God.instance.tutorial.step == 3)
				God.instance.tutorial.DoMagicStep();
		}
	}

	public void SetState()
	{
		if (goMano)
			Destroy(goMano);

		// Every item button is unlocked first; each phase below then locks them again as required.
		itemA1.interactable = true;
		itemA1.interactable = true;
		itemA2.interactable = true;
		itemA3.interactable = true;
		itemB1.interactable = true;
		itemB2.interactable = true;
		itemB3.interactable = true;
		itemC1.interactable = true;
		itemC2.interactable = true;
		itemC3.interactable = true;

		// In START_MENU all item buttons stay locked, so only non-item controls such as play
		// remain usable.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU)
		{
			itemA1.interactable = false;
			itemA1.interactable = false;
			itemA2.interactable = false;
			itemA3.interactable = false;
			itemB1.interactable = false;
			itemB2.interactable = false;
			itemB3.interactable = false;
			itemC1.interactable = false;
			itemC2.interactable = false;
			itemC3.interactable = false;

			if (God.instance.tutorial.step == 3)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_2", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }));
			}
			else if (God.instance.tutorial.step == 4)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectPlay, false);
				animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
				animatorMano.SetTrigger("tap");
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(106, 0, -1);
			}
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE)
		{
			itemA1.interactable = false;
			itemA2.interactable = false;
			itemA3.interactable = false;

			itemC1.interactable = false;
			itemC2.interactable = false;
			itemC3.interactable = false;

			itemB1.interactable = false;
			itemB2.interactable = false;
			itemB3.interactable = false;

			if (God.instance.tutorial.step == 3)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_4", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }));
			}
			else if (God.instance.tutorial.step == 4)
			{
				// At step 4 itemB1 is the only item unlocked, matching the hand placed over
				// rectPrecision.
				itemB1.interactable = true;
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectPrecision, false);
				animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
				animatorMano.SetTrigger("tap");
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(20, 0, -1);
			}
			else if (God.instance.tutorial.step == 5)
			{
				goMano = null;

				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectPlay, false);
				animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(106, 0, -1);
				animatorMano.SetTrigger("tap");
			}
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3)
		{
			if (God.instance.tutorial.step == 2)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_5", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }));
			}
			else if (God.instance.tutorial.step == 3)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectPowerChange, false);
				goMano.SetActive(true);
				animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(80, 0, -1);
				animatorMano.SetTrigger("tap");
			}
			else if (God.instance.tutorial.step == 4)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectPlay, false);
				animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(106, 0, -1);
				animatorMano.SetTrigger("tap");
			}
		}
		else if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS)
		{
			if (God.instance.tutorial.step == 3)
			{
				// In FASE6_BOSS this screen only shows the boss popup at step 3; other steps leave
				// the item buttons unlocked.
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.HardemWin, "1_5_inicio", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }));
			}
		}

        // Runs after the phase blocks, so during the energy sequence its hand replaces any hand a
        // phase block created.
        if (God.instance.tutorial.isEnergy)
        {
            if (God.instance.tutorial.step == 1)
            {
                goMano = Instantiate(prefabMano) as GameObject;
                goMano.transform.SetParent(rectEnergy, false);
                animatorMano = goMano.transform.GetChild(0).GetComponent<Animator>();
                goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(40, -40, -1);
                animatorMano.SetTrigger("tap");

                // The energy sequence is marked complete and its flag cleared immediately, while
                // nextAction advances the step after two seconds.
                nextActionTime = 2;
                nextAction = true;

                God.instance.tutorial.CompleteEnergy();
                God.instance.tutorial.isEnergy = false;
            }
        }
    }

	void Update()
	{
		// Counts down by frame time; with nextActionTime 2 and 60 fps frames, about 120 frames
		// pass before DoMagicStep is called once.
		if (nextAction)
		{
			nextActionTime -= Time.deltaTime;
			if (nextActionTime <= 0)
			{
				nextAction = false;
				God.instance.tutorial.DoMagicStep();
			}
		}
	}
}
