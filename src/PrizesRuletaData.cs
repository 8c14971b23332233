/*
 * Plain data holders for roulette prizes: each PrizeRuleta carries a type, value, quantity and
 * texture number, and a PrizeGroup pairs a category and percentage with its prize list.
 */
using UnityEngine;
using System.Collections.Generic;

using fastJSON;

public class PrizeRuleta 
{
	public enum PrizeType
	{
		Consumable, Clothing, SoftCur, HardCur
	}

	public PrizeRuleta.PrizeType prizeType;
	public int value;
	public int quantity;
	public int  textureNumber;

	public PrizeRuleta (PrizeType _prizeType, int _value, int _quantity, int _textureNumber)
	{
		prizeType = _prizeType;
		value = _value;
		quantity = _quantity;
		textureNumber = _textureNumber;
	}
}

public class PrizeGroup
{
	public string category;
	public float percentage;

	/// <summary>
	/// The constructor does not set this, so it stays null until a caller assigns a list.
	/// </summary>
	public List<PrizeRuleta> prizes;

	public PrizeGroup (string _category, float _percentage)
	{
		category = _category;
		percentage = _percentage;
	}
}
