using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen before a match: the player, items and powers are chosen for the match set by the caller.
/// The statics say what kind of match is being prepared.
/// </summary>
public class UIPlayerSelect : BaseUI
{
	public static MatchData.EGameType gameType;
	/// <summary>
	/// Multiplayer only: true for a match with a friend, false for a match for glory.
	/// </summary>
	public static bool forFun;
	/// <summary>
	/// The friend challenge being answered, or null for a new match.
	/// </summary>
	public static MultiplayerEntry multiEntryFriend;
	/// <summary>
	/// The friend being challenged in a new match for fun.
	/// </summary>
	public static ProfileData multiplayerFunFriend;

	[HideInInspector]
	public Match match;

	public TutorialPlayerSelectBody tutorialPlayerSelect;

	[Header("Match")]
	public Text textMissionName;
	public Text textMissionDes;
	public Text textLifes;
	public GameObject boxEntryPrice;
	public Text textEntryPrice;

	[Header("Player")]
	public Text textPlayerName;
	public Text textPlayerLevel;
	public Text textMastery;
	public Text textPowerChangePrice;

	[Header("Items")]
	// One per consumable that can be taken into a match, indexed by ItemConsumable.EItemConsumable:
	// 2X, precision, speed.
	public Text[] textItems;
	public Toggle[] toggleItems;

	int currentPlayer;

	public override void UpdateData()
	{
		if (gameType == MatchData.EGameType.Multiplayer)
			match = CreateMultiplayerMatch();
		match.MatchData.GameType = gameType;

		// Mission texts, as the pause screen shows them.
		if (gameType == MatchData.EGameType.Multiplayer)
		{
			textMissionName.text = LocaleManager.getLiteral("_multiplayer_min");
			if (forFun)
				textMissionDes.text = LocaleManager.getLiteral("multiplayer_fun_des");
			else
				textMissionDes.text = LocaleManager.getLiteral("multiplayer_glory_des");
		}
		else
		{
			string name = match.Name;
			string description = match.Description;
			if (gameType == MatchData.EGameType.Events)
			{
				name = God.eventsData.EventName;
				description = God.eventsData.EventDescription;
			}
			textMissionName.text = LocaleManager.getLiteral(name);
			textMissionDes.text = LocaleManager.getLiteral(description, new Dictionary<string, string>() {
				{"n", "" + match.MatchData.Objectiu.objective.score.minimumScore},
				{"t", "" + match.MatchData.Objectiu.objective.time.timeRestriction},
				{"c", "" + match.MatchData.Objectiu.objective.shots.minimumShots},
				{"b", "" + match.MatchData.Objectiu.objective.intents.intentsRestriction}
			});
		}
		textLifes.text = "" + God.GetConsumedLifesForMatch(match);

		// The player last chosen, or the first one.
		currentPlayer = MainArcadeController.iCurrentPlayer;
		if (currentPlayer < 0 || currentPlayer >= God.usuari.userTeam.players.Length || God.usuari.userTeam.players[currentPlayer] == null)
			currentPlayer = 0;
		ShowPlayer();

		// The consumables held; none is taken unless the user picks it.
		for (int i = 0; i < toggleItems.Length; i++)
		{
			int quantity = God.usuari.Items[i].Quantity;
			textItems[i].text = LocaleManager.formatNumber(quantity);
			toggleItems[i].isOn = false;
			toggleItems[i].interactable = quantity > 0;
		}

		tutorialPlayerSelect.ThisScreenOpened();
	}

	/// <summary>
	/// The match a multiplayer game is played on: the friend's challenge being answered, or a new
	/// one (with the friend picked for fun, or a random rival for glory) on the court and objective
	/// of the user's current career match.
	/// </summary>
	MatchMulti CreateMultiplayerMatch()
	{
		MatchMulti multi = new MatchMulti();
		if (multiEntryFriend != null)
		{
			multi.Entry = multiEntryFriend;
			multi.MatchData = multiEntryFriend.partidoDatos;
			return multi;
		}

		int world = 0;
		int mission = 1;
		God.instance.GetPlayerCurrentWorldAndMission(ref world, ref mission);
		MatchData career = God.arcadeData[world].Matches[mission - 1].MatchData;
		// A copy, so the career match keeps its own type and result.
		multi.MatchData = God.gameStates.LoadStateFromJson<MatchData>(God.gameStates.GetJsonFromClass(career));
		multi.MatchData.Result = null;
		multi.MatchData.Ghost = null;

		multi.Entry = new MultiplayerEntry();
		multi.Entry.partidoDatos = multi.MatchData;
		multi.Entry.partidoId = "" + multi.MatchData.MatchID;
		if (forFun && multiplayerFunFriend != null)
		{
			multi.Entry.tipo = MultiplayerEntry.friendly_new;
			multi.Entry.idPlayer2 = multiplayerFunFriend.FacebookID;
			multi.Entry.rival = multiplayerFunFriend;
		}
		else
		{
			multi.Entry.tipo = MultiplayerEntry.rand_new;
		}
		return multi;
	}

	void ShowPlayer()
	{
		Player player = God.usuari.userTeam.players[currentPlayer];
		textPlayerName.text = player.name;
		textPlayerLevel.text = "" + player.level;
		textMastery.text = LocaleManager.getLiteral(player.masteryToText());
		textPowerChangePrice.text = LocaleManager.formatNumber(StoreValues.SHUFFLE_POWERUP[(int)player.rank].val);

		if (gameType == MatchData.EGameType.Multiplayer)
		{
			boxEntryPrice.SetActive(true);
			textEntryPrice.text = LocaleManager.formatNumber(GetEntryPrice(player).val);
		}
		else
		{
			boxEntryPrice.SetActive(false);
		}
	}

	/// <summary>
	/// A multiplayer match costs more the higher the player's rank; a legend pays as gold.
	/// </summary>
	StoreValues.Price GetEntryPrice(Player player)
	{
		if (player.rank == Player.playerRank.Bronze)
			return StoreValues.ENTER_MULTIPLAYER_BRONZE;
		else if (player.rank == Player.playerRank.Silver)
			return StoreValues.ENTER_MULTIPLAYER_SILVER;
		else
			return StoreValues.ENTER_MULTIPLAYER_GOLD;
	}

	/// <summary>
	/// Arrows: the next or previous player of the team; empty slots are passed over.
	/// </summary>
	public void OnButtonNextPlayer()
	{
		ChoosePlayer(1);
	}

	public void OnButtonPreviousPlayer()
	{
		ChoosePlayer(-1);
	}

	void ChoosePlayer(int direction)
	{
		int n = God.usuari.userTeam.players.Length;
		do
		{
			currentPlayer = (currentPlayer + direction + n) % n;
		}
		while (God.usuari.userTeam.players[currentPlayer] == null);

		MainArcadeController.iCurrentPlayer = currentPlayer;
		PlayerPrefs.SetInt("LAST_PLAYER", currentPlayer);
		ShowPlayer();
	}

	/// <summary>
	/// Gives the chosen player other powers, as many as it carries, none of those it had; the price
	/// goes by the player's rank.
	/// </summary>
	public void OnButtonPowerChange()
	{
		Player player = God.usuari.userTeam.players[currentPlayer];
		God.store.spendCurrency(StoreValues.SHUFFLE_POWERUP[(int)player.rank], delegate(bool ok)
		{
			if (ok)
			{
				List<EPowerType> candidates = new List<EPowerType>();
				foreach (EPowerType t in System.Enum.GetValues(typeof(EPowerType)))
					candidates.Add(t);
				foreach (PowerUp pw in player.activePowers)
					if (pw != null)
						candidates.Remove(pw.powerType);

				for (int i = 0; i < player.activePowers.Length; i++)
				{
					if (player.activePowers[i] == null)
						continue;
					EPowerType type = candidates[Random.Range(0, candidates.Count)];
					candidates.Remove(type);

					PowerUp pw = new PowerUp();
					pw.powerType = type;
					pw.level = God.usuari.powerupLevels[(int)type];
					pw.levelDurations = PowerUpData.powerUps[(int)type].levelDurations;
					pw.levelPowers = PowerUpData.powerUps[(int)type].levelPowers;
					player.activePowers[i] = pw;
				}
				God.gameStates.saveUser();
				ShowPlayer();
				tutorialPlayerSelect.PowerChange();
			}
		});
	}

	/// <summary>
	/// Play: the lives the match costs are checked (the lives popup opens when too few are left) and
	/// spent, a multiplayer match also takes its entry price, the items picked are used up, and the
	/// match scene is loaded with the chosen player.
	/// </summary>
	public void OnButtonPlay()
	{
		tutorialPlayerSelect.PlayClicked();

		// An event is played on the event itself, as a retry of it is.
		Match toPlay = (gameType == MatchData.EGameType.Events) ? God.eventsData : match;
		if (!God.CanPlay(toPlay))
			return;

		Player player = God.usuari.userTeam.players[currentPlayer];
		List<ItemConsumable.EItemConsumable> items = new List<ItemConsumable.EItemConsumable>();
		for (int i = 0; i < toggleItems.Length; i++)
		{
			if (toggleItems[i].isOn && God.usuari.Items[i].Quantity > 0)
				items.Add((ItemConsumable.EItemConsumable)i);
		}

		if (gameType == MatchData.EGameType.Multiplayer)
		{
			God.store.spendCurrency(GetEntryPrice(player), delegate(bool ok)
			{
				if (ok)
					StartMatch(toPlay, player, items.ToArray());
			});
		}
		else
		{
			StartMatch(toPlay, player, items.ToArray());
		}
	}

	void StartMatch(Match toPlay, Player player, ItemConsumable.EItemConsumable[] items)
	{
		God.usuari.SpendLife(God.GetConsumedLifesForMatch(toPlay));
		foreach (ItemConsumable.EItemConsumable item in items)
			God.usuari.RemoveConsumableItem(item);

		MainArcadeController.iCurrentPlayer = currentPlayer;
		PlayerPrefs.SetInt("LAST_PLAYER", currentPlayer);

		SceneJumper.PrepareAndLoadMatch(toPlay, player, items);
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_SELECT;
	}

	public override void Start()
	{
	}
}
