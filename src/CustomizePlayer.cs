using UnityEngine;

/// <summary>
/// Dresses a 3D player model as a Player (items, skin, number) and gives the skills of that player.
/// </summary>
public class CustomizePlayer : MonoBehaviour
{
	public PlayerModel Model;

	public void Customize(Player player)
	{
		throw new System.NotImplementedException();
	}

	public Skills GetSkills(Player player)
	{
		throw new System.NotImplementedException();
	}

	public Transform GetBallBone()
	{
		throw new System.NotImplementedException();
	}

	public void setRenderTextures()
	{
		throw new System.NotImplementedException();
	}

	public void Release()
	{
		throw new System.NotImplementedException();
	}
}
