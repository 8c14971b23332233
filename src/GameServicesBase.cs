using UnityEngine;

/// <summary>
/// The platform's game services: sign-in and achievements, through UnityEngine.Social.
/// </summary>
public static class GameServicesBase
{
	public static bool isLoggedGames()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Once signed in, the achievements already done are reported to the platform.
	/// </summary>
	public static void signInGames()
	{
		Social.localUser.Authenticate((bool success) => {
			if (success && God.logros != null)
				God.logros.updateLogrosState();
		});
	}

	/// <summary>
	/// Social has no sign-out; the platform keeps the session and the next sign-in reuses it.
	/// </summary>
	public static void signOutGames()
	{
	}

	public static void showAchievements()
	{
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Marks an achievement unlocked on the platform, when signed in.
	/// </summary>
	public static void unlockAchievement(string id)
	{
		if (isLoggedGames())
			Social.ReportProgress(id, 100.0, (bool success) => { });
	}
}
