using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD text that shows the points of each basket the user scores.
/// </summary>
public class UIScoreText : MonoBehaviour
{
	public Text text;
	public Animator animator;

	void OnEnable()
	{
		PlayerStateController.eOnScored += OnScored;
	}

	void OnDisable()
	{
		PlayerStateController.eOnScored -= OnScored;
	}

	public void Init()
	{
		text.text = string.Empty;
		animator.Play("ScoreTextDisabled");
	}

	void OnScored(int points)
	{
		text.text = "+" + points;
		animator.Play("ScoreTextIn", 0, 0.0f);
	}
}
