using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The prize tables of the wheel, for the gold and the silver ball.
/// </summary>
public static class PrizesRuleta
{
	// Each table is a list of categories whose percentages add up to 100. Consumable values are
	// the ones Ruleta.messagePrize awards (1 2X, 2 precision, 3 speed), clothing values are
	// player_items ids, currency values are amounts; texture numbers are Ruleta.TextureNums.
	static List<PrizeGroup> silverPrizes = CreateSilverPrizes();
	static List<PrizeGroup> goldPrizes = CreateGoldPrizes();

	static List<PrizeGroup> CreateSilverPrizes()
	{
		List<PrizeGroup> groups = new List<PrizeGroup>();

		PrizeGroup soft = new PrizeGroup("soft", 50.0f);
		soft.prizes = new List<PrizeRuleta>();
		soft.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 50, 1, (int)Ruleta.TextureNums.Coins1));
		soft.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 100, 1, (int)Ruleta.TextureNums.Coins2));
		groups.Add(soft);

		PrizeGroup consumable = new PrizeGroup("consumable", 35.0f);
		consumable.prizes = new List<PrizeRuleta>();
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 1, 1, (int)Ruleta.TextureNums.ConsumX2));
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 2, 1, (int)Ruleta.TextureNums.ConsumPreci));
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 3, 1, (int)Ruleta.TextureNums.ConsumSpeed));
		groups.Add(consumable);

		PrizeGroup hard = new PrizeGroup("hard", 10.0f);
		hard.prizes = new List<PrizeRuleta>();
		hard.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 1, 1, (int)Ruleta.TextureNums.Chapa1));
		groups.Add(hard);

		PrizeGroup clothing = new PrizeGroup("clothing", 5.0f);
		clothing.prizes = new List<PrizeRuleta>();
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 161, 1, (int)Ruleta.TextureNums.ClothShoesM));
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 61, 1, (int)Ruleta.TextureNums.ClothBandM));
		groups.Add(clothing);

		return groups;
	}

	static List<PrizeGroup> CreateGoldPrizes()
	{
		List<PrizeGroup> groups = new List<PrizeGroup>();

		PrizeGroup soft = new PrizeGroup("soft", 30.0f);
		soft.prizes = new List<PrizeRuleta>();
		soft.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 250, 1, (int)Ruleta.TextureNums.Coins3));
		soft.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 500, 1, (int)Ruleta.TextureNums.Coins4));
		groups.Add(soft);

		PrizeGroup consumable = new PrizeGroup("consumable", 25.0f);
		consumable.prizes = new List<PrizeRuleta>();
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 1, 3, (int)Ruleta.TextureNums.ConsumX2));
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 2, 3, (int)Ruleta.TextureNums.ConsumPreci));
		consumable.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 3, 3, (int)Ruleta.TextureNums.ConsumSpeed));
		groups.Add(consumable);

		PrizeGroup hard = new PrizeGroup("hard", 25.0f);
		hard.prizes = new List<PrizeRuleta>();
		hard.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 2, 1, (int)Ruleta.TextureNums.Chapa2));
		hard.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 5, 1, (int)Ruleta.TextureNums.Chapa3));
		hard.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 10, 1, (int)Ruleta.TextureNums.Chapa4));
		groups.Add(hard);

		PrizeGroup clothing = new PrizeGroup("clothing", 20.0f);
		clothing.prizes = new List<PrizeRuleta>();
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 151, 1, (int)Ruleta.TextureNums.ClothArms));
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 183, 1, (int)Ruleta.TextureNums.BallSpecial));
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 105, 1, (int)Ruleta.TextureNums.ClothShirtM));
		clothing.prizes.Add(new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 130, 1, (int)Ruleta.TextureNums.ClothShirtF));
		groups.Add(clothing);

		return groups;
	}

	/// <summary>
	/// The prize for a roll from 0 to 100.
	/// The categories share out the roll in table order by their percentages, and each category
	/// shares its part evenly among its prizes; a roll of 100 gives the last prize.
	/// </summary>
	public static PrizeRuleta giveMePrize(float percent, bool isGoldBall)
	{
		List<PrizeGroup> groups = isGoldBall ? goldPrizes : silverPrizes;

		float start = 0.0f;
		for (int i = 0; i < groups.Count; i++)
		{
			PrizeGroup group = groups[i];
			if (percent < start + group.percentage || i == groups.Count - 1)
			{
				int index = (int)((percent - start) / group.percentage * group.prizes.Count);
				index = Mathf.Clamp(index, 0, group.prizes.Count - 1);
				return group.prizes[index];
			}
			start += group.percentage;
		}
		return null;
	}
}
