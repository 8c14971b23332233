using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One power slot of the HUD: empty, generating, showing an active power with the time it has
/// left, or breaking. The icons are the visualizer's, indexed by EPowerType.
/// </summary>
public class UIPowerSlot : MonoBehaviour
{
	public Image icon;
	public Image fillTime;
	public Animator animator;

	UIGamePowerVisualizer visualizer;
	BasePowerState shownPower;
	float fullTime;

	public void Init(UIGamePowerVisualizer visualizer)
	{
		this.visualizer = visualizer;
		shownPower = null;
		icon.enabled = false;
		fillTime.fillAmount = 0.0f;
		animator.Play("SlotDisabled");
	}

	public void Disable()
	{
		shownPower = null;
		icon.enabled = false;
		fillTime.fillAmount = 0.0f;
		PlayOnce("SlotDisabled");
	}

	/// <summary>
	/// The slot cycles through the icons while the power is chosen.
	/// </summary>
	public void Generating(EPowerType type)
	{
		ShowIcon(type, 1.0f, "SlotGenerating");
	}

	/// <summary>
	/// The bar empties as the power's time runs out, from the time it had when it was first shown.
	/// </summary>
	public void Active(BasePowerState power)
	{
		if (shownPower != power)
		{
			shownPower = power;
			fullTime = power.TimeRemaining;
		}
		icon.enabled = true;
		icon.sprite = visualizer.iconSprites[(int)power.PowerType];
		fillTime.fillAmount = fullTime > 0.0f ? power.TimeRemaining / fullTime : 0.0f;
		PlayOnce("SlotActive");
	}

	public void Breaking(EPowerType type)
	{
		ShowIcon(type, 0.0f, "SlotBreaking");
	}

	// The icon of a power not running, with the bar full or empty.
	void ShowIcon(EPowerType type, float fill, string state)
	{
		shownPower = null;
		icon.enabled = true;
		icon.sprite = visualizer.iconSprites[(int)type];
		fillTime.fillAmount = fill;
		PlayOnce(state);
	}

	// StepUpdate calls every frame: the animation starts only when the slot changes what it shows.
	void PlayOnce(string state)
	{
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName(state))
			animator.Play(state);
	}
}
