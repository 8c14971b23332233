/*
 * Holds the footer and back buttons of several screens and sets their locks for the tutorial. Each
 * refresh first makes all of them interactable, then applies the locks for the current stage and
 * side tutorial. After that reset, the edit screen's equip button ends up locked during
 * T_FASE4_ITEM (except at step 8), during T_FASE7_NEW_MEMBER and while isPWChange is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFooter : MonoBehaviour,ITutorial  {
	[Header("Arcade")]
	public Button butMailArcade;
	public Button butShopArcade;
	[Header("Glory")]
	public Button butBackGlory;
	[Header("PlayerSelect")]
	public Button butBackSelect;
	public Button butPWSSelect;
	public Button butItemsSelect;
	public Button butPlaySelect;
	[Header("TeamM")]
	public Button buttonBackTeam;
	public Button buttonLegendary;
	[Header("PlayerEdit")]
	public Button buttonBackEdit;
	public Button buttonPWSEdit;
	public Button buttonObjsEdit;
	public Button buttonBuyEdit;
	public Button buttonEquipEdit;
	public Button buttonUnlockEdit;
	[Header("Mission")]
	public Button buttonBackMission;
	public Button buttonRuletaMission;
	[Header("Draft")]
	public Button buttonBackDraft;

	void OnEnable()
	{
		if(! God.instance.tutorial.lTutorials.Contains(this)){
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}
	
	public void SetState()
	{
		// Resetting everything first means a lock from an earlier state does not carry over into
		// the new one.
		this.butPlaySelect.interactable = true;
		this.butMailArcade.interactable = true;
		this.butShopArcade.interactable = true;
		this.butBackGlory.interactable = true;
		this.butBackSelect.interactable = true;
		this.butPWSSelect.interactable = true;
		this.butItemsSelect.interactable = true;
		this.buttonBackTeam.interactable = true;
		this.buttonLegendary.interactable = true;
		this.buttonBackEdit.interactable = true;
		this.buttonPWSEdit.interactable = true;
		this.buttonObjsEdit.interactable = true;
		this.buttonBuyEdit.interactable = true;
		this.buttonEquipEdit.interactable = true;
		this.buttonUnlockEdit.interactable = true;
		this.buttonBackMission.interactable = true;
		this.buttonRuletaMission.interactable = true;
		this.buttonBackDraft.interactable = true;

		if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE){
			this.butPlaySelect.interactable = true;
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3){
			this.butPlaySelect.interactable = true;
			if(God.instance.tutorial.step == 3){  //Select Arcade match
				this.butPWSSelect.interactable = true;
			}
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM){
			// Equip starts locked for the whole stage. At step 8 it is re-enabled, so it can be
			// clicked only at that step.
			this.buttonEquipEdit.interactable = false;
			if(God.instance.tutorial.step == 2){
				this.butBackGlory.interactable = true;	
			}else if(God.instance.tutorial.step == 8){ 			//enable clic custom
				this.buttonEquipEdit.interactable = true;
				this.buttonBuyEdit.interactable = true;
			}else if(God.instance.tutorial.step == 9){ 			//enable clic custom
				this.buttonBackEdit.interactable = true;
			}else if(God.instance.tutorial.step == 10){ 			//enable clic custom
				this.buttonBackTeam.interactable = true;
			}
		}else if(God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER){
			this.buttonEquipEdit.interactable = false;
			if(God.instance.tutorial.step == 3){ 			//enable clic custom
				this.butBackGlory.interactable = true;
			}else if(God.instance.tutorial.step == 7){ 			//enable clic custom
				this.buttonBackDraft.interactable = true;
			}
		}
		// This block runs after the stage checks, so isPWChange locks equip even at T_FASE4_ITEM
		// step 8. Because of the else-if, the mission check is reached only when isPWChange is
		// false.
		if(God.instance.tutorial.isPWChange){
			this.buttonEquipEdit.interactable = false;
			if(God.instance.tutorial.step == 2){
				this.buttonPWSEdit.interactable = true;
			}
		}else if(God.instance.tutorial.isMission){
			if(God.instance.tutorial.step == 1){
				this.buttonRuletaMission.interactable = true;
			}
		}
	}
}
