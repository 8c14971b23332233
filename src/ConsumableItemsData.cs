using UnityEngine;

/// <summary>
/// The starting consumables of a new user, one per ItemConsumable.EItemConsumable value from
/// IC_2X on, in enum order.
/// </summary>
public static class ConsumableItemsData
{
	public static ItemConsumable[] items = {
		new ItemConsumable(ItemConsumable.EItemConsumable.IC_2X, "consum_x2", StoreValues.CONSUMABLE_2X, 0),
		new ItemConsumable(ItemConsumable.EItemConsumable.IC_PRECISION, "consum_prec", StoreValues.CONSUMABLE_PRECISION, 0),
		new ItemConsumable(ItemConsumable.EItemConsumable.IC_SPEED, "consum_speed", StoreValues.CONSUMABLE_SPEED, 0),
		new ItemConsumable(ItemConsumable.EItemConsumable.IC_LIFE_RESTORE, "consum_refill", StoreValues.CONSUMABLE_LIFE_RESTORE, 0),
		new ItemConsumable(ItemConsumable.EItemConsumable.IC_MAX_LIFE, "consum_max_lifes", StoreValues.REFILL_LIFES, 0)
	};
}
