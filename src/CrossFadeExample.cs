using UnityEngine;
using System.Collections;

public class CrossFadeExample : MonoBehaviour {
	
	public Camera camera1;
	public Camera camera2;
	public AnimationCurve curve;
	
	private bool inProgress;
	private bool swap;
	
	private float fadeTime = 2.0f;
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown("space"))
		{
			DoFade();
		}
	}
	
	/// <summary>
	/// Ignores presses while a fade runs, so a fade is never started over another one.
	/// </summary>
	private void DoFade()
	{
		// if demo already in progress
		if(inProgress)
			return;
		
		// let us know it it is now in progress
		inProgress = true;
		
		// swap cameras
		swap = !swap;
		
		// call delay coroutine
		StartCoroutine(delayLine());
	}
	
	 
	 // used to delay code with out using Sleep or TimeError's which can be blocking or crash.
	 IEnumerator delayLine()												
	 {
		// declear temp vars that are reset
		Camera tmpCam1, tmpCam2;
		
		// camara is swaped, new target
		if(swap)
		{
			// swap alternates each press, so the fade direction flips each time.
			tmpCam1 = camera1;
			tmpCam2 = camera2;
			
		}
		// camera is swaped, new target
		else
		{
			tmpCam1 = camera2;
			tmpCam2 = camera1;
			
		}
		
		// splits the call up so the camera active can be swaped
		print("going to do something:"); 
		
		// Starts the wipe
		StartCoroutine(ScreenWipe.use.CrossFade(tmpCam1, tmpCam2, fadeTime, curve) );
		
		// Basically like Thread.sleep()
		yield return new WaitForSeconds(fadeTime + 0.1f);
		
		// Demo is over, let us know that it is no longer in progress
		inProgress = false;
		
		// inProgress is cleared 0.1 s after the fade time so the wipe coroutine has finished
		// before another can begin.
		print("done"); 

	   } // end of delay and wip function
} // end of class
