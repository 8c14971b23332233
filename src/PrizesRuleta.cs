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
	static List<PrizeGroup> silverPrizes = new List<PrizeGroup> {
		Group("soft", 50.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 50, 1, (int)Ruleta.TextureNums.Coins1),
			new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 100, 1, (int)Ruleta.TextureNums.Coins2)),
		Group("consumable", 35.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 1, 1, (int)Ruleta.TextureNums.ConsumX2),
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 2, 1, (int)Ruleta.TextureNums.ConsumPreci),
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 3, 1, (int)Ruleta.TextureNums.ConsumSpeed)),
		Group("hard", 10.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 1, 1, (int)Ruleta.TextureNums.Chapa1)),
		Group("clothing", 5.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 161, 1, (int)Ruleta.TextureNums.ClothShoesM),
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 61, 1, (int)Ruleta.TextureNums.ClothBandM))
	};

	static List<PrizeGroup> goldPrizes = new List<PrizeGroup> {
		Group("soft", 30.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 250, 1, (int)Ruleta.TextureNums.Coins3),
			new PrizeRuleta(PrizeRuleta.PrizeType.SoftCur, 500, 1, (int)Ruleta.TextureNums.Coins4)),
		Group("consumable", 25.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 1, 3, (int)Ruleta.TextureNums.ConsumX2),
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 2, 3, (int)Ruleta.TextureNums.ConsumPreci),
			new PrizeRuleta(PrizeRuleta.PrizeType.Consumable, 3, 3, (int)Ruleta.TextureNums.ConsumSpeed)),
		Group("hard", 25.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 2, 1, (int)Ruleta.TextureNums.Chapa2),
			new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 5, 1, (int)Ruleta.TextureNums.Chapa3),
			new PrizeRuleta(PrizeRuleta.PrizeType.HardCur, 10, 1, (int)Ruleta.TextureNums.Chapa4)),
		Group("clothing", 20.0f,
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 151, 1, (int)Ruleta.TextureNums.ClothArms),
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 183, 1, (int)Ruleta.TextureNums.BallSpecial),
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 105, 1, (int)Ruleta.TextureNums.ClothShirtM),
			new PrizeRuleta(PrizeRuleta.PrizeType.Clothing, 130, 1, (int)Ruleta.TextureNums.ClothShirtF))
	};

	static PrizeGroup Group(string category, float percentage, params PrizeRuleta[] prizes)
	{
		PrizeGroup group = new PrizeGroup(category, percentage);
		group.prizes = new List<PrizeRuleta>(prizes);
		return group;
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
