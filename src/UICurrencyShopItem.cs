/*
 * Fills one shop entry with the store price of the product at its index and a coin count fixed per
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyShopItem : MonoBehaviour {
	public Text textNumCoins;
	public Text textPrice;

	public void Fill(int index) {
		InAppBase.InAppProduct p = InAppBase.GetInstance().getProductByID(index);
		// The price text comes from the store product; the coin count below depends only on the
		// index.
		textPrice.text = p.price;

		// numCoins
		if (index == 0) {
			// Indexes 0 to 5 map to 1, 115, 270, 700, 1450 and 2800 coins; other indexes leave the
			// text unchanged.
			textNumCoins.text = LocaleManager.formatNumber(1);
		} 
		else if (index == 1) 
		{
			textNumCoins.text = LocaleManager.formatNumber(115);
		}
		else if (index == 2) 
		{
			textNumCoins.text = LocaleManager.formatNumber(270);
		}
		else if (index == 3) 
		{
			textNumCoins.text = LocaleManager.formatNumber(700);
		}
		else if (index == 4) 
		{
			textNumCoins.text = LocaleManager.formatNumber(1450);
		}
		else if (index == 5) 
		{
			textNumCoins.text = LocaleManager.formatNumber(2800);
		}
	}
		
}
