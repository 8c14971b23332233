/*
 * Registers with the tutorial once per enable and, on each refresh, makes both arrow buttons
 * interactable again so no earlier tutorial step leaves them locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrowSwipe : MonoBehaviour, ITutorial {

	public Button butArrowLeft;
	public Button butArrowRight;

	void OnEnable()
	{
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}
	
	public void SetState()
	{
		butArrowLeft.interactable = true;
		butArrowRight.interactable = true;
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM){
			if(God.instance.tutorial.step == 3){
				this.butArrowLeft.interactable = true;
			}else if(God.instance.tutorial.step == 10){
				this.butArrowRight.interactable = true;
			}
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			if(God.instance.tutorial.step == 4){ //select slot Team
				this.butArrowLeft.interactable = true;
			}
		}
	}
}
