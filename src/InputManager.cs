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

	/// <summary>
	/// A release closer than this (in pixels) to where the touch began is a tap.
	/// </summary>
	public float minSwipeDistance = 50f;

	Vector3 startPosition;

	/// <summary>
	/// The gesture ends when the touch is released; the longer axis of its motion gives the
	/// direction.
	/// </summary>
	public INPUT DetectSwipe()
	{
		if (Input.GetMouseButtonDown(0))
		{
			startPosition = Input.mousePosition;
			return INPUT.NONE;
		}
		if (!Input.GetMouseButtonUp(0))
			return INPUT.NONE;

		Vector3 delta = Input.mousePosition - startPosition;
		if (delta.magnitude < minSwipeDistance)
			return INPUT.TAP;
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			return delta.x < 0 ? INPUT.SWIPE_LEFT : INPUT.SWIPE_RIGHT;
		return delta.y < 0 ? INPUT.SWIPE_DOWN : INPUT.SWIPE_UP;
	}
}
