using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hub of the popups shared by every scene: generic messages, loading, shop, boss speech, lives,
/// purchases, rank-up and friend selection.
/// </summary>
public class UIGenericPopup : MonoBehaviour
{
	private static UIGenericPopup _instance;

	public UIBoss boss;

	/// <summary>
	/// Lazily found on first access; null if no popup hub exists in the loaded scenes.
	/// </summary>
	public static UIGenericPopup Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UIGenericPopup)) as UIGenericPopup;
			}
			return _instance;
		}
	}

	public bool IsVisible()
	{
		throw new System.NotImplementedException();
	}

	public void ShowGeneric(string title, string description, bool showCancel, UIGenericPopupBox.Delegate_OnButton callback)
	{
		throw new System.NotImplementedException();
	}

	public void Hide(Action onHidden = null)
	{
		throw new System.NotImplementedException();
	}

	public void ShowLoading()
	{
		throw new System.NotImplementedException();
	}

	public void HideLoading()
	{
		throw new System.NotImplementedException();
	}

	public void ShowShop()
	{
		throw new System.NotImplementedException();
	}

	public void HideShop()
	{
		throw new System.NotImplementedException();
	}

	public void ShowBoss(EditedMatch.PopupType type, string literal, string name, UIBoss.Delegate_OnClose callback = null, bool intrussive = true)
	{
		throw new System.NotImplementedException();
	}

	public void showPopupLifes(string title, string description, string price, Action<UIGenericPopupLifes.ActionType> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowPopupPurchaseConversion(string title, int softOwned, int hardNeeded, UIGenericPurchasePopupBox.Delegate_OnButton callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowPopupRankShow(string title, string description, StoreValues.Price price, Player.playerRank fromRank, Player.playerRank toRank, UIGenericPurchasePopupBox.Delegate_OnButton callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowPopupDeletePlayer(string intro, string description, UIGenericPopupBox.Delegate_OnButton callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowPopupFriends(bool onlyOne, Action<List<ProfileData>> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowPopupRateApp()
	{
		throw new System.NotImplementedException();
	}

	public void hidePopoupTorneo()
	{
		throw new System.NotImplementedException();
	}

	public void checkItemRewardedItem(ItemClothing item)
	{
		throw new System.NotImplementedException();
	}

	public void checkItemRewardedLevel(Player player)
	{
		throw new System.NotImplementedException();
	}

	public void closeItemRewarded()
	{
		throw new System.NotImplementedException();
	}
}
