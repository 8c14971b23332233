using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The store's in-app products and purchases, over the platform's billing service. Products 0-5
/// are the hard-coin packs, 6-9 the extra life slots (one more each time).
/// </summary>
public class InAppBase
{
	public class InAppProduct
	{
		public string name_id;
		public string price;

		public InAppProduct(string name_id, string price)
		{
			this.name_id = name_id;
			this.price = price;
		}
	}

	/// <summary>
	/// Hard coins given by each coin pack, as UICurrencyShopItem shows them.
	/// </summary>
	private static readonly int[] COIN_PACKS = { 1, 115, 270, 700, 1450, 2800 };

	protected static InAppBase instance;

	protected List<InAppProduct> products;

	public static InAppBase GetInstance()
	{
		if (instance == null)
		{
			instance = new InAppsSwipe();
		}
		return instance;
	}

	/// <summary>
	/// Prices until the store gives its own.
	/// </summary>
	public InAppBase()
	{
		products = new List<InAppProduct>();
		products.Add(new InAppProduct("coins_pack_1", "$0.99"));
		products.Add(new InAppProduct("coins_pack_2", "$1.99"));
		products.Add(new InAppProduct("coins_pack_3", "$3.99"));
		products.Add(new InAppProduct("coins_pack_4", "$9.99"));
		products.Add(new InAppProduct("coins_pack_5", "$19.99"));
		products.Add(new InAppProduct("coins_pack_6", "$34.99"));
		products.Add(new InAppProduct("life_slot_1", "$0.99"));
		products.Add(new InAppProduct("life_slot_2", "$1.99"));
		products.Add(new InAppProduct("life_slot_3", "$2.99"));
		products.Add(new InAppProduct("life_slot_4", "$3.99"));
	}

	public InAppProduct getProductByID(int id)
	{
		return products[id];
	}

	public void RequestPurchase(int index)
	{
		RequestPurchase(products[index].name_id);
	}

	public void RequestPurchase(string productId)
	{
		Billing.Purchase(productId, OnPurchaseFinished);
	}

	/// <summary>
	/// A paid purchase gives what its product sells; an unpaid one gives nothing.
	/// </summary>
	protected void OnPurchaseFinished(string productId, bool paid)
	{
		if (!paid)
			return;

		int index = products.FindIndex(p => p.name_id == productId);
		if (index < 0)
			return;

		if (index < COIN_PACKS.Length)
		{
			God.store.awardCurrency(true, COIN_PACKS[index]);
		}
		else
		{
			// One more life slot: five more lives at most, up to four slots.
			God.usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_MAX_LIFE);
			int slots = God.usuari.Items[(int)ItemConsumable.EItemConsumable.IC_MAX_LIFE].Quantity;
			God.maxLifes = God.startingLifes + 5 * (slots > 4 ? 4 : slots);
		}
	}
}
