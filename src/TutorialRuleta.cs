/*
 * Shows the mission tutorial on the roulette screen: SetState locks every button and, depending on
 * the step, opens a popup, unlocks the silver button with a hand over it, or shows a swipe hand.
 * OnButtonSilver advances the step only at step 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRuleta : MonoBehaviour, ITutorial
{
	public GameObject prefabMano;
	GameObject goMano;
	Animator anim;
	public RectTransform rectSilver;
	public Button buttonBack;
	public Button buttonSilver;
	public Button buttonGold;
	public Button buttonSilverActive;

	public void OnButtonSilver()
	{
		if (God.instance.tutorial.isMission)
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
	}

	void OnEnable()
	{
		if (!God.instance.tutorial.lTutorials.Contains(this))
			God.instance.tutorial.lTutorials.Add(this);
		SetState();
	}

	public void SetState()
	{
		// Any previous hand is removed so each call leaves at most one.
		if (goMano)
			Destroy(goMano);

		buttonBack.interactable = true;
		buttonSilver.interactable = true;
		buttonGold.interactable = true;
		buttonSilverActive.interactable = true;

		if (God.instance.tutorial.isMission)
		{
			buttonBack.interactable = false;
			buttonSilver.interactable = false;
			buttonGold.interactable = false;
			buttonSilverActive.interactable = false;

			if (God.instance.tutorial.step == 1)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_29", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }),
				                                false);
			}
			else if (God.instance.tutorial.step == 2)
			{
				// Only the silver button is unlocked at step 2, so the tap it receives reaches
				// OnButtonSilver.
				buttonSilver.interactable = true;
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectSilver, false);
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(30, -20, -1);
				anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);
			}
			else if (God.instance.tutorial.step == 3)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 100, -1);
				anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutSwipeInicio", 0, 0);
				// The mission sequence is completed as soon as the swipe hint appears, without
				// waiting for the swipe.
				God.instance.tutorial.CompleteMisison();
			}
		}
	}
}
