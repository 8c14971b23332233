using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A career match from the main menu, with the scenes registered as the start registers
// them: a level of the map, the player select, the loading screen, the match scene, its result
// and back to the map.
public class CareerMatchTests
{
	// After a start (World.Boot()): the loading screen opens the main menu, whose Play shows the
	// career map.
	static UIHome OpenCareerMap()
	{
		God.instance.tutorial.SkipAll();
		PlayerPrefs.SetInt("first_player_created", 1);
		Scenes.Register();
		World.RunUntil(() => God.hasToUpdateUser);
		LoadingController.sceneToLoad = string.Empty;
		Application.LoadLevel("LoadingScreen");
		MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 10);
		Host.Frame(1);
		World.MenuIntro();
		MatchPlay.Press(UIHome.Instance.uiArcade.gameObject, "ButtonPlay");
		Host.Frame(5);
		return UIHome.Instance;
	}

	// Play on the player select of the level tapped, then the loading screen on to the match
	// scene.
	static Game PlayLevel(UIHome home, LevelArcadeController level, string scene)
	{
		MatchPlay.Press(level.gameObject, "Enabled");
		Assert.Equal(new[] { "PlayerSelect" }, World.Shown(home));
		MatchPlay.Press(home.uiPlayerSelect.gameObject, "ButtonPlay");
		Host.Frame(1);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		MatchPlay.Until(() => Application.loadedLevelName == scene, 10);
		Host.Frame(1);
		return Game.Instance;
	}

	[Fact]
	public void ACareerMatchIsPlayedFromTheMapAndItsResultOpensTheNextMission()
	{
		using (MatchLog log = new MatchLog())
		{
			World.Boot();
			UIHome home = OpenCareerMap();
			Match first = God.arcadeData[0].Matches[0];
			Match second = God.arcadeData[0].Matches[1];
			LevelArcadeController level = Assert.Single(CareerMenuTests.Nodes("Enabled"));

			// The first mission: at least 10 points in 30 seconds (10 bronze, 15 silver, 20 gold).
			Game game = PlayLevel(home, level, "game_singleplayer");
			Assert.Same(first, game.match);
			// Not a fifth mission: no boss.
			Assert.Equal(AvatarEdit.MODEL.GENERIC, first.MatchData.EnemyPlayer.avatar.model);
			MatchPlay.SkipIntro();
			game.uiGame.bubbleBox.EventStartGame();
			PlayerStateController p = game.Team1[0];
			for (int i = 0; i < 4; i++)
			{
				Ball b = MatchPlay.Shoot(p);
				MatchPlay.Score(game, b);
				MatchPlay.Hit(b, "floor");
			}
			int medal = p.score >= 20 ? 3 : p.score >= 15 ? 2 : 1;
			MatchPlay.Until(() => game.uiGame.missionComplete.gameObject.activeSelf, 31 * 30);

			// Continue: back through the loading screen to the map.
			MatchPlay.Press(game.uiGame.missionComplete.gameObject, "ButtonContinue");
			MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 15);
			home = World.MenuIntro();
			Host.Frame(6);
			Assert.Equal(new[] { "Glory" }, World.Shown(home));
			// Its header, filled by the intro clip's event, shows the lives and the coins left.
			Assert.Equal(God.usuari.Lifes + string.Empty, home.uiHeader.textLifes.text);
			Assert.Equal(LocaleManager.formatNumber(God.usuari.SoftCurrency), home.uiHeader.textSoftCurrency.text);

			// The medal is saved with the user and the career.
			MatchResult.TypeResult won = (MatchResult.TypeResult)medal;
			Assert.Equal(won, God.gameStates.loadUser().CampaignResults[first.MatchData.MatchID].result);
			Assert.Equal(won, God.gameStates.loadArcade()[0].Matches[0].MatchData.Result.result);

			// The map shows the medal, and the marker walks on to the second mission, now open.
			Assert.Equal("1/5", home.uiGlory.textMedals.text);
			Assert.Single(CareerMenuTests.Nodes(won.ToString()));
			LevelArcadeController open = Assert.Single(CareerMenuTests.Nodes("Enabled"));
			MainArcadeController arcade = Object.FindObjectOfType<MainArcadeController>();
			Assert.Equal(open.transform.position, arcade.player.transform.position);
			MatchPlay.Press(open.gameObject, "Enabled");
			Assert.Same(second, home.uiPlayerSelect.match);
			log.AssertNoErrors();
		}
	}

	[Fact]
	public void EveryFifthMissionIsAgainstTheBossOfItsWorld()
	{
		World.Boot();
		// The first world won, and the second up to its fifth mission.
		List<Match> won = new List<Match>(God.arcadeData[0].Matches);
		won.AddRange(God.arcadeData[1].Matches.GetRange(0, 4));
		foreach (Match m in won)
			God.usuari.CampaignResults[m.MatchData.MatchID] = new MatchResult { result = MatchResult.TypeResult.Bronze };
		UIHome home = OpenCareerMap();
		Assert.Equal("2", home.uiGlory.textWorld.text);

		Match fifth = God.arcadeData[1].Matches[4];
		Game game = PlayLevel(home, Assert.Single(CareerMenuTests.Nodes("Enabled")), "game_oneonone");
		Assert.Same(fifth, game.match);
		Assert.Equal(AvatarEdit.MODEL.BOSS2, fifth.MatchData.EnemyPlayer.avatar.model);
		Assert.Equal("BOSS2", game.Team2[0].customizer.Model.name);

		// The first win over the second boss opens the third team slot; Continue tells of the new
		// player, and his yes opens the team with three slots bought.
		MatchPlay.Press(GameFlowTests.WinBossMatch(game).gameObject, "ButtonContinue");
		Assert.Equal(3, God.gameStates.loadUser().userTeam.teamLevel);
		UIGenericPopupBox popup = UIGenericPopup.Instance.popupGeneric;
		Assert.Equal(LocaleManager.getLiteral("new_player_available"), popup.textTitle.text);
		MatchPlay.Press(popup.gameObject, "ButtonOk");
		MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 15);
		home = World.MenuIntro();
		Host.Frame(10);
		Assert.Equal(3, home.animBody.GetInteger("Screen"));
		Assert.Equal(new[] { "TeamManager" }, World.Shown(home));
		GameObject[] slots = home.uiTeamManager.playerUIButton;
		Assert.Equal(new[] { false, true, true, false, false }, slots.Select(s => s.transform.Find("Block").gameObject.activeSelf));

		// A replay of a beaten boss opens nothing: back on the map, the boss has his say, once.
		SceneJumper.PrepareAndLoadMatch(fifth, God.usuari.userTeam.players[0]);
		MatchPlay.Until(() => Application.loadedLevelName == "game_oneonone", 15);
		Host.Frame(1);
		MatchPlay.Press(GameFlowTests.WinBossMatch(Game.Instance).gameObject, "ButtonContinue");
		Assert.Equal(3, God.gameStates.loadUser().userTeam.teamLevel);
		Assert.False(popup.gameObject.activeSelf);
		MatchPlay.Until(() => Application.loadedLevelName == "main_menu", 15);
		home = World.MenuIntro();
		Host.Frame(6);
		Assert.Equal(new[] { "Glory" }, World.Shown(home));
		Assert.Equal(LocaleManager.getLiteral(fifth.cartoonLiteralWin, "nombre", God.usuari.userTeam.players[0].avatar.name), GameFlowTests.CoachSpeaks());
		Host.Frame(6);
		Assert.False(UIGenericPopup.Instance.boss.gameObject.activeSelf);
	}
}
