/*
 * Registers with the tutorial controller on enable, and SetState always leaves both header buttons
 * interactable, whatever the tutorial step is.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialHeader : MonoBehaviour, ITutorial
{
	[SerializeField] public Button butRenmetra, butMenu;

	void OnEnable()
	{
		if (!God.instance.tutorial.lTutorials.Contains(this))
		{
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}

	public void SetState()
	{
		butRenmetra.interactable = true;
		butMenu.interactable = true;
	}
}
