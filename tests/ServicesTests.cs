using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Saving, the item catalogue, interstitial rules, rewarded video, localised text.
public class ServicesTests
{
	static List<string> Log(Action action)
	{
		List<string> lines = new List<string>();
		Application.LogCallback cb = (c, s, t) => lines.Add(c);
		Application.logMessageReceived += cb;
		try { action(); }
		finally { Application.logMessageReceived -= cb; }
		return lines;
	}

	[Fact]
	public void SavedUserIsReadBackFromThePrefsFileAndIsNotStoredInPlainText()
	{
		World.Boot();
		God.usuari.SoftCurrency = 48213;
		God.usuari.Lifes = 7;
		God.gameStates.saveUser();
		string saveName = God.usuari.saveName;

		string file = Path.Combine(Application.persistentDataPath, "prefs", "PlayerPrefs.json");
		string saved = File.ReadAllText(file);
		Assert.DoesNotContain("48213", saved);
		Assert.DoesNotContain("SoftCurrency", saved);

		// A later start reads the prefs again from the file.
		PlayerPrefs.DeleteAll();
		Assert.Null(God.gameStates.loadUser());
		File.WriteAllText(file, saved);
		UserData loaded = God.gameStates.loadUser();
		Assert.Equal(48213, loaded.SoftCurrency);
		Assert.Equal(7, loaded.Lifes);
		Assert.Equal(saveName, loaded.saveName);

		// The JSON form the server exchange uses gives the same user back.
		UserData copy = God.gameStates.LoadStateFromJson<UserData>(God.gameStates.GetJsonFromClass(loaded));
		Assert.Equal(48213, copy.SoftCurrency);
	}

	[Fact]
	public void ShippedCatalogueLoadsAndAChangedOneIsRefused()
	{
		// God.Awake loads the shipped catalogue with its constant.
		World.Boot();
		Assert.NotNull(God.itemCollection);
		Assert.Equal("Ball3", God.itemCollection.findById(184).Name);
		Assert.NotNull(ItemCollection.loadFromResources("player_items", God.ITEMS_CHECKSUM));

		string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
		string text = File.ReadAllText(Path.Combine(resources, "player_items.txt"));
		File.WriteAllText(Path.Combine(resources, "player_items_changed.txt"), text.Replace(",Ball3,800,", ",Ball3,1,"));
		try
		{
			Assert.Null(ItemCollection.loadFromResources("player_items_changed", God.ITEMS_CHECKSUM));
			// With no checksum asked for, a blank line and a last line ending in a newline are passed over.
			File.WriteAllText(Path.Combine(resources, "player_items_changed.txt"), text.Replace("\n", "\n\n") + "\n");
			Assert.Equal("Ball3", ItemCollection.loadFromResources("player_items_changed", null).findById(184).Name);
		}
		finally
		{
			File.Delete(Path.Combine(resources, "player_items_changed.txt"));
		}
	}

	[Fact]
	public void CatalogueHasWhatAvatarsAndLevelUpsAskFor()
	{
		World.Reset();
		ItemCollection items = ItemCollection.loadFromResources("player_items", God.ITEMS_CHECKSUM);
		// A new avatar takes one item of each kind at level 1, for either gender and race.
		ItemClothing.ItemType[] avatarTypes = {
			ItemClothing.ItemType.Skins, ItemClothing.ItemType.Hair, ItemClothing.ItemType.Bands,
			ItemClothing.ItemType.Eyes, ItemClothing.ItemType.Mouth, ItemClothing.ItemType.Shoes,
			ItemClothing.ItemType.Arms, ItemClothing.ItemType.Shirt };
		foreach (bool male in new[] { true, false })
			foreach (bool black in new[] { true, false })
				foreach (ItemClothing.ItemType type in avatarTypes)
					Assert.NotNull(items.getRandomItem(type, male, black, 1));
		Assert.Equal(1, items.Closet[ItemClothing.ItemType.Balls][0].condititionMinumumLevel);
		// Every level up to the top one unlocks an item.
		for (int level = 2; level <= 30; level++)
			Assert.NotNull(items.getUnlockedItem(level % 2 == 0, level % 3 == 0, level));
	}

	[Fact]
	public void LooseValuesConvertToTheNamedTypeOnAnyDevice()
	{
		Assert.Equal(1.5, (double)GameStates.parseShitData(1.5f, "double"));
		// A dotted number reads the same where the device's language writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(12.5, (double)GameStates.parseShitData("12.5", "double"));
			Assert.Equal(12.5f, (float)GameStates.parseShitData("12.5", "float"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	static InterstialManager StartInterstitials(double minutesSinceInstall)
	{
		PlayerPrefs.SetString("first_install_time", DateTime.Now.AddMinutes(-minutesSinceInstall).ToString("yyyy/MM/dd HH:mm:ss"));
		return new GameObject("InterstialManager").AddComponent<InterstialManager>();
	}

	[Fact]
	public void InterstitialShowsThroughBannersWhenItsRuleMatches()
	{
		World.Reset();
		StartInterstitials(120);
		// The shipped rule for the post-load point shows on every third time (NNY).
		List<string> log = Log(() =>
		{
			InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen);
			InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen);
		});
		Assert.DoesNotContain(log, l => l.Contains("Banners showInterstitial"));
		log = Log(() => InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen));
		Assert.Contains("GG: Banners showInterstitial YOUR_ADMOB_ZONE_ID", log);
	}

	[Fact]
	public void InterstitialRulesThatDoNotMatchShowNothing()
	{
		World.Reset();
		// Within the first hour after install no rule matches.
		InterstialManager first = StartInterstitials(5);
		List<string> log = Log(() =>
		{
			for (int i = 0; i < 6; i++)
			{
				InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen);
				InterstialManager.showInterstitial(InterstialManager.KeyPoint.PauseScreenExitGame);
			}
		});
		Assert.DoesNotContain(log, l => l.Contains("Banners showInterstitial"));

		// A rule for another platform is dropped, and a key point with no rule shows nothing.
		UnityEngine.Object.Destroy(first.gameObject);
		Host.Frame(1);
		StartInterstitials(120);
		InterstialManager.LoadConditionList("1,iOS,PostLoadScreen,,,,,,,Y,admob,IOS_ZONE,N\n2,Any,PauseScreenWait,,,,,,,Y,admob,WAIT_ZONE,N");
		log = Log(() =>
		{
			InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostLoadScreen);
			InterstialManager.showInterstitial(InterstialManager.KeyPoint.PostGame);
		});
		Assert.DoesNotContain(log, l => l.Contains("Banners showInterstitial"));
		log = Log(() => InterstialManager.showInterstitial(InterstialManager.KeyPoint.PauseScreenWait));
		Assert.Contains("GG: Banners showInterstitial WAIT_ZONE", log);
	}

	[Fact]
	public void LocalisedTextFillsPlaceholdersAndFormatsNumbers()
	{
		World.Boot();
		UIGenericPopup popups = Scenes.BuildPopup();
		// The coach's speech bubble, filled when the bubble's animation brings the boss in.
		UIBoss boss = popups.boss;
		popups.ShowBoss(EditedMatch.PopupType.HardemWin, "1_1_inicio", "Rex");
		Host.Frame(3);
		boss.MakePlayerEntrance();
		Assert.Equal("So you're Rex? Let's see what you've got, rookie!", boss.bocadillo_text.text);

		// The balance in the purchase box.
		God.usuari.SoftCurrency = 1234567;
		UIGenericPurchasePopupBox box = popups.popupConversion;
		box.Fill("Buy", null, "300", StoreValues.CoinType.SoftCoin, null);
		Assert.Equal("1,234,567", box.available_coins.text);
	}
}
