/*
 * Holds a consumable's type, localisation key, price and quantity, and maps the type to a
 * localized display name.
 */
using UnityEngine;

public class ItemConsumable {

	/// <summary>
	/// IC_UNKNOWN is -1, so IC_2X starts at 0 and the rest follow at 1 to 4.
	/// </summary>
	public enum EItemConsumable{
		IC_UNKNOWN 	= -1,
		IC_2X		= 0,
		IC_PRECISION,
		IC_SPEED,
		IC_LIFE_RESTORE,
		IC_MAX_LIFE,
	};
	
	private EItemConsumable	eType;
	private string nameKey;
	private StoreValues.Price iPrice;
	private int iQuantity;
	
	
	/// <summary>
	/// An unset item costs 0 hard coins, has the IC_UNKNOWN type and leaves nameKey null.
	/// </summary>
	public ItemConsumable(){
		iPrice = new StoreValues.Price(StoreValues.CoinType.HardCoin, 0);
		eType = EItemConsumable.IC_UNKNOWN;
		iQuantity = 0;
	}

	public ItemConsumable(EItemConsumable _eType, string _name, StoreValues.Price _iPrice, int _iQuantity){
		nameKey = _name;
		iPrice = _iPrice;
		eType = _eType;
		iQuantity = _iQuantity;
	}


	public string NameKey {
		get {
			return this.nameKey;
		}
		set {
			this.nameKey = value;
		}
	}
	
	public StoreValues.Price Price {
		get { return this.iPrice; }
		set { this.iPrice= value; }
	}
	
	public int Quantity {
		get { return this.iQuantity; }
		set { this.iQuantity= value; }
	}
	
	public EItemConsumable Type { 
		get {return this.eType; }
		set {this.eType= value; }
	}

	public string GetItemConsumableText(){
				return GetItemConsumableText(Type);
	}
	
	/// <summary>
	/// IC_UNKNOWN, or any value without a case, reaches the lookup with an empty key.
	/// </summary>
	public static string GetItemConsumableText(EItemConsumable item)
	{
		string text = string.Empty;
		switch (item)
		{
		case EItemConsumable.IC_2X:
			text = "consum_x2";
			break;
		case EItemConsumable.IC_LIFE_RESTORE:
			text = "consum_refill";
			break;
		case EItemConsumable.IC_MAX_LIFE:
			text = "consum_max_lifes";
			break;
		case EItemConsumable.IC_PRECISION:
			text = "consum_prec";
			break;
		case EItemConsumable.IC_SPEED:
			text = "consum_speed";
			break;
		}
		return LocaleManager.getLiteral(text);
	}
}
