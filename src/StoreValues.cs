/*
 * Holds the fixed store prices, each a Price that pairs a coin type with an amount. It also turns
 * a soft-coin amount into a hard-coin cost through a tiered table. Store.spendCurrency routes a
 * Price by its type, and for a soft-coin shortfall it asks SoftToHardConversion for the hard coins
 * to charge.
 */
using UnityEngine;

public class StoreValues
{	
	/// <summary>
	/// price information.
	/// </summary>
	public class Price {

		public StoreValues.CoinType type;
		public int val;

		public Price(StoreValues.CoinType t, int v){ type = t; val = v; }

		/// <summary>
		/// Declared with new, so it hides object.ToString rather than overriding it. Only calls
		/// through a Price-typed reference return val; string concatenation or calls through object
		/// use the default.
		/// </summary>
		public new string ToString() {
			return "" + val;
		}
	}

	public enum CoinType {
		SoftCoin,
		HardCoin,
	}
	
	#region ITEM
	public static Price CONSUMABLE_2X = 			new Price(CoinType.HardCoin, 7);
	public static Price CONSUMABLE_PRECISION = 		new Price(CoinType.HardCoin, 4);
	public static Price CONSUMABLE_SPEED = 			new Price(CoinType.HardCoin, 5);
	public static Price CONSUMABLE_LIFE_RESTORE = 	new Price(CoinType.HardCoin, 10);

	public static Price PURCHASE_GOLD_ROULETTE = 	new Price(CoinType.HardCoin, 20);
	public static Price PURCHASE_SILVER_ROULETTE = 	new Price(CoinType.HardCoin, 3);

	public static Price ENTER_MULTIPLAYER_BRONZE = 	new Price(CoinType.SoftCoin, 100);
	public static Price ENTER_MULTIPLAYER_SILVER = 	new Price(CoinType.SoftCoin, 250);
	public static Price ENTER_MULTIPLAYER_GOLD = 	new Price(CoinType.SoftCoin, 500);

	public static Price PURCHASE_LEGENDARY =		new Price(CoinType.HardCoin, 3000);
	public static Price[] PURCHASE_PLAYER = 		{new Price(CoinType.SoftCoin, 600),
													new Price(CoinType.SoftCoin, 5000),
													new Price(CoinType.HardCoin, 95)};

	public static Price[] SHUFFLE_POWERUP = 		{new Price(CoinType.HardCoin, 5),
													new Price(CoinType.HardCoin, 15),
													new Price(CoinType.HardCoin, 30),
													new Price(CoinType.HardCoin, 30)};

	public static Price RANK_UP_TO_SILVER = 		new Price(CoinType.SoftCoin, 3000);
	public static Price RANK_UP_TO_GOLD = 			new Price(CoinType.HardCoin, 60);

	public static Price[] CUSTOMIZE_HAIR =			{new Price(CoinType.HardCoin, 10),
													new Price(CoinType.HardCoin, 8),
													new Price(CoinType.HardCoin, 6)};

	public static Price[] CUSTOMIZE_MOUTH = 		{new Price(CoinType.HardCoin, 10),
													new Price(CoinType.HardCoin, 8),
													new Price(CoinType.HardCoin, 6)};

	public static Price[] CUSTOMIZE_EYES = 			{new Price(CoinType.HardCoin, 10),
													new Price(CoinType.HardCoin, 8),
													new Price(CoinType.HardCoin, 6)};

	public static Price REFILL_LIFES =				new Price(CoinType.HardCoin, 2);

	public static Price[] POWERUP_UPGRADE_PRECISION = {	new Price(CoinType.SoftCoin, 500),
														new Price(CoinType.SoftCoin, 2000),
														new Price(CoinType.SoftCoin, 12000),
														new Price(CoinType.SoftCoin, 72000)};

	public static Price[] POWERUP_UPGRADE_FREE_THROWS = {new Price(CoinType.SoftCoin, 500),
														new Price(CoinType.SoftCoin, 2000),
														new Price(CoinType.SoftCoin, 12000),
														new Price(CoinType.SoftCoin, 72000)};

	public static Price[] POWERUP_UPGRADE_BONUS_POINTS = {	new Price(CoinType.SoftCoin, 500),
															new Price(CoinType.SoftCoin, 2000),
															new Price(CoinType.SoftCoin, 12000),
															new Price(CoinType.SoftCoin, 72000)};

	public static Price[] POWERUP_UPGRADE_BULLET_TIME = {	new Price(CoinType.SoftCoin, 2000),
															new Price(CoinType.SoftCoin, 8000),
															new Price(CoinType.SoftCoin, 36000),
															new Price(CoinType.SoftCoin, 108000)};

	public static Price[] POWERUP_UPGRADE_TELEPORT = {	new Price(CoinType.SoftCoin, 2000),
														new Price(CoinType.SoftCoin, 8000),
														new Price(CoinType.SoftCoin, 35000),
														new Price(CoinType.SoftCoin, 105000)};

	public static Price[] POWERUP_UPGRADE_RAMPAGE = {	new Price(CoinType.SoftCoin, 5000),
														new Price(CoinType.SoftCoin, 20000),
														new Price(CoinType.SoftCoin, 60000),
														new Price(CoinType.SoftCoin, 150000)};
	#endregion ITEM

	#region MONEY_CONVERSION
	/// <summary>
	/// The soft to hard conversion values.
	/// Format <conversion ratio (soft:hard), limit of soft coin, add after reaching limit>
	/// </summary>
	public static float[,] SOFT_TO_HARD_CONVERSION_VALUES =  {{0.03f, 0, 0},	//	1:30
																{0.03f, 1000, 30},	//	1:32
																{0.027f, 5000, 108},//	1:38
																{0.024f, 10000, 120},//	1:42
																{0.021f, 25000, 315},//	1:48
																{0.0195f, 50000, 487},//	1:51
																{0.018f, 100000, 900},//	1:55
																{0.0165f, 500000, 6600},//	1:60
																{0.015f, 600000, 6600}};//	1:66
	
	/// <summary>
	/// soft must be positive. At zero or less the loop stops at step 0, step drops to -1 and
	/// indexing the table throws IndexOutOfRangeException.
	/// </summary>
	public static int SoftToHardConversion(int soft){
		int extraToAdd = 0;
		int step = 0;
		// The loop finds the first row whose limit is not below soft, capped at row 8. After the
		// decrement, step is the last row whose limit soft exceeds. Above 600000, step ends at 7,
		// not 8, so the excess over 500000 is charged at row 8's ratio.
		while (step < 8 && SOFT_TO_HARD_CONVERSION_VALUES[step, 1] < soft)
			++step;
		
		--step;
		
		//We iterate over the extra to add table to get the amount to add
		for(int i = 0; i <= step; i++)
			extraToAdd += (int) SOFT_TO_HARD_CONVERSION_VALUES[i, 2];
		
		soft -= (int) SOFT_TO_HARD_CONVERSION_VALUES[step, 1];
		// The excess over the tier's limit is charged at the ratio of the next row, so row 0's
		// ratio is never used. For soft 2000: step is 1, extraToAdd is 0 + 30, the excess is 1000,
		// and 1000 × 0.027 gives 27. Ceil then keeps 27, so the result is 57.
		float calculatedHardQuantity = soft * SOFT_TO_HARD_CONVERSION_VALUES[step + 1, 0];
		
		return  extraToAdd + (int) Mathf.Ceil(calculatedHardQuantity);		
	}
	#endregion MONEY_CONVERSION
}
