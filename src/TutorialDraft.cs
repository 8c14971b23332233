/*
 * Guides the new-member stage through the draft screen. All three buy buttons are locked while the
 * main tutorial is unfinished. At T_FASE7_NEW_MEMBER step 6 only the first one is enabled, with a
 * hand on it, and at step 7 the hand moves to the back area.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialDraft : MonoBehaviour,ITutorial {

	public GameObject prefabMano;
	public RectTransform rectBack;

	public Button buttonBuy1;
	public Button buttonBuy2;
	public Button buttonBuy3;

	private GameObject goMano;

	void OnEnable()
	{
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}

	public void ThisScreenVisible()
	{
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			if(God.instance.tutorial.step == 5){
				int countTeam = 0;
				// Counts filled team slots. With players [A, null, null] the count is 1, so
				// DoMagicStep moves to step 6. With [A, B, null] the count is 2, so the step is
				// set to 6 without a refresh, and UserBoughtBronze then moves it to 7.
				for(int i = 0; i< God.usuari.userTeam.players.Length; i++){
					if(God.usuari.userTeam.players[i] != null){
						countTeam++;
					}
				}
				if(countTeam > 1){
					God.instance.tutorial.step = 6;
					UserBoughtBronze();
				}else{
					God.instance.tutorial.DoMagicStep();
				}
			}
		}
	}
	/// <summary>
	/// This advances only from step 6 of the new-member stage, so a call at any other point leaves
	/// progress unchanged.
	/// </summary>
	public void UserBoughtBronze()
	{
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			if(God.instance.tutorial.step == 6){
				God.instance.tutorial.DoMagicStep();
			}
		}
	}
	
	public void SetState()
	{
		if(goMano){Destroy(goMano);}
		this.buttonBuy1.interactable = true;
		this.buttonBuy2.interactable = true;
		this.buttonBuy3.interactable = true;

		// Because T_FINISHED is the only state left open, buying stays locked through every
		// tutorial stage.
		if(God.instance.tutorial.status != Tutorial.ETutorialState.T_FINISHED){
			this.buttonBuy1.interactable = false;
			this.buttonBuy2.interactable = false;
			this.buttonBuy3.interactable = false;
		}

		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			this.buttonBuy1.interactable = false;
			this.buttonBuy2.interactable = false;
			this.buttonBuy3.interactable = false;
			if(God.instance.tutorial.step == 6){
				this.buttonBuy1.interactable = true;
				goMano = (GameObject)Instantiate(this.prefabMano);
				this.goMano.transform.SetParent(this.buttonBuy1.transform,false);
				this.goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
				this.goMano.GetComponent<RectTransform>().localPosition = new Vector3(50f, 0, -1); 
			}else if(God.instance.tutorial.step == 7){
				this.goMano = (GameObject)Instantiate(this.prefabMano);
				this.goMano.transform.SetParent(this.rectBack.transform,false);
				this.goMano.transform.GetChild(0).GetComponent<Animator>().Play("ManoTutTapLvlSelect");
				this.goMano.GetComponent<RectTransform>().localPosition = new Vector3(20f, 0, -1); 
			}
		}
	}
}
