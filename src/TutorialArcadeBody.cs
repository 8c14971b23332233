/*
 * Sets up the arcade main screen for the tutorial. On each refresh it destroys any earlier
 * pointing hand, re-enables the four buttons and shows the alert object. It then hides the alert
 * for every unfinished stage and, at chosen steps, spawns the hand prefab over the Play or Team
 * button. OnMainArcade moves progress on from T_FASE4_ITEM step 10 to T_FASE5, or by one step at
 * T_FASE7_NEW_MEMBER step 3. Update keeps the hand tapping while at T_FASE4_ITEM step 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArcadeBody : MonoBehaviour, ITutorial {
	public 	GameObject prefabMano;
	public	GameObject goAlert;
	public	Button buttonPlay;
	public	Button buttonEvents;
	public	Button buttonMulti;
	public	Button buttonTeam;		

	private GameObject goMano;
	private Animator animatorMano;

	void OnEnable()
	{
		// OnEnable can run many times, so the Contains check keeps this view registered only once.
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}
		// Refreshing at once makes the screen match the current state as soon as it becomes
		// active.
		SetState ();
	}
	public void OnMainArcade(){
		// SetState resets the step and saves, while DoMagicStep only adds one; T_FASE7_NEW_MEMBER
		// step 3 becomes step 4, where SetState points the hand at the Team button.
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM  && God.instance.tutorial.step == 10){
			God.instance.tutorial.SetState(Tutorial.ETutorialState.T_FASE5);
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER  && God.instance.tutorial.step == 3){
			God.instance.tutorial.DoMagicStep();
		}
	}

	void Update()
	{
		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM && God.instance.tutorial.step == 3){
			if(animatorMano != null){
				// When the base layer is not in the tap state, the trigger is fired again, so the
				// hand keeps tapping over the Team button.
				if (!animatorMano.GetCurrentAnimatorStateInfo(0).IsName("ManoTutTapLvlSelect")) {
					animatorMano.SetTrigger("tap");
				}
			}
		}
	}

	public void SetState()
	{
		// Each refresh may create a new hand, so the old one is destroyed first to avoid stacking
		// them.
		if(goMano){Destroy(goMano);}
		goAlert.SetActive(true);

		buttonPlay.interactable = true;
		buttonEvents.interactable = true;
		buttonMulti.interactable = true;
		buttonTeam.interactable = true;

		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU){
			if(God.instance.tutorial.step == 0){
				goAlert.SetActive(false);
				// The hand is parented to the Play button with a reset local transform. Its tap
				// animator comes from the first child, and the anchored position then moves it to
				// (120, -50) from the anchor.
				goMano = (GameObject)Instantiate(prefabMano);
				goMano.transform.SetParent(this.buttonPlay.transform);
				goMano.transform.localPosition = Vector3.zero;
				goMano.transform.localRotation = Quaternion.identity;
				goMano.transform.localScale = Vector3.one;
				this.animatorMano =goMano.transform.GetChild(0).GetComponent<Animator>(); 
				this.animatorMano.SetTrigger("tap");
				goMano.GetComponent<RectTransform>().anchoredPosition3D =new Vector3(120.0F,-50.0F,-1.0F);
			}
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE){
			goAlert.SetActive(false);
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3){
			goAlert.SetActive(false);
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM){
			goAlert.SetActive(false);
			if(God.instance.tutorial.step == 3){
				this.buttonTeam.interactable =true;

				goMano = (GameObject)Instantiate(prefabMano);
				goMano.transform.SetParent(buttonTeam.transform);
				goMano.transform.localPosition = Vector3.zero;
				goMano.transform.localRotation = Quaternion.identity;
				goMano.transform.localScale = Vector3.one;
				this.animatorMano =goMano.transform.GetChild(0).GetComponent<Animator>(); 
				this.animatorMano.SetTrigger("tap");
				goMano.GetComponent<RectTransform>().anchoredPosition3D =new Vector3(120.0F,-20.0F,-1.0F);
			}
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5){
			goAlert.SetActive(false);
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS){
			goAlert.SetActive(false);
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			goAlert.SetActive(false);
			// Unlike the other two hands, this one keeps the zero local position and gets no
			// anchored offset.
			if(God.instance.tutorial.step == 4){ //select slot Team
				this.buttonTeam.interactable =true;
				goMano = (GameObject)Instantiate(prefabMano);
				goMano.transform.SetParent(buttonTeam.transform);
				goMano.transform.localPosition = Vector3.zero;
				goMano.transform.localRotation = Quaternion.identity;
				goMano.transform.localScale = Vector3.one;
				this.animatorMano =goMano.transform.GetChild(0).GetComponent<Animator>(); 
				this.animatorMano.SetTrigger("tap");
			}
		}
	}
}
