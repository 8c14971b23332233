/*
 * Shows a short animated info message; a new text is dropped while the previous one is still in
 * its TextInfo animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameInfo : MonoBehaviour {

	public Animator animator;
	public Text info;
	
	public void ShowText(string text) {
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("TextInfo")) {
			info.text = text;
			animator.Play("TextInfo");
		}
	}	
}
