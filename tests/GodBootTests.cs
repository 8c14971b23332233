using UnityEngine;
using Xunit;

// The boot of the persistent God object, first and second start, play time and focus.
public class GodBootTests
{
	static string RouteThroughLoadingScreen()
	{
		LoadingController.sceneToLoad = string.Empty;
		Host.Scenes["LoadingScreen"] = Scenes.LoadingScreen;
		Application.LoadLevel("LoadingScreen");
		Host.Frame(10);
		return Application.loadedLevelName;
	}

	[Fact]
	public void FirstStartCreatesAndSavesTheUserThenSecondStartLoadsIt()
	{
		World.Reset();
		Scenes.BuildGod();
		World.RunUntil(() => God.hasToUpdateUser);

		Assert.NotEqual(-1, God.GetQualitySettings());
		Assert.NotNull(God.itemCollection);
		Assert.NotEmpty(God.completeMissionsData);
		Assert.Equal(1, God.GetNumPlayers());
		Assert.Equal(Player.playerRank.Bronze, God.usuari.userTeam.players[0].rank);
		Assert.Equal(10, God.usuari.Lifes);
		Assert.NotNull(God.gameStates.loadUser());
		Assert.NotEmpty(God.arcadeData);
		Assert.NotNull(God.gameStates.loadArcade());
		Assert.NotEmpty(God.tempServerData.misiones);
		Assert.Equal("CreateCharScene", RouteThroughLoadingScreen());

		// Before the second start: a character made, four lives spent two life periods ago.
		PlayerPrefs.SetInt("first_player_created", 1);
		string name = God.usuari.userTeam.players[0].name;
		God.usuari.Lifes = 6;
		God.usuari.lastTimeCheckin -= 2 * God.timePerLife;
		God.usuari.thisTimeCheckin = 0;
		God.gameStates.saveUser();
		int worlds = God.arcadeData.Count;

		World.Restart();
		Scenes.BuildGod();
		Host.Frame(1);
		Assert.Equal(name, God.usuari.userTeam.players[0].name);
		Assert.Equal(8, God.usuari.Lifes);
		Assert.NotEmpty(God.missionsData ?? God.completeMissionsData);
		Assert.Equal(worlds, God.arcadeData.Count);
		Assert.Equal("main_menu", RouteThroughLoadingScreen());
	}

	[Fact]
	public void PlayTimeIsCountedAndSavedAndLosingFocusSendsTheUser()
	{
		God god = World.Boot();
		God.gameTimeSavePeriod = 0;
		int before = God.gameTotalSpentTime;
		// A second a second, saved every 20 seconds.
		Host.Frame(30 * 22);
		Assert.True(God.gameTotalSpentTime >= before + 21);
		Assert.True(PlayerPrefsEncrypted.GetInt("swipe2 - gameTotalSpentTime", 0) >= before + 20);
		// It goes on counting in the next scene.
		RouteThroughLoadingScreen();
		before = God.gameTotalSpentTime;
		Host.Frame(30 * 5);
		Assert.True(God.gameTotalSpentTime >= before + 4);

		God.usuari.Lifes = 3;
		god.SendMessage("OnApplicationFocus", false);
		Assert.Equal(3, God.gameStates.loadUser().Lifes);
		// The user reaches the server: a later daily reply hands it back.
		UserData onServer = null;
		for (int i = 0; i < 20 && (onServer == null || onServer.Lifes != 3); i++)
		{
			string reply = null;
			ServerData.getDailyData((data, ok) => reply = data);
			World.RunUntil(() => reply != null);
			onServer = God.gameStates.loadServerUpdate(reply).usuario;
		}
		Assert.Equal(3, onServer.Lifes);
	}
}
