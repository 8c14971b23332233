using UnityEngine;

/// <summary>
/// Screen of the player's power-ups.
/// </summary>
public class UIPlayerPowerUps : BaseUI
{
	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_POWER_UPS;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
