using UnityEngine;

/// <summary>
/// The game server's calls. Each answers through a Connection.GeneralCallback with the reply
/// text and whether the call succeeded.
/// </summary>
public static class ServerData
{
	public static bool isCloudConnected()
	{
		throw new System.NotImplementedException();
	}

	public static void getInitData(Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void getDailyData(Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void updateUserData(Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void achieveDailyMission(string missionId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void getRanking(string eventId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void getFullRanking(string rankingId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void deleteMessage(string messageId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void getMultiList(Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void newMatchFriend(string friendId, string level, string score, string matchData, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void respondFriendMatch(string idMultiplayer, string score, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void sendMultiChallenge(string level, string rank, string partidoId, string res1, string res2, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void friendMatchCall(string idMultiplayer, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public static void deleteMultiplayer(string idMultiplayer, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}
}
