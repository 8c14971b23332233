using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's in-app store; asks the billing service for the store's prices and raises
/// eventPricesShoulUpdate when they arrive.
/// </summary>
public class InAppsSwipe : InAppBase
{
	public static event System.Action eventPricesShoulUpdate;

	public InAppsSwipe()
	{
		string[] ids = new string[products.Count];
		for (int i = 0; i < products.Count; i++)
			ids[i] = products[i].name_id;

		Billing.QueryPrices(ids, (Dictionary<string, string> prices) => {
			if (prices.Count == 0)
				return;
			foreach (InAppProduct p in products)
			{
				if (prices.ContainsKey(p.name_id))
					p.price = prices[p.name_id];
			}
			if (eventPricesShoulUpdate != null)
				eventPricesShoulUpdate();
		});
	}
}
