/*
 * Holds every clothing item grouped by slot type and answers lookups over them. loadFromResources
 * reads a text file and can check it against a checksum. It then parses each line into an item and
 * stores each slot's items as an array in the closet dictionary. The lookups scan those arrays,
 * either by id or name across all slots, or by slot with gender, race and level filters; the
 * random pickers are built on the slot lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCollection {

	Dictionary<ItemClothing.ItemType, ItemClothing[]> closet;
	
	/// <summary>
	/// Every ItemType key is seeded with an empty array, so the Closet[type] lookup in
	/// getItemListByType never misses for a defined type.
	/// </summary>
	public ItemCollection(){
		closet = new Dictionary<ItemClothing.ItemType, ItemClothing[]>();
		Closet.Add( ItemClothing.ItemType.Race, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Gender, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Hair, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Bands, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Eyes, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Mouth, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Shirt, new ItemClothing[0]);
		
		Closet.Add( ItemClothing.ItemType.Arms, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Shoes,new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Skins, new ItemClothing[0]);
		Closet.Add( ItemClothing.ItemType.Balls, new ItemClothing[0]);
		
	}
	
	public Dictionary<ItemClothing.ItemType, ItemClothing[]> Closet{
		set { closet = value;}
		get { return closet; }
	}
		
	/// <summary>
	/// Replaces the first array element whose ItemID matches, in place. Writing an array element
	/// does not modify the dictionary, so the enumeration stays valid. Returns false when no slot
	/// holds the id.
	/// </summary>
	public bool updateById(int idItem, ItemClothing itemUpdate){
		foreach( KeyValuePair<ItemClothing.ItemType, ItemClothing[]> o in closet){
			for(int i = 0 ; i < o.Value.Length ; i++){
				if ( o.Value[i].ItemID == idItem){
					o.Value[i] = itemUpdate;
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first match in dictionary enumeration order, or null when there is none; an id
	/// repeated across slots is not detected.
	/// </summary>
	public ItemClothing findById(int idItem){
		foreach( KeyValuePair<ItemClothing.ItemType, ItemClothing[]> o in closet){
			foreach( ItemClothing item in o.Value){
				if ( item.ItemID == idItem){
					return item;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The name comparison is exact and case-sensitive.
	/// </summary>
	public ItemClothing findByName(string itemName){
		foreach( KeyValuePair<ItemClothing.ItemType, ItemClothing[]> o in closet){
			foreach( ItemClothing item in o.Value){
				if ( item.Name == itemName){
					return item;
				}
			}
		}
		
		return null;
	}

	public ItemClothing[] getItemListByType(ItemClothing.ItemType type, Player p){
		// Passes only_unlocked as false, so the list also includes items above the player's level.
		return getItemListByType( type, p.avatar.isMale, p.avatar.isBlack, p.level, false);
	}

	/// <summary>
	/// An item passes when its gender and race conditions match or are None. Then exact_level keeps
	/// only items whose minimum level equals level, and it overrides only_unlocked. Otherwise
	/// only_unlocked keeps items whose minimum level is at most level. Example at level 5 with an
	/// item needing level 3: exact_level false with only_unlocked true keeps it, while exact_level
	/// true drops it.
	/// </summary>
	public ItemClothing[] getItemListByType(ItemClothing.ItemType type, bool isMale, bool isBlack,int level, bool only_unlocked , bool exact_level = false ){
		
		List<ItemClothing> 		tmpItemArray = new List<ItemClothing>(); 
		ItemClothing[] theItemPool = Closet[type];
		
		foreach( ItemClothing item in theItemPool){
			if ( (item.conditionGender == ItemClothing.ConditionGender.Male && isMale == true) ||
				(item.conditionGender == ItemClothing.ConditionGender.Female && isMale == false) ||
				(item.conditionGender == ItemClothing.ConditionGender.None)
				)
			{
				if ( (item.conditionRace == ItemClothing.ConditionRace.Black && isBlack == true) ||
					(item.conditionRace == ItemClothing.ConditionRace.White && isBlack == false) ||
					(item.conditionRace == ItemClothing.ConditionRace.None)
					)
				{
					if ( exact_level ){
						if ( item.condititionMinumumLevel == level ){	
							tmpItemArray.Add( item);				
						}
					} 
					else if ( !only_unlocked || item.condititionMinumumLevel <= level) {
						tmpItemArray.Add( item);
					}
				}
			}
		}
		
		return tmpItemArray.ToArray();
	}
	
	public ItemClothing getRandomItem(ItemClothing.ItemType type, bool isMale, bool isBlack, int level){
		ItemClothing[] itemArray = getItemListByType(type, isMale, isBlack, level, true, false);
		if (itemArray.Length == 0)
		{
			return null;
		}
		// The int overload of Random.Range excludes its upper bound, so the index stays within
		// 0..Length-1.
		return itemArray[Random.Range(0, itemArray.Length)];
	}
	
	/// <summary>
	/// Walks the slots in this fixed order and returns a random item from the first slot that holds
	/// items unlocking at exactly this level. Returns null if no slot does.
	/// </summary>
	public ItemClothing getUnlockedItem(bool isMale, bool isBlack, int level){
		ItemClothing.ItemType[] order = new ItemClothing.ItemType[] {  
			ItemClothing.ItemType.Shoes, 
			ItemClothing.ItemType.Shirt, 
			ItemClothing.ItemType.Balls, 
			ItemClothing.ItemType.Bands, 
			ItemClothing.ItemType.Arms };
		for (int i = 0; i < order.Length; ++i)
		{
			ItemClothing[] itemArray = getItemListByType(order[i], isMale, isBlack, level, true, true);
			if (itemArray.Length > 0){
				return itemArray[ Random.Range(0,itemArray.Length)];
			}
		}
		return null;
	}

	public static ItemCollection loadFromResources(string path, string checksum){
		
		string allLinesFromFile = GameStates.GetTextFile(path);
		// A null checksum skips verification. Otherwise the file text is encrypted, checksummed
		// and compared, and any difference returns null instead of a collection.
		if( checksum != null){
			string valChecksum = EncDec.CheckSum(EncDec.Encrypt(allLinesFromFile, "CHECKSUM_KEY_PLACEHOLDER"));
			
			if ( valChecksum != checksum){
				return null;
			}
		}
		
		
		// FICHERO DE CONFIGURACION
		// =========================
		ItemCollection objItemCollection = new ItemCollection();
		
		Dictionary<ItemClothing.ItemType, List<ItemClothing> > collectionData = new Dictionary<ItemClothing.ItemType, List<ItemClothing>>();
		collectionData.Add( ItemClothing.ItemType.Race, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Gender, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Hair, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Bands, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Eyes, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Mouth, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Shirt, new List<ItemClothing>());
		
		collectionData.Add( ItemClothing.ItemType.Arms, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Shoes, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Skins, new List<ItemClothing>());
		collectionData.Add( ItemClothing.ItemType.Balls, new List<ItemClothing>());
		
		// se mira linea a linea y se convierte a diccionario con los text del TSV
		foreach(string line in allLinesFromFile.Split('\n'))
		{			
			// Blank lines, such as the one after a final newline, hold no item.
			if (line.Trim() == string.Empty)
				continue;
			// crea una nueva ubicacion en el ItemCollectionArray en base a los datos del TSV
			ItemClothing item = ItemClothing.Parse(line);
			
			// A list was added above for every type, so this indexer finds a key for any defined
			// type that Parse returns.
			collectionData[item.itemType].Add (item);
			
		}

		// Each slot's seeded empty array is replaced with its parsed items, and slots with no
		// lines get an empty array.
		foreach( ItemClothing.ItemType  type in collectionData.Keys){
			objItemCollection.Closet[type] = collectionData[type].ToArray();
		}

		return objItemCollection;
	}
	
}
