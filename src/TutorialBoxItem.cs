/*
 * At T_FASE3 step 6 this shows a tapping hand over the continue area. In every other state it only
 * re-enables the equip button after removing any earlier hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBoxItem : MonoBehaviour, ITutorial {

	public Button buttonEquip;
	public RectTransform rectContinue;
	public GameObject prefabMano;

	private GameObject goMano;

	void OnEnable()
	{
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}
	
	public void SetState()
	{
		if(goMano){Destroy(goMano);}
		buttonEquip.interactable = true;
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3){ 
			if(God.instance.tutorial.step == 6){ //Confirm items
				this.goMano = (GameObject)Instantiate(this.prefabMano);
				// Passing false keeps the local values, so the position set below is relative to
				// rectContinue.
				this.goMano.transform.SetParent(this.rectContinue,false);
				this.goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
				this.goMano.GetComponent<RectTransform>().localPosition = new Vector3(50f, 0, -1); 
			}
		}
	}
}
