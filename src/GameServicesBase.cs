using UnityEngine;

/// <summary>
/// The platform's game services: sign-in and achievements.
/// </summary>
public static class GameServicesBase
{
	public static bool isLoggedGames()
	{
		throw new System.NotImplementedException();
	}

	public static void signInGames()
	{
		throw new System.NotImplementedException();
	}

	public static void signOutGames()
	{
		throw new System.NotImplementedException();
	}

	public static void showAchievements()
	{
		throw new System.NotImplementedException();
	}
}
