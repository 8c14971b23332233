using UnityEngine;

/// <summary>
/// Popup shown when there are not enough lives: wait (ask friends), buy, or watch a video.
/// </summary>
public class UIGenericPopupLifes : MonoBehaviour
{
	/// <summary>
	/// The answer given to the popup; CLOSE is dismissing it without any of the other actions.
	/// </summary>
	public enum ActionType
	{
		WAIT,
		BUY,
		VIDEO,
		CLOSE
	}
}
