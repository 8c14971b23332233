/*
 * Runs the daily mission side tutorial. ThisScreenVisible starts it by setting isMission and step
 * 0 and then refreshing. At step 0 a coach popup is shown, and its callback advances to step 1,
 * where a hand points at the wheel.
 */
using UnityEngine;
using UnityEngine.UI;
using EditedMatch;

public class TutorialDailyMisisons : MonoBehaviour, ITutorial {

	public GameObject prefabMano; 

	public RectTransform rectWheel;

	private Animator anim ;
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
		// The isMission guard keeps repeat visits from restarting the tutorial and resetting its
		// step while it is running.
		if(God.instance.tutorial.ShouldShowMisisonTutorial() && !God.instance.tutorial.isMission){
			God.instance.tutorial.isMission = true;
			God.instance.tutorial.step =0;
			God.instance.tutorial.DoMagic();
		}
	}

	public void SetState()
	{
		if(goMano){
			Destroy(goMano);
		}
		if(God.instance.tutorial.isMission){
			if(God.instance.tutorial.step == 0){
				UIGenericPopup.Instance.ShowBoss(PopupType.CoachPose1,"tutorial_28",string.Empty,() => 
				   {
					God.instance.tutorial.DoMagicStep();
				},false);
			}else if(God.instance.tutorial.step == 1){
				this.goMano = (GameObject)Instantiate(this.prefabMano);
				this.goMano.transform.SetParent(this.rectWheel,false);
				goMano.GetComponent<RectTransform>().anchoredPosition3D =new Vector3(30.0F,-20.0F,-1.0F);
				anim = goMano.transform.GetChild(0).GetComponent<Animator>();
				// Playing from normalized time 0 restarts the tap animation from its start.
				anim.Play("ManoTutTapLvlSelect", 0, 0);
			}
		}
	}
}
