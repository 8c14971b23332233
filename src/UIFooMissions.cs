/*
 * Shows the alert icon while the user holds roulette balls of either kind, and loads the lottery
 * scene behind a loading popup when asked.
 */
using UnityEngine;

public class UIFooMissions : BaseUI
{
	public GameObject alertIcon;

	 public override void UpdateData()
	{
		if(God.usuari.BadRouletteBalls > 0 || God.usuari.GoodRouletteBalls > 0){
			alertIcon.SetActive(true);
		}
		else{
			alertIcon.SetActive(false);
		}
	}
	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_UNKNOWN;
	}

	public override void Start(){
		UpdateData();
	}
	
	private void Update(){
		base.Update();
	}
	
	public void goToWheel()
	{
		UIGenericPopup.Instance.ShowLoading();
		Application.LoadLevel("scene_loteria");
	}
}
