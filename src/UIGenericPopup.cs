using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hub of the popups shared by every scene: generic messages, loading, shop, boss speech, lives,
/// purchases, rank-up and friend selection.
/// </summary>
public class UIGenericPopup : MonoBehaviour
{
	private static UIGenericPopup _instance;

	public UIBoss boss;

	// Popup boxes: one shows at a time, and Hide closes whichever is open.
	public UIGenericPopupBox popupGeneric;
	public UIGenericPopupBox popupDeletePlayer;
	public UIGenericPopupLifes popupLifes;
	public UIGenericPurchasePopupBox popupConversion;
	public Text conversionTitle;
	public Text conversionSoftOwned;
	public UIGenericPurchasePopupBox popupRankShow;
	public Text rankShowTitle;
	public Text rankShowFrom;
	public Text rankShowTo;
	public GameObject popupRateApp;
	public UIFriendsPopup popupFriends;

	// Overlays with a life of their own.
	public GameObject loading;
	public UICurrencyShop shop;
	public GameObject itemRewarded;
	public Text itemRewardedText;
	public GameObject popupTorneo;

	public Sprite spriteSoft;
	public Sprite spriteHard;

	/// <summary>
	/// What the friends popup was opened for: whether one friend only may be picked, and who gets
	/// the selection.
	/// </summary>
	[HideInInspector]
	public bool friendsOnlyOne;
	[HideInInspector]
	public Action<List<ProfileData>> friendsCallback;

	/// <summary>
	/// Literals of the ranks, indexed by Player.playerRank.
	/// </summary>
	static string[] rankLiterals = { "bronzeRank", "silverRank", "goldRank", "legendRank" };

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

	/// <summary>
	/// True while a popup box, the shop or the rewarded item is open; loading and the boss speech
	/// do not count.
	/// </summary>
	public bool IsVisible()
	{
		return popupGeneric.gameObject.activeSelf
			|| popupDeletePlayer.gameObject.activeSelf
			|| popupLifes.gameObject.activeSelf
			|| popupConversion.gameObject.activeSelf
			|| popupRankShow.gameObject.activeSelf
			|| popupRateApp.activeSelf
			|| popupFriends.gameObject.activeSelf
			|| shop.gameObject.activeSelf
			|| itemRewarded.activeSelf;
	}

	void HideBoxes()
	{
		popupGeneric.gameObject.SetActive(false);
		popupDeletePlayer.gameObject.SetActive(false);
		popupLifes.gameObject.SetActive(false);
		popupConversion.gameObject.SetActive(false);
		popupRankShow.gameObject.SetActive(false);
		popupRateApp.SetActive(false);
		popupFriends.gameObject.SetActive(false);
	}

	public void ShowGeneric(string title, string description, bool showCancel, UIGenericPopupBox.Delegate_OnButton callback)
	{
		HideBoxes();
		popupGeneric.gameObject.SetActive(true);
		popupGeneric.Fill(title, description, showCancel, callback);
	}

	/// <summary>
	/// Closes the open popup box; onHidden runs once it is gone.
	/// </summary>
	public void Hide(Action onHidden = null)
	{
		HideBoxes();
		if (onHidden != null)
			onHidden();
	}

	public void ShowLoading()
	{
		loading.SetActive(true);
	}

	public void HideLoading()
	{
		loading.SetActive(false);
	}

	/// <summary>
	/// The coin packs of the currency shop, with the store's prices.
	/// </summary>
	public void ShowShop()
	{
		shop.gameObject.SetActive(true);
		shop.Fill();
		shop.Show();
	}

	public void HideShop()
	{
		shop.Hide();
		shop.gameObject.SetActive(false);
	}

	public void ShowBoss(EditedMatch.PopupType type, string literal, string name, UIBoss.Delegate_OnClose callback = null, bool intrussive = true)
	{
		boss.gameObject.SetActive(true);
		boss.Show(type, literal, name, callback, intrussive);
	}

	public void showPopupLifes(string title, string description, string price, Action<UIGenericPopupLifes.ActionType> callback)
	{
		HideBoxes();
		popupLifes.gameObject.SetActive(true);
		popupLifes.Fill(title, description, price, callback);
	}

	/// <summary>
	/// Offers the hard coins that cover a soft shortfall; the soft coins owned are shown beside.
	/// </summary>
	public void ShowPopupPurchaseConversion(string title, int softOwned, int hardNeeded, UIGenericPurchasePopupBox.Delegate_OnButton callback)
	{
		HideBoxes();
		popupConversion.gameObject.SetActive(true);
		conversionTitle.text = title;
		conversionSoftOwned.text = LocaleManager.formatNumber(softOwned);
		popupConversion.Fill(title, spriteHard, LocaleManager.formatNumber(hardNeeded), StoreValues.CoinType.HardCoin, callback);
	}

	public void ShowPopupRankShow(string title, string description, StoreValues.Price price, Player.playerRank fromRank, Player.playerRank toRank, UIGenericPurchasePopupBox.Delegate_OnButton callback)
	{
		HideBoxes();
		popupRankShow.gameObject.SetActive(true);
		rankShowTitle.text = title;
		rankShowFrom.text = LocaleManager.getLiteral(rankLiterals[(int)fromRank]);
		rankShowTo.text = LocaleManager.getLiteral(rankLiterals[(int)toRank]);
		popupRankShow.Fill(description, price.type == StoreValues.CoinType.SoftCoin ? spriteSoft : spriteHard, LocaleManager.formatNumber(price.val), price.type, callback);
	}

	public void ShowPopupDeletePlayer(string intro, string description, UIGenericPopupBox.Delegate_OnButton callback)
	{
		HideBoxes();
		popupDeletePlayer.gameObject.SetActive(true);
		popupDeletePlayer.Fill(intro, description, true, callback);
	}

	/// <summary>
	/// The friends popup reads friendsOnlyOne and hands the picked friends to friendsCallback.
	/// </summary>
	public void ShowPopupFriends(bool onlyOne, Action<List<ProfileData>> callback)
	{
		HideBoxes();
		friendsOnlyOne = onlyOne;
		friendsCallback = callback;
		popupFriends.gameObject.SetActive(true);
	}

	public void ShowPopupRateApp()
	{
		HideBoxes();
		popupRateApp.SetActive(true);
	}

	/// <summary>
	/// Rate button of the rate-app popup: opens the store page, and the user is not asked again.
	/// </summary>
	public void OnRateAppOk()
	{
		PlayerPrefs.SetInt("swipe2-userhasreviewed", 1);
		mobileIntegration.OpenMarketSite();
		Hide();
	}

	/// <summary>
	/// Later button of the rate-app popup.
	/// </summary>
	public void OnRateAppCancel()
	{
		Hide();
	}

	public void hidePopoupTorneo()
	{
		popupTorneo.SetActive(false);
	}

	/// <summary>
	/// Shows the item just given to the user; nothing shows for an unknown item.
	/// </summary>
	public void checkItemRewardedItem(ItemClothing item)
	{
		if (item == null)
			return;
		itemRewardedText.text = item.GetItemTypeText() + " " + item.getBenefitText(string.Empty);
		itemRewarded.SetActive(true);
	}

	/// <summary>
	/// Shows the item that the player's level unlocks, if any.
	/// </summary>
	public void checkItemRewardedLevel(Player player)
	{
		checkItemRewardedItem(God.itemCollection.getUnlockedItem(player.avatar.isMale, player.avatar.isBlack, player.level));
	}

	public void closeItemRewarded()
	{
		itemRewarded.SetActive(false);
	}
}
