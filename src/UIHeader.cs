using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar of the menus: lives, currencies and the other values of the user.
/// </summary>
public class UIHeader : MonoBehaviour
{
	public Text textLifes;
	public Text textSoftCurrency;
	public Text textHardCurrency;
	public Text textLevel;

	public void UpdateData()
	{
		textLifes.text = God.usuari.Lifes + string.Empty;
		textSoftCurrency.text = LocaleManager.formatNumber(God.usuari.SoftCurrency);
		textHardCurrency.text = LocaleManager.formatNumber(God.usuari.HardCurrency);
		textLevel.text = God.usuari.userTeam.teamLevel + string.Empty;
	}
}
