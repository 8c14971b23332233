/*
 * Currency shop popup: Show and Hide play its animations, Fill refreshes the items while the
 * price-update event is subscribed, and a store click requests a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyShop : MonoBehaviour {
	public Animator animator;
	public UICurrencyShopItem[] items;

	void OnEnable() {
		InAppsSwipe.eventPricesShoulUpdate += Fill;
	}
	
	void OnDisable() {
		InAppsSwipe.eventPricesShoulUpdate -= Fill;
	}
	
	
    public void Show()
    {
    
       	animator.Play("PopupShow");
    }

    public void Hide()
    {   
        animator.Play("PopupHide");

    }

	public void Fill() {
		for (int i = 0; i < items.Length; i++) {
			items[i].Fill(i);
			// Only the first item stays active after each fill; the rest are hidden.
			if(i>0)
			{
				items[i].gameObject.SetActive(false);
			}
		}
	}
	public void OnStoreClicked(int tier) {
		// Tiers count from 1 and product indexes from 0, so tier 1 buys product 0.
		InAppBase.GetInstance().RequestPurchase(tier - 1);
	}
}
