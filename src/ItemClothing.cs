/*
 * Describes one clothing or cosmetic item: its prices, unlock conditions (minimum level, gender,
 * race), slot type and an optional skill bonus. Parse builds an item from one comma-separated line
 * of eleven fields, and toTSV writes fields in the same order, with enum fields written as their
 * names. The text methods turn the skill and the slot type into display strings through
 * LocaleManager keys. For some slots, the slot text picks a gender-specific key.
 */
using UnityEngine;

public class ItemClothing  {
	
	/// <summary>
	/// None means the item is open to either gender, and getItemListByType in the collection lets
	/// None through for every player; ConditionRace below works the same way.
	/// </summary>
	public enum ConditionGender
	{
		None 	= 0,
		Male 	= 1,
		Female 	= 2,
	}
	
	public enum ConditionRace
	{
		None 	= 0,
		Black 	= 1,
		White 	= 2,
	}
	
	public enum ItemType
	{
		Gender 	= 0,
		Race	= 1,
		Hair,
		Eyes,
		Mouth,
		Bands,
		Shirt,
		Arms,
		Shoes,
		Skins,
		Balls
	}

	/// <summary>
	/// Explicit values matter because Enum.Parse in Parse accepts either the name or the number
	/// from the data line.
	/// </summary>
	public enum Skill
	{
		None	= 0,
		Defense	= 1,
		Shoot1P = 2,
		Shoot2P = 3,
		Shoot3P = 4,
		Speed	= 5,
	};
	
	private int itemId;
	private int softCost;
	private int hardCost;
	private string name;
	private int dataExtra = 0;

	public int condititionMinumumLevel = 0;
	public ConditionGender conditionGender = ConditionGender.None;
	public ConditionRace conditionRace = ConditionRace.None;
	public ItemType itemType;
	
	public Skill skill = Skill.None;
	public int skillIncrement = 0;

	public int ItemID
	{
		get { return itemId; }
		set { itemId = value; }
	}
	
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	public int SoftCost
	{
		get { return softCost; }
		set { softCost = value; }
	}
	
	public int HardCost
	{
		get { return hardCost; }
		set { hardCost = value; }
	}
	
	public int DataExtra
	{
		get { return dataExtra; }
		set { dataExtra = value; }
	}
	
	/// <summary>
	/// Fields come out in the order Parse reads indexes 0 to 8, and enums concatenate as their
	/// names, which Enum.Parse accepts back. Name must hold no comma, or Parse would see shifted
	/// fields. The line ends with '\n', which matches the split in loadFromResources.
	/// </summary>
	public string toTSV()
	{
		string  textItemClothing = "";

		string separator = ",";
		
		// construimos el TSV
		textItemClothing += condititionMinumumLevel 	+ separator;
		textItemClothing += conditionGender 			+ separator;
		textItemClothing += conditionRace 				+ separator;
		
		textItemClothing += itemType 					+ separator;
		textItemClothing += ItemID	 					+ separator;
		textItemClothing += Name	 					+ separator;
		textItemClothing += SoftCost 					+ separator;
		textItemClothing += HardCost	 				+ separator;
		textItemClothing += DataExtra;
		
		textItemClothing += '\n';
		
		return textItemClothing;
	}
	
	public static ItemClothing Parse(string data)
	{
		// recogemos cada uno de los datos separados por la coma
		string[] info = data.Split(',');
		
		ItemClothing newItemClothing = new ItemClothing();
		
		// Field order: 0 level, 1 gender, 2 race, 3 type, 4 id, 5 name, 6 soft cost, 7 hard cost,
		// 8 extra, 9 skill, 10 skill increment. A line with fewer than eleven fields throws
		// IndexOutOfRangeException, a non-number throws FormatException, and an unknown enum name
		// throws ArgumentException, because Enum.Parse is case-sensitive here.
		newItemClothing.condititionMinumumLevel 	= int.Parse(info[0]);

		newItemClothing.conditionGender 			= (ConditionGender)System.Enum.Parse(typeof(ConditionGender), info[1]);
		newItemClothing.conditionRace 				= (ConditionRace)System.Enum.Parse(typeof(ConditionRace), info[2]);
		
		newItemClothing.itemType 					= (ItemType)System.Enum.Parse(typeof(ItemType), info[3]);
		
		newItemClothing.ItemID 						= int.Parse(info[4]);
		newItemClothing.Name 						= info[5];
		newItemClothing.SoftCost 					= int.Parse(info[6]);
		
		newItemClothing.HardCost 					= int.Parse(info[7]);
		newItemClothing.DataExtra 					= int.Parse(info[8]);

		newItemClothing.skill 						= (Skill)System.Enum.Parse(typeof(Skill), info[9]);
		newItemClothing.skillIncrement 				= int.Parse(info[10]);

		return newItemClothing;
	}

	/// <summary>
	/// With no skill, the given text comes back unchanged. Otherwise, for Speed with skillIncrement
	/// 10, the result is "+10%  " followed by the localized skill_speed text, all upper-cased with
	/// the current culture.
	/// </summary>
	public string getBenefitText(string default_text) { 
		if(skill == Skill.None)
		{
			return default_text;
		}
		string text = string.Empty;
		text += "+" + skillIncrement + "%  ";
		switch(skill)
		{
			case Skill.Defense:
				text += LocaleManager.getLiteral("skill_defense");
				break;
			case Skill.Shoot1P:
				text += LocaleManager.getLiteral("skill_shoot_1p");
				break;
			case Skill.Shoot2P:
				text += LocaleManager.getLiteral("skill_shoot_2p");
				break;
			case Skill.Shoot3P:
				text += LocaleManager.getLiteral("skill_shoot_3p");
				break;
			case Skill.Speed:
				text += LocaleManager.getLiteral("skill_speed");
				break;
		}
		return ( text.ToUpper() );
	}

	public string GetItemTypeText()
	{
		return GetItemTypeText(this.itemType, this.conditionGender);
	}

	/// <summary>
	/// Eyes, Hair, Mouth and Shirt pick a _male or _female key from condGender, and the plain key
	/// for None; the other types ignore gender. A type with no case leaves the key empty before the
	/// lookup.
	/// </summary>
	public static string GetItemTypeText(ItemType itemType, ConditionGender condGender)
	{
		string text = string.Empty;
		switch (itemType)
		{
			case ItemType.Arms:
				text = "arm";
				break;
			case ItemType.Balls:
				text = "ball";
				break;
			case ItemType.Bands:
				text = "head_band";
				break;
			case ItemType.Eyes:
				if (ConditionGender.Male.Equals(condGender))
				{
					text = "eyes_male";
				}
				else if (ConditionGender.Female.Equals(condGender))
				{
					text = "eyes_female";
				}
				else
				{
					text = "eyes";
				}
				break;
		case ItemType.Gender:
				text = "gender";
				break;
		case ItemType.Hair:
			if (ConditionGender.Male.Equals(condGender))
			{
				text = "hair_male";
			}
			else if (ConditionGender.Female.Equals(condGender))
			{
				text = "hair_female";
			}
			else
			{
				text = "hair";
			}
			break;
        case ItemType.Mouth:
				if (ConditionGender.Male.Equals(condGender))
				{
					text = "mouth_male";
				}
				else if (ConditionGender.Female.Equals(condGender))
				{
					text = "mouth_female";
				}
				else
				{
					text = "mouth";
				}
				break;
		case ItemType.Race:
				text = "race";
				break;
		case ItemType.Shirt:
				if (ConditionGender.Male.Equals(condGender))
				{
					text = "shirt_male";
				}
				else if (ConditionGender.Female.Equals(condGender))
				{
					text = "shirt_female";
				}
				else
				{
					text = "shirt";
				}
				break;
		case ItemType.Shoes:
				text = "shoes";
				break;
		case ItemType.Skins:
				text = "skin";
				break;
		
		}
		return LocaleManager.getLiteral(text);
	}
}
