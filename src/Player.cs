using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player of the user's team: avatar, rank, level, experience and the power-ups it carries.
/// Saved inside UserData.userTeam through its public fields.
/// </summary>
[System.Serializable]
public class Player
{
	public enum playerRank
	{
		Bronze,
		Silver,
		Gold,
		Legend
	}

	// Highest level of each rank, by (int)rank: bronze 10, silver 20, gold 30, as the draft shows.
	static int[] maxLevels = { 10, 20, 30, 30 };

	// Experience needed to go from level n to level n+1, at index n-1.
	static int[] xpTable = {
		100, 125, 150, 175, 200, 250, 300, 350, 400, 450,
		500, 550, 600, 650, 700, 800, 900, 1000, 1100, 1200,
		1300, 1400, 1500, 1600, 1700, 1850, 2000, 2150, 2300, 2500
	};

	public const int MAX_ENERGY = 10;

	public int playerID;
	public string name;
	public string numero;
	public playerRank rank;
	public int level;
	public int experience;
	public int energy;
	public int IAValue;
	public ItemClothing.Skill mastery;
	public AvatarEdit avatar;
	public PowerUp[] activePowers;

	/// <summary>
	/// Bronze: level 1 of 10, one power.
	/// </summary>
	public Player createBronzePlayer()
	{
		return create(playerRank.Bronze, 1);
	}

	/// <summary>
	/// Silver: level 1 of 20, two powers.
	/// </summary>
	public Player createSilverPlayer()
	{
		return create(playerRank.Silver, 2);
	}

	/// <summary>
	/// Gold: level 1 of 30, three powers.
	/// </summary>
	public Player createGoldPlayer()
	{
		return create(playerRank.Gold, 3);
	}

	Player create(playerRank r, int numPowers)
	{
		avatar = new AvatarEdit();
		name = avatar.name;
		numero = avatar.number;
		rank = r;
		level = 1;
		experience = 0;
		energy = MAX_ENERGY;
		giveMeRandomMastery();
		assignNewId();

		activePowers = new PowerUp[3];
		for (int i = 0; i < numPowers; i++)
			addRandomPower();

		return this;
	}

	/// <summary>
	/// Puts a power the player does not carry yet into the first empty slot, at the user's level
	/// for that power (1 while the user is being created).
	/// </summary>
	void addRandomPower()
	{
		List<EPowerType> candidates = new List<EPowerType>();
		foreach (EPowerType t in System.Enum.GetValues(typeof(EPowerType)))
			candidates.Add(t);

		int slot = -1;
		for (int i = activePowers.Length - 1; i >= 0; i--)
		{
			if (activePowers[i] == null)
				slot = i;
			else
				candidates.Remove(activePowers[i].powerType);
		}
		if (slot == -1)
			return;

		EPowerType type = candidates[Random.Range(0, candidates.Count)];
		PowerUp data = PowerUpData.powerUps[(int)type];

		PowerUp pw = new PowerUp();
		pw.powerType = type;
		pw.level = (God.usuari != null && God.usuari.powerupLevels != null) ? God.usuari.powerupLevels[(int)type] : 1;
		pw.levelDurations = data.levelDurations;
		pw.levelPowers = data.levelPowers;
		activePowers[slot] = pw;
	}

	/// <summary>
	/// Bakes the avatar's skin and shirt textures to their cache files.
	/// </summary>
	public void createTextures()
	{
		God.avatarController.applyEdit(avatar);
		God.avatarController.save();
	}

	/// <summary>
	/// One point of energy for a won career match.
	/// </summary>
	public void spendEnergy()
	{
		if (energy > 0)
			energy--;
	}

	/// <summary>
	/// The literal key of the player's mastery, the same keys as the item skills.
	/// </summary>
	public string masteryToText()
	{
		switch (mastery)
		{
		case ItemClothing.Skill.Defense:
			return "skill_defense";
		case ItemClothing.Skill.Shoot1P:
			return "skill_shoot_1p";
		case ItemClothing.Skill.Shoot2P:
			return "skill_shoot_2p";
		case ItemClothing.Skill.Shoot3P:
			return "skill_shoot_3p";
		case ItemClothing.Skill.Speed:
			return "skill_speed";
		}
		return string.Empty;
	}

	public void giveMeRandomMastery()
	{
		mastery = (ItemClothing.Skill)Random.Range((int)ItemClothing.Skill.Defense, (int)ItemClothing.Skill.Speed + 1);
	}

	public void assignNewId()
	{
		playerID = Random.Range(1, int.MaxValue);
	}

	/// <summary>
	/// Spends the experience of the current level and goes up one. At the top level of bronze or
	/// silver the level stays and mustNotifyRankUp is set: the player waits for a paid rank up. At
	/// the top of gold and legend nothing changes.
	/// </summary>
	public void LevelUp(ref bool mustNotifyRankUp)
	{
		mustNotifyRankUp = false;
		if (level >= maxLevels[(int)rank])
		{
			mustNotifyRankUp = (rank == playerRank.Bronze || rank == playerRank.Silver);
			return;
		}

		experience -= GetXPRequiredToLevelUp(level);
		level++;
	}

	/// <summary>
	/// Next rank: one more power, and the level up that waited for it.
	/// </summary>
	public void RankUp()
	{
		rank++;
		addRandomPower();

		if (experience >= GetXPRequiredToLevelUp(level))
		{
			bool waiting = false;
			LevelUp(ref waiting);
		}
	}

	public static int GetXPRequiredToLevelUp(int level)
	{
		return xpTable[level - 1];
	}
}
