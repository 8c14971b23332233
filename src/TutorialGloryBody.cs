/*
 * Drives the tutorial overlay on a level-selection screen. On enable it joins the shared tutorial
 * controller's list and rebuilds its UI from the controller's current status and step. When the
 * screen opens at step 0 of any of the seven listed phases, it advances the controller. SetState
 * then shows coach popups whose close callbacks advance the tutorial, or spawns a pointing-hand
 * prefab at a fixed position. Update carries out the one delayed advance, which a popup callback
 * arms by setting a timer.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialGloryBody : MonoBehaviour, ITutorial
{
									/// <summary>
									/// Its first child must carry an Animator, because SetState
									/// reads GetChild(0).GetComponent&lt;Animator&gt;() right after
									/// instantiating it.
									/// </summary>
									public GameObject prefabMano;
	[SerializeField] public Button buttonArrowLeft, buttonArrowRight;
	/// <summary>
	/// Alternative parent for the hand in T_FASE4_ITEM step 2 and T_FASE7_NEW_MEMBER step 3, so the
	/// hand's position in those steps is relative to this rect.
	/// </summary>
	[SerializeField] public RectTransform rectBack;
	/// <summary>
	/// The only hand this component keeps a reference to; SetState destroys it before building the
	/// next state, so repeated calls do not pile up hands.
	/// </summary>
	GameObject goMano;
	Animator animatorMano;
	/// <summary>
	/// Set only by the T_FASE7_NEW_MEMBER step 1 popup callback; Update counts nextActionTime down
	/// and then advances once.
	/// </summary>
	bool nextActionDelayed;
	float nextActionTime;

	void OnEnable()
	{
		// OnEnable runs on every enable, so the Contains check keeps the list from holding this
		// component twice after a disable and re-enable.
		if (!God.instance.tutorial.lTutorials.Contains(this))
		{
			God.instance.tutorial.lTutorials.Add(this);
		}
		// Registration comes first, then SetState, so a re-enabled screen immediately reflects the
		// current step.
		SetState();
	}

	public void ThisScreenOpened()
	{
		// Only step 0 of the listed phases triggers an advance; any other status or step leaves
		// the controller untouched.
		if( God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3 && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5 && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER && God.instance.tutorial.step == 0 )
		{
			God.instance.tutorial.DoMagicStep();
		}
	}

	public void SetState()
	{
		// Unity's truth test on GameObject is also false for an already destroyed object, so a
		// hand destroyed elsewhere is skipped here.
		if( goMano )
		{
			Destroy(goMano);
			animatorMano = null;
		}

		// Both arrows default to interactable; every phase branch below locks them again, so they
		// are usable only outside these phases.
		buttonArrowLeft.interactable = true;
		buttonArrowRight.interactable = true;

		if( God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				// The second popup opens only when the first closes, and only its close advances
				// the tutorial; it reads players[0], so the user's team must have at least one
				// player.
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_1", string.Empty, () => {
					UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.HardemWin, "1_1_inicio", God.usuari.userTeam.players [0].avatar.name, () => {
						God.instance.tutorial.DoMagicStep();
					}, true);
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				// SetParent with false keeps the prefab's local values, so the localPosition below
				// is measured in this object's space; Play restarts the hand animation on layer 0
				// from time 0.
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				// Positions are fixed numbers per phase, so moving the target button on screen
				// means editing this vector.
				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (259f, -429f, -10f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_3", string.Empty, () => {
					God.instance.tutorial.DoMagicStep();
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (-94f, -264f, -1f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3 )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1 )
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (71.5f, -103.7f, -1f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_6", string.Empty, () => {
					God.instance.tutorial.DoMagicStep();
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				// Parented to rectBack, so (50.5, 0) is relative to that rect, not to this object.
				goMano.transform.SetParent(this.rectBack, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (50.5f, 0f, -1f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5 )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_8", string.Empty, () => {
					God.instance.tutorial.DoMagicStep();
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (-46f, 7f, -1f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_9", string.Empty, () => {
					God.instance.tutorial.DoMagicStep();
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (138f, 88f, -1f);
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER )
		{
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if( God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.HardemWin, "1_5_final_win", string.Empty, () => {
					// Instead of advancing at once, this arms a one-second delay; at 60 frames per
					// second Update advances after about 60 frames.
					nextActionDelayed = true;
					nextActionTime = 1f;
				},true);
			}
			else if( God.instance.tutorial.step == 2)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_11", string.Empty, () => {
					God.instance.tutorial.DoMagicStep();
				},true);
			}
			else if( God.instance.tutorial.step == 3 )
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.rectBack, false);
				animatorMano = (goMano.transform.GetChild(0).GetComponent<Animator>());
				animatorMano.Play("ManoTutTapLvlSelect", 0, 0f);

				goMano.GetComponent<RectTransform> ().localPosition = new Vector3 (50.5f, 0f, -1f);
			}
		}
	}

	void Update()
	{
		if( nextActionDelayed )
		{
			// Time.deltaTime is scaled time, so with Time.timeScale at 0 the countdown stalls and
			// the step never advances.
			nextActionTime -= Time.deltaTime;
			if( nextActionTime <= 0f )
			{
				// The flag is cleared before advancing, so the advance fires only once even if the
				// call leads to another popup that re-arms it.
				nextActionDelayed = false;
				God.instance.tutorial.DoMagicStep();
			}
		}
	}
}
