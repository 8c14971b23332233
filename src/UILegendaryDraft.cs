using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen of the legendary players draft.
/// </summary>
public class UILegendaryDraft : MonoBehaviour
{
	public Text textPrice;

	void OnEnable()
	{
		textPrice.text = LocaleManager.formatNumber(StoreValues.PURCHASE_LEGENDARY.val);
	}

	/// <summary>
	/// Buy button: a legendary player joins the team for its price. With no free slot nothing is
	/// charged and the user is told so.
	/// </summary>
	public void OnButtonBuy()
	{
		if (God.GetNumPlayers() == God.usuari.userTeam.players.Length)
		{
			UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("no_free_spot"), LocaleManager.getLiteral("no_free_spot_desc"), false,
				(ok) => { UIGenericPopup.Instance.Hide(null); });
			return;
		}

		God.store.spendCurrency(StoreValues.PURCHASE_LEGENDARY, delegate(bool ok)
		{
			if (ok)
			{
				God.usuari.RewardNewLegendaryPlayer(0);
				God.gameStates.saveUser();
				Tracker.trackTeamManager("BuyChar", "Legend", StoreValues.PURCHASE_LEGENDARY.val);
			}
		});
	}
}
