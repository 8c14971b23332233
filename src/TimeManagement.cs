/*
 * Static timing helpers. GetDT returns frame time undone from timeScale, or 0 when the scale is
 * near zero, and SetTimeScale sets the engine scale and caches it.
 */
using UnityEngine;

public class TimeManagement : MonoBehaviour {
	public static float GetDT() {
		if (Time.timeScale > 0.0001f) {
			// E.g. deltaTime 0.005 at timeScale 0.25 gives 0.02, the real time that passed.
			return Time.deltaTime / Time.timeScale;
		}
		return 0.0f;
	}
	
	public static void SetTimeScale(float value) {
		currentTimeScale = value;
		Time.timeScale = value;
	}
	
	public static float GetTimeScale() {
		return currentTimeScale;
	}

	private static float currentTimeScale = 1.0f;
}
