using UnityEngine;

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

	public int playerID;
	public string name;
	public string numero;
	public playerRank rank;
	public int level;
	public int experience;
	public int IAValue;
	public AvatarEdit avatar;
	public PowerUp[] activePowers;

	public Player createBronzePlayer()
	{
		throw new System.NotImplementedException();
	}

	public Player createSilverPlayer()
	{
		throw new System.NotImplementedException();
	}

	public Player createGoldPlayer()
	{
		throw new System.NotImplementedException();
	}

	public void createTextures()
	{
		throw new System.NotImplementedException();
	}

	public void spendEnergy()
	{
		throw new System.NotImplementedException();
	}

	public string masteryToText()
	{
		throw new System.NotImplementedException();
	}

	public void giveMeRandomMastery()
	{
		throw new System.NotImplementedException();
	}

	public void assignNewId()
	{
		throw new System.NotImplementedException();
	}

	public void LevelUp(ref bool mustNotifyRankUp)
	{
		throw new System.NotImplementedException();
	}

	public void RankUp()
	{
		throw new System.NotImplementedException();
	}

	public static int GetXPRequiredToLevelUp(int level)
	{
		throw new System.NotImplementedException();
	}
}
