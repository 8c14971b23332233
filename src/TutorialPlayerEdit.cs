/*
 * Drives the guided tutorial on the player-edit screen by locking or unlocking its controls and
 * placing an animated hand prefab over the control the player should tap next. OnEnable registers
 * the component in the shared tutorial's list and then calls SetState, which rebuilds the screen
 * from the current tutorial status, step and flags. The public event methods are called when the
 * player acts on this screen, and each one calls DoMagicStep only when the tutorial is at the step
 * that expects that action. Update keeps one hand animation looping and fires a delayed
 * DoMagicStep after the team sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPlayerEdit : MonoBehaviour, ITutorial
{
	public Button[] buttons;
	public RectTransform rectBall;
	public GameObject prefabMano;
	public InputField inputName;
	public InputField inputNumber;
	public Button buttonNumber;
	public Button buttonName;
	public UnityEngine.EventSystems.EventTrigger nameEventTrigger;

	public Button buttonArrowLeft;
	public Button buttonArrowRight;
	public RectTransform rectEquip;
	public RectTransform rectBack;
	public RectTransform rectChangeInfo;

	/// <summary>
	/// The hand instance created by SetState; SetState destroys it first so each call starts
	/// without the previous hand.
	/// </summary>
	GameObject goMano;
	ItemClothing currentItem;
	/// <summary>
	/// Keeps item 184 from being rewarded more than once while this component exists, even if the
	/// screen becomes visible again at step 4.
	/// </summary>
	bool hasRewardedBall;
	/// <summary>
	/// Set only by the isPWChange step 2 branch; the other branches store their Animator in a
	/// local, so Update's replay check applies only to that hand.
	/// </summary>
	Animator anim;

	/// <summary>
	/// Countdown in seconds that SetState starts after the team sequence; Update calls DoMagicStep
	/// once it reaches zero.
	/// </summary>
	bool nextAction; float nextActionTime;


	void OnEnable()
	{
		// The Contains check stops the same component from being added twice when it is enabled
		// again.
		if (!God.instance.tutorial.lTutorials.Contains(this))
			God.instance.tutorial.lTutorials.Add(this);
		SetState();
	}

	public void ThisScreenVisible()
	{
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
		{
			if (God.instance.tutorial.step == 4)
			{
				if (!hasRewardedBall)
				{
					// The item is given only when the player has no entry for 184 or an entry of
					// 0, so an already owned item is not granted again.
					if (!God.usuari.RewardedItems.ContainsKey(184) || God.usuari.RewardedItems[184] == 0)
					{
						hasRewardedBall = true;
						God.usuari.RewardNewItem(184);
					}
				}
				// The step advances even when no reward was given.
				God.instance.tutorial.DoMagicStep();
			}
		}

		// Setting isTeam before DoMagic prevents this branch from starting the team sequence again
		// on the next visible call; step is reset to 0 so SetState shows the opening popup.
		if (God.instance.tutorial.ShouldShowTeamTutorial() && !God.instance.tutorial.isTeam)
		{
			God.instance.tutorial.isTeam = true;
			God.instance.tutorial.step = 0;
			God.instance.tutorial.DoMagic();
		}

		if (God.instance.tutorial.isPWChange && God.instance.tutorial.step == 1)
			God.instance.tutorial.DoMagicStep();
	}

	public void SelectedItem(UIPlayerEdit.PlayerEditableItem item)
	{
		// Advances only when the ball category is picked at step 6, the step where the hand points
		// at the ball button.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
			if (God.instance.tutorial.step == 6)
				if (item == UIPlayerEdit.PlayerEditableItem.Ball)
					God.instance.tutorial.DoMagicStep();
	}

	public void CurrentItem(ItemClothing item)
	{
		currentItem = item;
		// Checked for null before reading Name, since the caller may pass no item.
		if (currentItem != null && God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
		{
			if (God.instance.tutorial.step == 7)
				if (currentItem.Name == "Ball3")
					God.instance.tutorial.DoMagicStep();
		}
	}

	public void EquippedItem()
	{
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
			if (God.instance.tutorial.step == 8)
				God.instance.tutorial.DoMagicStep();
	}

	public void ChangedInfo()
	{
		if (God.instance.tutorial.isPWChange)
			if (God.instance.tutorial.step == 2)
				God.instance.tutorial.DoMagicStep();
	}

	/// <summary>
	/// Every control is first made interactable, then each active tutorial block disables what it
	/// needs; the FASE4, team and PW-change blocks run in that order, so a later block can override
	/// an earlier one.
	/// </summary>
	public void SetState()
	{
		if (goMano)
			Destroy(goMano);

		nextAction = false;

		for (int i = 0; i < buttons.Length; i++)
			buttons[i].interactable = true;

		nameEventTrigger.enabled = true;
		inputName.interactable = true;
        inputNumber.interactable = true;
        buttonNumber.interactable = true;
        buttonName.interactable = true;
		buttonArrowLeft.interactable = true;
		buttonArrowRight.interactable = true;

		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM)
		{
            for (int i = 0; i < buttons.Length; i++)
				buttons[i].interactable = false;

			nameEventTrigger.enabled = false;
            inputName.interactable = false;
            inputNumber.interactable = false;
            buttonNumber.interactable = false;
            buttonName.interactable = false;
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			if (God.instance.tutorial.step == 5)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_7", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }));
			}
			else if (God.instance.tutorial.step == 6)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectBall, false);
				var anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);

				// Of all the buttons, only index 7 is unlocked here, so the hand's target is the
				// single control that still responds.
				buttons[7].interactable = true;
goMano.GetComponent<RectTransform>().localPosition = new Vector3(30, -40, -1);
			}
			else if (God.instance.tutorial.step == 7)
			{
				// If Ball3 is already the current item, arrow navigation is skipped and the
				// tutorial moves directly to step 8.
				if (currentItem == null || currentItem.Name != "Ball3")
				{
					buttonArrowRight.interactable = true;

					goMano = Instantiate(prefabMano) as GameObject;
					goMano.transform.SetParent(this.transform, false);
					// World position: the arrow's position shifted 0.3 units along its right axis,
					// so the hand sits just beside the arrow rather than on it.
					goMano.GetComponent<RectTransform>().position = buttonArrowRight.GetComponent<RectTransform>().position +
						buttonArrowRight.transform.right * 0.3f;
					var anim = goMano.transform.GetChild(0).GetComponent<Animator>();
					anim.Play("ManoTutTapLvlSelect", 0, 0);
				}
				else
				{
					God.instance.tutorial.DoMagicStep();
				}
			}
			else if (God.instance.tutorial.step == 8)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				// Offset uses buttonArrowRight's right axis, not rectEquip's, shifting the hand
				// 0.5 units in that direction from the equip button.
				goMano.GetComponent<RectTransform>().position = rectEquip.GetComponent<RectTransform>().position +
					buttonArrowRight.transform.right * 0.5f;
				var anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);
			}
			else if (God.instance.tutorial.step == 9)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				goMano.GetComponent<RectTransform>().position = rectBack.GetComponent<RectTransform>().position +
					rectBack.transform.right * 0.3f;
				var anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);
			}
		}

		if (God.instance.tutorial.isTeam)
		{
			if (God.instance.tutorial.step == 0)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_22", "",
				                                (delegate { God.instance.tutorial.DoMagicStep(); }),
				                                false);
			}
			else if (God.instance.tutorial.step == 1)
			{
				// The team sequence is completed and its flag cleared before the hand appears;
				// Update then advances the step two seconds later through nextAction.
				God.instance.tutorial.CompleteTeam();
				God.instance.tutorial.isTeam = false;

				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(this.transform, false);
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-30, -20, -1);
				var anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);

				nextAction = true;
				nextActionTime = 2;
			}
		}

		if (God.instance.tutorial.isPWChange)
		{
			for (int i = 0; i < buttons.Length; i++)
				buttons[i].interactable = false;

			nameEventTrigger.enabled = false;
            inputName.interactable = false;
            inputNumber.interactable = false;
            buttonNumber.interactable = false;
            buttonName.interactable = false;
			buttonArrowLeft.interactable = false;
			buttonArrowRight.interactable = false;

			// Step 2 waits for ChangedInfo; step 3 shows a popup whose callback completes the
			// sequence, clears isPWChange and calls DoMagic.
			if (God.instance.tutorial.step == 2)
			{
				goMano = Instantiate(prefabMano) as GameObject;
				goMano.transform.SetParent(rectChangeInfo, false);
				goMano.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(30, -20, -1);
				anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				anim.Play("ManoTutTapLvlSelect", 0, 0);
			}
			else if (God.instance.tutorial.step == 3)
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_24", "",
				                                (delegate { God.instance.tutorial.CompletePWChange();
					God.instance.tutorial.isPWChange = false;
					God.instance.tutorial.DoMagic();
				}),
				                                false);
			}
		}
	}

	void Update()
	{
		// While PW-change step 2 is active, the hand animation is restarted whenever it has moved
		// off the ManoTutTapLvlSelect state, so it keeps looping.
		if (God.instance.tutorial.isPWChange)
			if (anim != null)
				if (God.instance.tutorial.step == 2)
					if (!anim.GetCurrentAnimatorStateInfo(0).IsName("ManoTutTapLvlSelect"))
						anim.Play("ManoTutTapLvlSelect", 0, 0);

		if (nextAction)
		{
			// For example, with nextActionTime at 2 and frames of 0.5 s, the fourth Update brings
			// it to 0 and fires DoMagicStep once.
			nextActionTime -= Time.deltaTime;
			if (nextActionTime <= 0)
			{
				nextAction = false;
				God.instance.tutorial.DoMagicStep();
			}
		}
	}
}
