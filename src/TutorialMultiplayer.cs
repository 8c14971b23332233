/*
 * Runs a short multiplayer tutorial, which ThisScreenVisible starts when the controller asks for
 * it and it is not already running. SetState branches on the step. At step 0 it advances if there
 * is no cloud connection and jumps to step 2 if there is one. Step 1 shows a connect popup, and
 * step 2 shows two popups and records completion. Both steps then clear isMultiplayer and call
 * DoMagic, and PlayerPrefs keys make each popup appear only once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialMultiplayer : MonoBehaviour, ITutorial
{
	
	bool nextStep;
	float nextStepTime;

	void OnEnable()
	{
		if (!God.instance.tutorial.lTutorials.Contains(this))
		{
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}

	public void ThisScreenVisible()
	{
		if (God.instance.tutorial.ShouldShowMultiplayerTutorial() && !God.instance.tutorial.isMultiplayer)
		{
			// The flag and step 0 are set before DoMagic so the step-0 branch of SetState runs;
			// the isMultiplayer check above stops a restart while the tutorial is still running.
			God.instance.tutorial.isMultiplayer = true;
			God.instance.tutorial.step = 0;
			God.instance.tutorial.DoMagic ();
		}
	}

	public void SetState()
	{
		if (God.instance.tutorial.isMultiplayer)
		{
			if (God.instance.tutorial.step == 0)
			{
				if( !ServerData.isCloudConnected() )
				{
					God.instance.tutorial.DoMagicStep ();
				}
				else
				{
					God.instance.tutorial.step = 2;
					God.instance.tutorial.DoMagic ();
				}
			}
			else if (God.instance.tutorial.step == 1)
			{
				// The key is written before the popup opens, so the popup is not shown again even
				// if the player leaves before closing it.
				if (PlayerPrefs.GetInt("TUTORIAL_DID_SHOW_POPUP_CONNECT_FB", 0) == 0)
				{
					PlayerPrefs.SetInt("TUTORIAL_DID_SHOW_POPUP_CONNECT_FB", 1);
					UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_15", string.Empty, () => {
						God.instance.tutorial.isMultiplayer = false;
						God.instance.tutorial.DoMagic();
					},false );
				}
				else
				{
					God.instance.tutorial.isMultiplayer = false;
					God.instance.tutorial.DoMagic ();
				}
			}
			else if (God.instance.tutorial.step == 2)
			{
				if (PlayerPrefs.GetInt("TUTORIAL_DID_SHOW_POPUP_16", 0) == 0)
				{
					PlayerPrefs.SetInt("TUTORIAL_DID_SHOW_POPUP_16", 1);

					UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_16", string.Empty, () => {
						UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_17", string.Empty, () => {
							// Completion is recorded only after both popups close; if they were
							// seen before, it is recorded at once.
							God.instance.tutorial.CompleteMultiplayer();
							God.instance.tutorial.isMultiplayer = false;
							God.instance.tutorial.DoMagic();
						},false );
					},false );

				}
				else
				{
					God.instance.tutorial.CompleteMultiplayer();
					God.instance.tutorial.isMultiplayer = false;
					God.instance.tutorial.DoMagic ();
				}
			}
		}
	}

	void Update()
	{
		// Nothing in this class sets nextStep, so this countdown runs only if other code sets
		// nextStep and nextStepTime.
		if( nextStep )
		{
			nextStepTime -= Time.deltaTime;
			if( nextStepTime <= 0f )
			{
				nextStep = false;
				God.instance.tutorial.DoMagicStep();
			}
		}
	}
}
