using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Team and players, XP and rank, missions.
public class PlayerTests
{
	// Every part of the avatar is an item of the catalogue, of its type, that fits the avatar.
	static void AssertCompleteAvatar(Player p)
	{
		AvatarEdit a = p.avatar;
		Assert.NotNull(a);
		var parts = new (int id, ItemClothing.ItemType type)[] {
			(a.skin, ItemClothing.ItemType.Skins), (a.hair, ItemClothing.ItemType.Hair),
			(a.band, ItemClothing.ItemType.Bands), (a.eyes, ItemClothing.ItemType.Eyes),
			(a.mouth, ItemClothing.ItemType.Mouth), (a.shoes, ItemClothing.ItemType.Shoes),
			(a.ball, ItemClothing.ItemType.Balls), (a.shirtNumber, ItemClothing.ItemType.Shirt) };
		foreach (var part in parts)
		{
			ItemClothing item = God.itemCollection.findById(part.id);
			Assert.NotNull(item);
			Assert.Equal(part.type, item.itemType);
			Assert.Contains(item, God.itemCollection.getItemListByType(part.type, a.isMale, a.isBlack, 1, true));
		}
		Assert.False(string.IsNullOrEmpty(a.name));
		Assert.Equal(a.name, p.name);
		Assert.Equal(a.number, p.numero);
		Assert.Equal(1, p.level);
	}

	static int Powers(Player p)
	{
		return p.activePowers.Count(pw => pw != null);
	}

	[Fact]
	public void TeamCreatesAddsAndDeletesPlayersAndSavesThem()
	{
		World.Boot();
		Team team = God.usuari.userTeam;

		// The new user's team: one bronze player with its textures baked.
		Player first = team.players[0];
		AssertCompleteAvatar(first);
		Assert.Equal(Player.playerRank.Bronze, first.rank);
		Assert.Equal(1, Powers(first));
		Assert.NotNull(first.avatar.getTextureSkin());
		Assert.NotNull(first.avatar.getTextureShirt());

		Assert.True(team.createPlayer(Player.playerRank.Silver));
		Assert.True(team.createPlayer(Player.playerRank.Gold));
		Assert.True(team.addPlayer(new Player().createBronzePlayer()));
		Assert.Equal(Player.playerRank.Silver, team.players[1].rank);
		Assert.Equal(2, Powers(team.players[1]));
		Assert.Equal(3, Powers(team.players[2]));
		AssertCompleteAvatar(team.players[2]);

		// Deleting slot 1 moves the last player into it; slot 0 is never deleted.
		Player last = team.players[3];
		int goldId = team.players[2].playerID;
		team.deletePlayerByArrayPos(1);
		team.deletePlayerByArrayPos(0);
		Assert.Same(last, team.players[1]);
		Assert.Null(team.players[3]);
		team.deletePlayerByID(goldId);
		Assert.Equal(2, team.countPlayers());

		// What was saved is what the team holds.
		UserData saved = God.gameStates.loadUser();
		Assert.Equal(new[] { first.playerID, last.playerID },
			saved.userTeam.players.Where(p => p != null).Select(p => p.playerID).ToArray());
		Assert.Equal(last.avatar.shirtNumber, saved.userTeam.players[1].avatar.shirtNumber);
		Assert.Equal(last.activePowers[0].powerType, saved.userTeam.players[1].activePowers[0].powerType);

		// A full team takes no more.
		Assert.True(team.addPlayer(new Player().createBronzePlayer()));
		Assert.True(team.addPlayer(new Player().createBronzePlayer()));
		Assert.True(team.addPlayer(new Player().createBronzePlayer()));
		Assert.False(team.addPlayer(new Player().createBronzePlayer()));
		Assert.False(team.createPlayer());
	}

	static UIXP BuildXPBar(Sprite[] rankIcons)
	{
		GameObject go = new GameObject("XP");
		UIXP xp = go.AddComponent<UIXP>();
		xp.animator = go.AddComponent<Animator>();
		xp.mastery = new GameObject("mastery").AddComponent<Text>();
		xp.levelCurrent = new GameObject("levelCurrent").AddComponent<Text>();
		xp.levelNext = new GameObject("levelNext").AddComponent<Text>();
		xp.levelBar = new GameObject("levelBar").AddComponent<Image>();
		xp.iconLevel = new GameObject("iconLevel").AddComponent<Image>();
		xp.iconLevelSprites = rankIcons;
		return xp;
	}

	[Fact]
	public void ExperienceLevelsUpByTheTableAndWaitsForTheRankUpAtTheCap()
	{
		World.Boot();
		Sprite[] icons = Enumerable.Range(0, 4).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100)).ToArray();
		UIXP bar = BuildXPBar(icons);

		// Level 1 needs 100: 130 gives level 2 with 30 left over.
		Player p = new Player().createBronzePlayer();
		p.experience = 130;
		bar.Fill(p);
		Host.Frame(1);
		Assert.Equal(2, p.level);
		Assert.Equal(30, p.experience);
		Assert.True(bar.animator.GetCurrentAnimatorStateInfo(0).IsName("XPNormal"));

		// Level 10 is bronze's top: the experience is kept and the bar waits for a rank up.
		p.level = 10;
		p.experience = Player.GetXPRequiredToLevelUp(10);
		bar.Fill(p);
		Host.Frame(1);
		Assert.Equal(10, p.level);
		Assert.True(bar.animator.GetCurrentAnimatorStateInfo(0).IsName("XPWaitingToRankUp"));

		// The rank up brings a second power and the level up that waited.
		p.RankUp();
		Assert.Equal(Player.playerRank.Silver, p.rank);
		Assert.Equal(11, p.level);
		Assert.Equal(0, p.experience);
		Assert.Equal(2, Powers(p));
		Assert.NotEqual(p.activePowers[0].powerType, p.activePowers[1].powerType);
		bar.FillCurrentPlayer();
		Assert.Same(icons[1], bar.iconLevel.sprite);
		Assert.Equal("11", bar.levelCurrent.text);
	}

	[Fact]
	public void RankCapsAndPowerLevelsFollowTheRules()
	{
		World.Boot();

		// Gold stops at 30 and does not wait.
		Player gold = new Player().createGoldPlayer();
		gold.level = 30;
		gold.experience = Player.GetXPRequiredToLevelUp(30);
		bool waits = true;
		gold.LevelUp(ref waits);
		Assert.False(waits);
		Assert.Equal(30, gold.level);
		Assert.Equal(3, gold.activePowers.Select(pw => pw.powerType).Distinct().Count());

		// Power levels are the user's: a new player gets them, an upgrade reaches every player.
		God.usuari.powerupLevels[(int)EPowerType.P_BONUS_SCORE] = 4;
		God.usuari.userTeam.players[1] = gold;
		God.usuari.updatePlayerPowerups();
		foreach (PowerUp pw in gold.activePowers)
			Assert.Equal(God.usuari.powerupLevels[(int)pw.powerType], pw.level);
	}

	[Fact]
	public void DefaultMissionsParseAndCompleteAtTheirTarget()
	{
		World.Boot();

		// The shipped file passed its checksum and gave one mission per row.
		List<Mission> all = God.completeMissionsData;
		Assert.NotNull(all);
		Assert.Equal(GameStates.GetTextFile("Misiones_Datos").Split('\n').Length, all.Count);
		Assert.All(all, m => Assert.True(m.valueToComplete > 0 && m.missionName.Length > 0));

		Mission total = all.First(m => m.missionType == Mission.EMissionType.TotalPointsOverall);
		God.missionsData = new List<Mission> { total };
		God.instance.tutorial.status = Tutorial.ETutorialState.T_FINISHED;

		God.UpdateMission(Mission.EMissionType.TotalPointsOverall, total.valueToComplete - 1);
		God.UpdateMission(Mission.EMissionType.TotalPointsInGame, 1000);
		Assert.False(total.CheckCompleted());
		Assert.False(total.hasToShowReward);
		God.UpdateMission(Mission.EMissionType.TotalPointsOverall, 1);
		Assert.True(total.CheckCompleted());
		Assert.True(total.isCompleted);
		Assert.True(total.hasToShowReward);
	}

	[Fact]
	public void MissionTypesCountTheirOwnWay()
	{
		World.Reset();
		Mission inGame = new Mission().ParseFromCSVRow("7,ConsecutivePointsInGame,0,10,0,n,d");
		Mission overall = new Mission().ParseFromCSVRow("9,NumberShots2InOverall,1,10,0,n,d");
		Mission intents = new Mission().ParseFromCSVRow("15,ShotsInForIntentsOverall,0,2,3,n,d");

		// One match's best counts, not the sum of matches.
		inGame.Update(6, 0);
		inGame.Update(4, 0);
		Assert.Equal(6, inGame.currentValue);
		Assert.False(inGame.CheckCompleted());
		inGame.Update(11, 0);
		Assert.True(inGame.isCompleted);

		// Overall adds up.
		overall.Update(6, 0);
		overall.Update(4, 0);
		Assert.True(overall.isCompleted);

		// Two in within three tries: three tries with one in start the count again.
		intents.Update(0, 1);
		intents.Update(1, 0);
		intents.Update(0, 1);
		intents.Update(0, 1);
		intents.Update(0, 1);
		Assert.Equal(0, intents.currentValue);
		intents.Update(1, 0);
		intents.Update(0, 1);
		intents.Update(1, 0);
		Assert.True(intents.isCompleted);

		// A completed mission keeps its reward state and counts no further.
		intents.hasToShowReward = false;
		intents.Update(1, 1);
		Assert.Equal(2, intents.currentValue);
		Assert.False(intents.hasToShowReward);
	}
}
