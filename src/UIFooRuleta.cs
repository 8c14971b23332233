/*
 * Shows the silver (BadRouletteBalls) and gold (GoodRouletteBalls) ball counts, and for a kind
 * with none left shows its store purchase price and the buy icon instead. Counts are filled when
 * the screen starts, which also logs a tracking event, and the back button loads the main menu
 * scene behind a loading popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFooRuleta : BaseUI
{
	public Text numSilverBalls;
	public Text numGoldBalls;

	public Text numActiveSilverBalls;
	public Text numActiveGoldBalls;

	public GameObject iconNormalSilverBall;
	public GameObject iconBuySilverBall;
	public GameObject iconNormalGoldBall;
	public GameObject iconBuyGoldBall;
	
	public override void UpdateData()
	{
		numSilverBalls.text = "" + God.usuari.BadRouletteBalls;
		numActiveSilverBalls.text = "" + God.usuari.BadRouletteBalls;
		
		numGoldBalls.text = "" + God.usuari.GoodRouletteBalls;
		numActiveGoldBalls.text = "" + God.usuari.GoodRouletteBalls;

		// Only the first count label switches to the price; the active count label keeps the zero
		// or negative balance.
		if(God.usuari.BadRouletteBalls <= 0){
			numSilverBalls.text = "" + StoreValues.PURCHASE_SILVER_ROULETTE.val;
			iconNormalSilverBall.SetActive(false);
			iconBuySilverBall.SetActive(true);
		}
		else{
			iconNormalSilverBall.SetActive(true);
			iconBuySilverBall.SetActive(false);
		}
		if(God.usuari.GoodRouletteBalls <= 0){
			numGoldBalls.text = "" + StoreValues.PURCHASE_GOLD_ROULETTE.val;
			iconNormalGoldBall.SetActive(false);
			iconBuyGoldBall.SetActive(true);
		}
		else{
			iconNormalGoldBall.SetActive(true);
			iconBuyGoldBall.SetActive(false);
		}
	}
	public void onButtonBack()
	{
		UIGenericPopup.Instance.ShowLoading();
		Application.LoadLevel("main_menu");
	}
	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_UNKNOWN;
	}
	
	private void Update(){
		base.Update();
	}

	public override void Start(){
		UpdateData();
		Tracker.trackGUI("DailyMissions", "WheelOfFortune");
	}

}
