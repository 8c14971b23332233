using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen of the player's power-ups.
/// </summary>
public class UIPlayerPowerUps : BaseUI
{
	// One per power slot of the player chosen on the map: the power's name and its level.
	public Text[] textPowers;
	public Text[] textLevels;

	/// <summary>
	/// The powers the chosen player carries; an empty slot shows as locked.
	/// </summary>
	public override void UpdateData()
	{
		// The player chosen on the map, or the first one.
		int current = MainArcadeController.iCurrentPlayer;
		if (current < 0 || current >= God.usuari.userTeam.players.Length || God.usuari.userTeam.players[current] == null)
			current = 0;
		Player player = God.usuari.userTeam.players[current];
		for (int i = 0; i < textPowers.Length; i++)
		{
			PowerUp pw = player.activePowers[i];
			if (pw != null)
			{
				textPowers[i].text = LocaleManager.getLiteral(pw.powerType.ToString());
				textLevels[i].text = "" + pw.level;
			}
			else
			{
				textPowers[i].text = LocaleManager.getLiteral("_locked");
				textLevels[i].text = string.Empty;
			}
		}
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_POWER_UPS;
	}

	public override void Start()
	{
	}
}
