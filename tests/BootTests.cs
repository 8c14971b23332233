/*
 * Checks start-up pieces through the shared static host: where the loading scene goes next, the
 * store's soft-to-hard price, and TimeManagement's frame delta.
 */
using UnityEngine;
using Xunit;

public class LoadingScreenTests
{
	/// <summary>
	/// The flag and the target must be set before LoadingScreen loads. The ten frames let it load
	/// the next level before the name is read.
	/// </summary>
	static string LoadThroughLoadingScreen(string target, int firstPlayerCreated)
	{
		PlayerPrefs.SetInt("first_player_created", firstPlayerCreated);
		LoadingController.sceneToLoad = target;
		Host.Scenes["LoadingScreen"] = Scenes.LoadingScreen;
		Application.LoadLevel("LoadingScreen");
		Host.Frame(10);
		return Application.loadedLevelName;
	}

	[Fact]
	public void RoutesToTheSetSceneElseByTheFirstRunFlag()
	{
		Assert.Equal("game_1v1", LoadThroughLoadingScreen("game_1v1", 1));
		// An empty target falls back to the flag: 0 goes to character creation and 1 to the main
		// menu.
		Assert.Equal("CreateCharScene", LoadThroughLoadingScreen(string.Empty, 0));
		Assert.Equal("main_menu", LoadThroughLoadingScreen(string.Empty, 1));
	}
}

public class StoreValuesTests
{
	[Fact]
	public void SoftShortfallIsPricedByTheConversionTable()
	{
		// 500 soft: first tier, 500 * 0.03 = 15 hard.
		Assert.Equal(15, StoreValues.SoftToHardConversion(500));
		// 3000 soft: 30 extra for the first 1000, the remaining 2000 at 0.027 = 54.
		Assert.Equal(84, StoreValues.SoftToHardConversion(3000));
	}
}

public class TimeManagementTests
{
	[Fact]
	public void DeltaIsUnscaled()
	{
		try
		{
			TimeManagement.SetTimeScale(0.5f);
			Host.Frame(1);
			// At half speed the delta is still the full frame step of 1/30 s rather than half of
			// it. Only a zero scale stops it.
			Assert.Equal(1f / 30f, TimeManagement.GetDT(), 4);
			TimeManagement.SetTimeScale(0f);
			Host.Frame(1);
			Assert.Equal(0f, TimeManagement.GetDT());
		}
		finally { TimeManagement.SetTimeScale(1f); }
	}
}
