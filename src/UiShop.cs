/*
 * Drives a shop screen where powerups are upgraded level by level and consumables are bought, with
 * extra life slots sold as in-app products. UpdateData rebuilds the price lists from StoreValues,
 * then refreshes every label, bar and button from the user's saved levels and item counts. The
 * purchase handlers index into those same price lists, so UpdateData must have run before any
 * button is pressed. A successful powerup upgrade saves the user and calls UpdateData again.
 * ViewVideo awards currency after a rewarded video.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShop : BaseUI
{

    /// <summary>
    /// The four powerup widget arrays are indexed in parallel with powerup_types and
    /// lista_precios_powerups, so slot i in each refers to the same powerup.
    /// </summary>
    public Text[] powerups_you_have;
    public Text[] powerups_cost;
    public Image[] powerups_bar_old;
    public Image[] powerups_bar_new;

    /// <summary>
    /// These are indexed in parallel with consumable_types and lista_precios_consumibles, so the
    /// order of all five entries must match.
    /// </summary>
    public Text[] consumible_you_have;
    public Text[] consumible_cost;

    public Button buy_maxLifes;

    public Button buttonViewVideo;

    /// <summary>
    /// Each entry is a per-level price array. At level n the shown and charged price is element
    /// n-1.
    /// </summary>
    private List<StoreValues.Price[]> lista_precios_powerups;
    private List<StoreValues.Price> lista_precios_consumibles;

	private EPowerType[] powerup_types = new EPowerType[]
	{
		EPowerType.P_PRECISION,
		EPowerType.P_FREE_THROW,
		EPowerType.P_BONUS_SCORE,
		EPowerType.P_BULLETTIME,
		EPowerType.P_TELETRANSPORT,
		EPowerType.P_RAMPAGE
	};

	private ItemConsumable.EItemConsumable[] consumable_types = new ItemConsumable.EItemConsumable[]
	{
		ItemConsumable.EItemConsumable.IC_LIFE_RESTORE,
		ItemConsumable.EItemConsumable.IC_PRECISION,
		ItemConsumable.EItemConsumable.IC_SPEED,
		ItemConsumable.EItemConsumable.IC_2X,
		ItemConsumable.EItemConsumable.IC_MAX_LIFE
	};

	
	// Update is called once per frame
	private void Update ()
	{
		base.Update();
	}

	public override void UpdateData ()
	{
		//powerups
		lista_precios_powerups = new List<StoreValues.Price[]>();
		// The add order must match powerup_types exactly, because the loop below pairs them by
		// index.
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_PRECISION);
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_FREE_THROWS);
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_BONUS_POINTS);
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_BULLET_TIME);
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_TELEPORT);
		lista_precios_powerups.Add (StoreValues.POWERUP_UPGRADE_RAMPAGE);

		for(int i=0;i<6;i++){
			int actlevel = God.usuari.powerupLevels[(int)powerup_types[i]];
			if(actlevel < 5){
				powerups_cost[i].text = LocaleManager.formatNumber(lista_precios_powerups[i][actlevel-1].val);
				// Each level fills a fifth of the bar, so level 3 gives 0.6.
				powerups_bar_old[i].fillAmount = actlevel * 0.2f;
				powerups_you_have[i].text = LocaleManager.getLiteral("_shop_upgrade_to_level", "n1", ""+actlevel,"n2", ""+(actlevel+1));
			}
			else{
				powerups_bar_old[i].fillAmount = 1f;
				powerups_cost[i].text = "-";
				powerups_you_have[i].text =LocaleManager.getLiteral("_shop_max_level", "niv", ""+actlevel);
			}

			if(actlevel > 0){
				powerups_bar_new[i].gameObject.SetActive(true);
			}else{
				powerups_bar_new[i].gameObject.SetActive(false);
			}
			
			// Child segments Bar2 to Bar5 light up up to the current level. Level 3, for example,
			// shows Bar2 and Bar3 and hides Bar4 and Bar5.
			for(int j = 2; j <= 5;j++){
				if(j <= actlevel){
					powerups_bar_new[i].transform.FindChild("Bar"+j).gameObject.SetActive(true);
				}else{
					powerups_bar_new[i].transform.FindChild("Bar"+j).gameObject.SetActive(false);
				}
			}
		}
		
		
		//consumibles
		lista_precios_consumibles =  new List<StoreValues.Price>();
		lista_precios_consumibles.Add (StoreValues.CONSUMABLE_LIFE_RESTORE);
		lista_precios_consumibles.Add (StoreValues.CONSUMABLE_PRECISION);
		lista_precios_consumibles.Add (StoreValues.CONSUMABLE_SPEED);
		lista_precios_consumibles.Add (StoreValues.CONSUMABLE_2X);
		// REFILL_LIFES sits at index 4, the IC_MAX_LIFE slot. The loop takes that slot's price
		// from an in-app product instead, so this entry is never shown.
		lista_precios_consumibles.Add (StoreValues.REFILL_LIFES);
		
		for(int i=0;i<5;i++){
            // Max-life slots are paid with real money, so their price text comes from the in-app
            // product rather than from in-game currency.
            if (ItemConsumable.EItemConsumable.IC_MAX_LIFE.Equals(consumable_types[i]))
            {
                int id = 6;
                buy_maxLifes.interactable = true;

                // The IC_MAX_LIFE count is the extra life slots already bought; each count maps to
                // the next in-app product id, and at 4 the button is disabled. A count above 4
                // keeps id 6 and leaves the button enabled.
                switch (God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity)
                {
                    case 0: id = 6;
                        break;
                    case 1: id = 7;
                        break;
                    case 2: id = 8;
                        break;
                    case 3: id = 9;
                        break;
                    case 4: id = 9; buy_maxLifes.interactable = false;
                        break;
                }
                
                InAppBase.InAppProduct product = InAppBase.GetInstance().getProductByID(id);
                consumible_cost[i].text = product.price;
            }
            else {
                consumible_cost[i].text = LocaleManager.formatNumber(lista_precios_consumibles[i].val);
                if (ItemConsumable.EItemConsumable.IC_LIFE_RESTORE.Equals(consumable_types[i]))
                {
                        // The life-restore button is found as the parent of its cost label. It is
                        // disabled while lives already equal the maximum.
                        consumible_cost[i].transform.parent.GetComponent<Button>().interactable = !(God.usuari.Lifes == God.maxLifes);
                    
                }
            }
            consumible_you_have[i].text = LocaleManager.getLiteral("_shop_you_have", "num",LocaleManager.formatNumber(God.usuari.Items[(int)consumable_types[i]].Quantity)); 
        }

		// The tutorial popup's callback marks this tutorial step complete, so the popup is not
		// shown on later refreshes.
		if(God.instance.tutorial.ShouldShowPWStoreTutorial())
		{
			UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_25", "", () => { God.instance.tutorial.CompletePWStore(); }, false);
		}	
		// Both achievement checks run on every refresh, so they are re-attempted each time the
		// shop is shown or updated.
		if(God.IsCharged(false))
			God.logros.CompletarLogro("ACHIEVEMENT_ID_PLACEHOLDER_1");
		if(God.IsCharged(true))
			God.logros.CompletarLogro("ACHIEVEMENT_ID_PLACEHOLDER_2");
		// The video button is enabled only while a rewarded video for this placement can be shown.
		if(AdVideoManager.isAwardedVideoAvailable("GetCoinVideo")){
			buttonViewVideo.interactable = true;
		}else{
			buttonViewVideo.interactable = false;
		}
	}

	public void PurchasePowerupButton (int index) {
		GGManager.Log("UIShop PurchasePowerupButton:" + index);
		// Indexes outside 0 to 5 are ignored. At level 5 or above nothing is charged.
		if (index >= 0 && index <= 5) {
			int actlevel = God.usuari.powerupLevels[(int)powerup_types [index]];
			if(actlevel < 5){
				// The level is raised only inside the callback, once the spend succeeds. A failed
				// spend leaves the level, the save and the screen untouched.
				God.store.spendCurrency(lista_precios_powerups[index][actlevel-1],delegate(bool ok) {
					if (ok) {
						God.usuari.powerupLevels [(int)powerup_types [index]]++;
						God.usuari.updatePlayerPowerups();
						God.gameStates.saveUser ();
						this.UpdateData ();
						// actlevel is captured before the increment, so the tracked level is the
						// new one, actlevel + 1.
						Tracker.trackStore("Powerups","ID" + powerup_types [index] + "-Level" + (actlevel + 1) , lista_precios_powerups[index][actlevel-1].val );	
					}
				});
			}
		}
	}
	
	public void PurchaseItemButton (int index) {
		GGManager.Log("UIShop PurchaseItemButton:" + index);
		if (index >= 0 && index < 5) {
            if (!ItemConsumable.EItemConsumable.IC_MAX_LIFE.Equals(consumable_types[index]))
            {
                God.store.spendCurrency(lista_precios_consumibles[index], delegate(bool ok)
                {
                    if (ok)
                    {
                        // The level string sent to the tracker is the enum's numeric value, not a
                        // purchase level.
                        God.usuari.AddConsumableItem(consumable_types[index]);
                        Tracker.trackStore("Consumables", "ID" + consumable_types[index] + "-Level" + (int)consumable_types[index], lista_precios_consumibles[index].val);
                    }
                });
            }
            else
            {
                int id = 6;
                // This repeats the id mapping UpdateData uses, so the charged product matches the
                // price that was displayed.
                switch (God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity)
                {
                    case 0: id = 6;
                        break;
                    case 1: id = 7;
                        break;
                    case 2: id = 8;
                        break;
                    case 3: id = 9;
                        break;
                    case 4: id = 9;
                        break;
                }
                // No purchase request is made at four or more slots.
                if (God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity < 4)
                {
                    InAppBase.InAppProduct product = InAppBase.GetInstance().getProductByID(id);
                    InAppBase.GetInstance().RequestPurchase(product.name_id);
                }
            }
			// This runs right after the spend or purchase request is issued, not inside its
			// callback.
			UpdateData ();
		}
	}

	public void ViewVideo(){
		AdVideoManager.ShowAwardedVideo("GetCoinVideo",delegate(string name, int n) {
			// The reward is granted from the video callback.
			God.store.awardCurrency(true, 1);
		});
	}

	public override EHomeSrcreen GetScreen ()
	{
		return EHomeSrcreen.HS_SHOP;
	}

	/// <summary>
	/// Left empty, so nothing is set up on start. Widgets are filled only when UpdateData is
	/// called.
	/// </summary>
	public override void Start() {
	}
}
