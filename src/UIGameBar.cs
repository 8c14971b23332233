/*
 * Shooting bar HUD. StepUpdate is called with the current player; it reads whether the bar
 * animator is fully shown, shows or hides the bar from the game state, and while it is visible it
 * fills the user gauge from the input, tints the green image, and moves two arrows that mark the
 * shooting window, with the indicator stretched between them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameBar : MonoBehaviour {
	public RectTransform rectBG;
	public RectTransform rectIndicator;
	public RectTransform rectArrowTop;
	public RectTransform rectArrowBottom;
	public RectTransform rectUser;
	public Image imageUser;
	public Image imageGreen;
	public Animator animator;

	private bool visible = false;
	private bool hand = false;

	public void Init() {
		visible = false;
		ResetTriggers();
		animator.Play("BarDisabled", 0, 0.0f);
		
		// A missing preference counts as left-handed (default 1).
		int left = PlayerPrefs.GetInt("hand_isleft", 1);
		if (left == 1) {
			hand = true;
		} else {
			hand = false;
		}
		animator.SetBool("left", hand);
	}
	
	private void ShowBar()
	{
		ResetTriggers();
		animator.SetTrigger("In");
	}
	
	private void HideBar()
	{
		ResetTriggers();
		animator.SetTrigger("Out");
	}
	
	private void ResetTriggers() {
		animator.ResetTrigger("Out");
		animator.ResetTrigger("In");
	}
	
	public void StepUpdate(PlayerStateController player)
	{
		bool reset = false;
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		// Visible only once fully in a shown state and not in a transition, so ShowBar or HideBar
		// may be called again each frame until the animation settles; clearing triggers first
		// keeps them from stacking.
		visible = (info.IsName("BarIn") || info.IsName("BarInRight")) && ! animator.IsInTransition(0);
		
		// should be hidden
		BaseGameState s = Game.Instance.gameStateController.currentState;
		// Only single, team and three-point states show the bar, and never during a replay, before
		// the state has started, or while team 2 attacks in a team game.
		bool enableBar = s is SinglePlayerGameState || s is TeamGameState || s is ThreePointGameState;
		if (Game.Instance.replay.isReplayOn || ! Game.Instance.gameStateController.currentState.start)
			enableBar = false;
		if (Game.Instance.teamAttacking==(int)Game.ECartIndex.CART_TEAM_2 && s is TeamGameState)
			enableBar = false;
		if (enableBar)
		{
			if (!visible)
				ShowBar();
		}
		else
		{
			if (visible)
				HideBar();
		}
		
		if (! visible)
			return ;
			
		// green bar and color
		if (player != null && player.CanShoot())
			imageGreen.color = Color.Lerp(imageGreen.color, Color.white, TimeManagement.GetDT() * 10.0f);
		
		if (player == null || ! player.hasBall)
		{
			// Without a ball the gauge eases to empty, and reset fades the green image toward dark
			// grey.
			imageUser.fillAmount = Mathf.Lerp(imageUser.fillAmount, 0.0f, TimeManagement.GetDT() * 10.0f);
			reset = true;
		}
		else
		{
			imageUser.fillAmount = player.input.BarPercent;
		}
		
		// not quite shooting ^^
		if (reset)
			imageGreen.color = Color.Lerp(imageGreen.color, Color.grey * 0.2f, TimeManagement.GetDT() * 2.0f);
		
		// move indicator
		Vector2 posBottom = rectArrowBottom.anchoredPosition;
		if (player!=null)
		{
			// Bottom arrow sits at the indicator height minus DMult, the top one at plus DMult;
			// e.g. 0.6 and 0.1 give targets 0.5 (y 2.5) and 0.7 (y 62.7).
			float target = player.input.IndicatorHeight - player.input.DMult;
			// Maps 0..1 to the bar's range: 0 gives -148, 1 gives 153, 0.5 gives 2.5.
			float targetY = Mathf.Lerp(-148, 153, target);
			
			// Arrows follow scaled Time.deltaTime at rate 30, unlike the colour fades, which use
			// GetDT.
			posBottom.y = Mathf.Lerp(posBottom.y, targetY, Time.deltaTime * 30);
			rectArrowBottom.anchoredPosition = posBottom;
		}
		Vector2 posTop = rectArrowTop.anchoredPosition;
		if (player!=null)
		{
			float target = player.input.IndicatorHeight + player.input.DMult;
			float targetY = Mathf.Lerp(-148, 153, target);
			
			posTop.y = Mathf.Lerp(posTop.y, targetY, Time.deltaTime * 30);
			rectArrowTop.anchoredPosition = posTop;
		}
		// The indicator's bottom edge sits on the bottom arrow and its height is the gap to the
		// top arrow.
		Vector2 pos = rectIndicator.anchoredPosition;
		pos.y = posBottom.y;
		
		// scale indicator
		float delta = -(posBottom.y - posTop.y);
		rectIndicator.anchoredPosition = pos;
		Vector2 size = rectIndicator.sizeDelta;
		size.y = delta;
		rectIndicator.sizeDelta = size;
	}
	
	
}
