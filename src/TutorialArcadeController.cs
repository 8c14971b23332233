/*
 * Lets the arcade screen swipe only once the main tutorial is finished, and recomputes canSwipe on
 * enable and on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArcadeController : MonoBehaviour, ITutorial {
	public bool canSwipe;
	void OnEnable()
	{
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}

		SetState ();
	}
	
	public void SetState()
	{
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FINISHED){ 
			canSwipe = true;
		}else{
			canSwipe = false;
		}
	}
}
