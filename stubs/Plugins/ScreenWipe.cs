// Stand-in of the ScreenWipe camera-transition script: nothing is drawn; CrossFade switches from
// one camera to the other.
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
	public static ScreenWipe use;

	void Awake()
	{
		use = this;
	}

	public IEnumerator CrossFade(Camera cam1, Camera cam2, float time, AnimationCurve curve)
	{
		cam1.enabled = false;
		cam2.enabled = true;
		yield return null;
	}
}
