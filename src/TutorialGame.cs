using UnityEngine;

/// <summary>
/// Tutorial hooks of the match HUD: the first fire ball the user scores stops the match for the
/// coach to tell what it gives, once; and the boss match of the tutorial waits for the coach to
/// tell how the 1v1 is played.
/// </summary>
public class TutorialGame : MonoBehaviour, ITutorial
{
	void OnEnable()
	{
		if (!God.instance.tutorial.lTutorials.Contains(this))
			God.instance.tutorial.lTutorials.Add(this);
		SetState();
	}

	public void SetState()
	{
		// Both players wait for step 48; closing the coach's line lets them play.
		if (God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS && God.instance.tutorial.step == 6)
		{
			God.instance.tutorial.freeze = true;
			UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_boss_match", string.Empty, delegate {
				God.instance.tutorial.freeze = false;
				God.instance.tutorial.step = 48;
				God.instance.tutorial.DoMagic();
			}, false);
		}
	}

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
