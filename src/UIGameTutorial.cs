/*
 * Shows one animated tutorial arrow at a time and keeps the arrows animating at a steady real-time
 * rate when game time is slowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTutorial : MonoBehaviour {
	public Animator animatorArrowUp;
	public Animator animatorArrowDown;
	public Animator animatorArrowLeft;
	public Animator animatorArrowRight;

	/// <summary>
	/// All four arrows are hidden first, so only the one passed in, expected to be one of them,
	/// stays visible.
	/// </summary>
	public void ShowArrow(Animator arrow) {
		animatorArrowUp.gameObject.SetActive(false);
		animatorArrowDown.gameObject.SetActive(false);
		animatorArrowLeft.gameObject.SetActive(false);
		animatorArrowRight.gameObject.SetActive(false);
		arrow.gameObject.SetActive(true);
		arrow.Play("TutArrow");
	}

	public void HideArrow() {
		animatorArrowUp.gameObject.SetActive(false);
		animatorArrowDown.gameObject.SetActive(false);
		animatorArrowLeft.gameObject.SetActive(false);
		animatorArrowRight.gameObject.SetActive(false);
	}
	void Update () {

		// Speed is 1.1 divided by the time scale, so at a scale of 0.5 it becomes 2.2. Below
		// 0.0001 the last speed is kept rather than dividing by almost zero.
		if (Time.timeScale >= 0.0001f) {
			animatorArrowUp.speed = 1.1f / Time.timeScale;
			animatorArrowDown.speed = animatorArrowUp.speed;
			animatorArrowLeft.speed = animatorArrowUp.speed;
			animatorArrowRight.speed = animatorArrowUp.speed;
		}
	}


}
