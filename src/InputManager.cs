using UnityEngine;

/// <summary>
/// Reads the touch gestures of the frame as one swipe direction or a tap.
/// </summary>
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// NONE is what DetectSwipe reports on a frame without a gesture.
	/// </summary>
	public enum INPUT
	{
		NONE,
		SWIPE_LEFT,
		SWIPE_RIGHT,
		SWIPE_UP,
		SWIPE_DOWN,
		TAP
	}

	public INPUT DetectSwipe()
	{
		throw new System.NotImplementedException();
	}
}
