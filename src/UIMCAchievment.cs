/*
 * Shows achievement popups one at a time from a queue. Update takes the next entry only while
 * nothing is visible, keeps it in for two seconds of TimeManagement time, then plays the out
 * animation. The next entry waits until SetInvisible clears the visible flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMCAchievment : MonoBehaviour {
	public Animator animator;
	public Text title;
	public Text des;
	/// <summary>
	/// Created in Start, so AddAchievementToShow must not be called before Start has run.
	/// </summary>
	private Queue<AchievementData> queue;
	private bool isVisible;
	private float timeVisible;

	void Start () {
		queue = new Queue<AchievementData>();
		isVisible = false;
	}

	public void AddAchievementToShow(AchievementData data) {
		queue.Enqueue(data);
	}

	void Update () {
		if (!isVisible && queue.Count > 0) {
			AchievementData achievementData = queue.Dequeue();
			// Localized entries are shown as given; the others are treated as keys for
			// LocaleManager.getLiteral.
			if (achievementData.isAlreadyLocalized) {
				title.text = achievementData.name;
			} else {
				title.text = LocaleManager.getLiteral(achievementData.name);
			}
			if (achievementData.isAlreadyLocalized) {
				des.text = achievementData.description;
			} else {
				des.text = LocaleManager.getLiteral(achievementData.description);
			}
			timeVisible = 2.0f;
			isVisible = true;
			animator.Play("MCAchievIn");
		} else if (isVisible) {
			timeVisible -= TimeManagement.GetDT();
			if (timeVisible <= 0) {
				// A large value, so the out animation is played once rather than on every frame
				// while isVisible stays true.
				timeVisible = 10000.0f;
				animator.Play("MCAchievOut");
			}
		}
	}

	public void SetInvisible() {
		isVisible = false;
	}

	public class AchievementData {
		public string name;
		public string description;
		public bool isAlreadyLocalized;
		
		public AchievementData() {
			name = string.Empty;
			description = string.Empty;
			isAlreadyLocalized = false;
		}
		
		public AchievementData(string _name, string _description,bool _isLocalized) {
			name = _name;
			description = _description;
			isAlreadyLocalized = _isLocalized;
		}
	}
}
