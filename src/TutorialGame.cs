using UnityEngine;

/// <summary>
/// Tutorial hooks of the match HUD: the first fire ball the user scores stops the match for the
/// coach to tell what it gives, once.
/// </summary>
public class TutorialGame : MonoBehaviour
{
	public void OnScoredFire()
	{
		if (!God.instance.tutorial.ShouldShowFireTutorial())
			return;

		God.instance.tutorial.CompleteFireBall();
		God.instance.tutorial.freeze = true;
		UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_fire_ball", string.Empty, delegate {
			God.instance.tutorial.freeze = false;
		}, false);
	}
}
