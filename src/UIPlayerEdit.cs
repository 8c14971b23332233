using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen that edits one player of the team: name, number and the items worn.
/// </summary>
public class UIPlayerEdit : BaseUI
{
	/// <summary>
	/// The item kinds the screen can select, in the order of its tab buttons (the ball is the
	/// eighth, as the tutorial expects).
	/// </summary>
	public enum PlayerEditableItem
	{
		Hair,
		Eyes,
		Mouth,
		Band,
		Shirt,
		Arm,
		Shoes,
		Ball
	}

	static ItemClothing.ItemType[] itemTypes = {
		ItemClothing.ItemType.Hair,
		ItemClothing.ItemType.Eyes,
		ItemClothing.ItemType.Mouth,
		ItemClothing.ItemType.Bands,
		ItemClothing.ItemType.Shirt,
		ItemClothing.ItemType.Arms,
		ItemClothing.ItemType.Shoes,
		ItemClothing.ItemType.Balls
	};

	public TutorialPlayerEdit tutorial;
	// The model being edited (the team screen's closet).
	public CustomizePlayer playerCustom;
	public UIXP xp;

	[Header("Info")]
	public InputField inputName;
	public InputField inputNumber;
	public GameObject panelItems;
	public GameObject panelPowers;

	[Header("Item")]
	public Text textItemType;
	public Text textItemBenefit;
	public Text textPrice;
	public Image imagePrice;
	public Sprite spriteSoft;
	public Sprite spriteHard;
	public Text textLockedLevel;
	public GameObject buttonBuy;
	public GameObject buttonUnlock;
	public GameObject buttonEquip;
	public GameObject equipped;

	Player player;
	PlayerEditableItem currentType = PlayerEditableItem.Hair;
	ItemClothing[] items;
	int currentIndex;

	/// <summary>
	/// Opens the editor on the player in the given team slot.
	/// </summary>
	public void startPlayerEdit(int playerNum)
	{
		player = God.usuari.userTeam.players[playerNum];
		xp.Fill(player);
		inputName.text = player.name;
		inputNumber.text = player.avatar.number;
		panelItems.SetActive(true);
		panelPowers.SetActive(false);
		ShowItems(currentType);
	}

	public override void UpdateData()
	{
		tutorial.ThisScreenVisible();
	}

	/// <summary>
	/// Tab buttons: the items of one kind, from the catalogue, starting at the one worn.
	/// </summary>
	public void OnButtonItemType(int type)
	{
		ShowItems((PlayerEditableItem)type);
		tutorial.SelectedItem(currentType);
	}

	void ShowItems(PlayerEditableItem type)
	{
		currentType = type;
		items = God.itemCollection.getItemListByType(itemTypes[(int)type], player);
		currentIndex = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].ItemID == Worn(type))
				currentIndex = i;
		}
		textItemType.text = ItemClothing.GetItemTypeText(itemTypes[(int)type], player.avatar.isMale ? ItemClothing.ConditionGender.Male : ItemClothing.ConditionGender.Female);
		ShowItem();
	}

	public void OnButtonNextItem()
	{
		currentIndex = (currentIndex + 1) % items.Length;
		ShowItem();
	}

	public void OnButtonPreviousItem()
	{
		currentIndex = (currentIndex - 1 + items.Length) % items.Length;
		ShowItem();
	}

	/// <summary>
	/// The item in view: worn, free to put on (rewarded or costing nothing), to buy at its price, or,
	/// below the level it needs, to unlock for hard coins.
	/// </summary>
	void ShowItem()
	{
		ItemClothing item = items[currentIndex];
		tutorial.CurrentItem(item);

		textItemBenefit.text = item.getBenefitText(item.GetItemTypeText());
		StoreValues.Price price = GetPrice(item);
		textPrice.text = LocaleManager.formatNumber(price.val);
		imagePrice.sprite = (price.type == StoreValues.CoinType.SoftCoin) ? spriteSoft : spriteHard;
		textLockedLevel.text = "" + item.condititionMinumumLevel;

		bool isWorn = item.ItemID == Worn(currentType);
		bool isFree = God.usuari.hasRewardedItem(item.ItemID) || price.val == 0;

		equipped.SetActive(isWorn);
		buttonEquip.SetActive(!isWorn && isFree);
		buttonUnlock.SetActive(!isWorn && !isFree && IsLocked(item));
		buttonBuy.SetActive(!isWorn && !isFree && !IsLocked(item));
	}

	bool IsLocked(ItemClothing item)
	{
		return item.condititionMinumumLevel > player.level;
	}

	/// <summary>
	/// Hair, eyes and mouth cost the face change of the player's rank; other items their soft price,
	/// or their hard price while the player is below the level they need.
	/// </summary>
	StoreValues.Price GetPrice(ItemClothing item)
	{
		// A legend pays as gold.
		int rank = (player.rank == Player.playerRank.Legend) ? (int)Player.playerRank.Gold : (int)player.rank;
		if (item.itemType == ItemClothing.ItemType.Hair)
			return StoreValues.CUSTOMIZE_HAIR[rank];
		else if (item.itemType == ItemClothing.ItemType.Mouth)
			return StoreValues.CUSTOMIZE_MOUTH[rank];
		else if (item.itemType == ItemClothing.ItemType.Eyes)
			return StoreValues.CUSTOMIZE_EYES[rank];
		else if (IsLocked(item))
			return new StoreValues.Price(StoreValues.CoinType.HardCoin, item.HardCost);
		else
			return new StoreValues.Price(StoreValues.CoinType.SoftCoin, item.SoftCost);
	}

	/// <summary>
	/// Equip button: a rewarded item is used up, a free one just put on.
	/// </summary>
	public void OnButtonEquip()
	{
		ItemClothing item = items[currentIndex];
		if (God.usuari.hasRewardedItem(item.ItemID))
			God.usuari.ConsumeRewardedItem(item.ItemID);
		Equip(item);
	}

	/// <summary>
	/// Buy and unlock buttons: the price is spent (a shortfall opens the shop or the conversion
	/// popup) and the item put on.
	/// </summary>
	public void OnButtonBuy()
	{
		ItemClothing item = items[currentIndex];
		God.store.spendCurrency(GetPrice(item), delegate(bool ok)
		{
			if (ok)
				Equip(item);
		});
	}

	void Equip(ItemClothing item)
	{
		switch (currentType)
		{
		case PlayerEditableItem.Hair:
			player.avatar.hair = item.ItemID;
			break;
		case PlayerEditableItem.Eyes:
			player.avatar.eyes = item.ItemID;
			break;
		case PlayerEditableItem.Mouth:
			player.avatar.mouth = item.ItemID;
			break;
		case PlayerEditableItem.Band:
			player.avatar.band = item.ItemID;
			break;
		case PlayerEditableItem.Shirt:
			player.avatar.shirtNumber = item.ItemID;
			break;
		case PlayerEditableItem.Arm:
			player.avatar.armNumber = item.ItemID;
			break;
		case PlayerEditableItem.Shoes:
			player.avatar.shoes = item.ItemID;
			break;
		default:
			player.avatar.ball = item.ItemID;
			break;
		}
		SavePlayer();
		tutorial.EquippedItem();
		ShowItem();
	}

	// The item of a kind the avatar wears.
	int Worn(PlayerEditableItem type)
	{
		switch (type)
		{
		case PlayerEditableItem.Hair:
			return player.avatar.hair;
		case PlayerEditableItem.Eyes:
			return player.avatar.eyes;
		case PlayerEditableItem.Mouth:
			return player.avatar.mouth;
		case PlayerEditableItem.Band:
			return player.avatar.band;
		case PlayerEditableItem.Shirt:
			return player.avatar.shirtNumber;
		case PlayerEditableItem.Arm:
			return player.avatar.armNumber;
		case PlayerEditableItem.Shoes:
			return player.avatar.shoes;
		default:
			return player.avatar.ball;
		}
	}

	/// <summary>
	/// Name and number fields, when their edit ends: both are printed on the shirt.
	/// </summary>
	public void OnEndEditName()
	{
		player.name = inputName.text;
		player.avatar.name = inputName.text;
		SavePlayer();
	}

	public void OnEndEditNumber()
	{
		player.numero = inputNumber.text;
		player.avatar.number = inputNumber.text;
		SavePlayer();
	}

	/// <summary>
	/// Saves the user, bakes the avatar's textures again and dresses the model.
	/// </summary>
	void SavePlayer()
	{
		God.gameStates.saveUser();
		God.avatarController.applyEdit(player.avatar);
		God.avatarController.save();
		playerCustom.Customize(player);
	}

	/// <summary>
	/// Footer buttons that switch the info shown: the player's powers or the items.
	/// </summary>
	public void OnButtonPowers()
	{
		panelItems.SetActive(false);
		panelPowers.SetActive(true);
		tutorial.ChangedInfo();
	}

	public void OnButtonItems()
	{
		panelItems.SetActive(true);
		panelPowers.SetActive(false);
		tutorial.ChangedInfo();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_EDIT;
	}

	public override void Start()
	{
	}
}
