using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game server's calls. Each answers through a Connection.GeneralCallback with the reply
/// text and whether the call succeeded.
/// </summary>
public static class ServerData
{
	/// <summary>
	/// Whether the last reply of the game server arrived; false until the first one does.
	/// </summary>
	private static bool cloudConnected = false;

	public static bool isCloudConnected()
	{
		return cloudConnected;
	}

	/// <summary>
	/// The fields every call sends: the game, and the user as the server knows it (its save name
	/// and Facebook id).
	/// </summary>
	private static Dictionary<string, string> newForm()
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("game", "swipe2");
		if (God.usuari != null)
		{
			form.Add("user", God.usuari.saveName);
			form.Add("fbid", God.usuari.Perfil != null ? God.usuari.Perfil.FacebookID : string.Empty);
		}
		return form;
	}

	private static void post(string endpoint, Dictionary<string, string> form, Connection.GeneralCallback callback)
	{
		God.connection.postUrl(Connection.swipe2Url + endpoint, form, (data, success) =>
		{
			cloudConnected = success;
			if (callback != null)
				callback(data, success);
		});
	}

	/// <summary>
	/// Events, campaigns, missions and interstitial rules; sends the hashes of what is saved so the
	/// server leaves out the campaigns already held.
	/// </summary>
	public static void getInitData(Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("he", God.gameStates.getEventsHash());
		form.Add("hc", God.gameStates.getArcadeHash());
		form.Add("hm", God.gameStates.getMisionsHash());
		form.Add("hi", God.gameStates.getInterstitialsHash());
		post("init_data.php", form, callback);
	}

	public static void getDailyData(Connection.GeneralCallback callback)
	{
		post("daily_data.php", newForm(), callback);
	}

	/// <summary>
	/// Sends the user as it is saved.
	/// </summary>
	public static void updateUserData(Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("data", God.gameStates.GetAsString(God.usuari));
		post("update_user.php", form, callback);
	}

	/// <summary>
	/// Those of the Facebook friends (ids joined by commas) who play, as DataFriends.
	/// </summary>
	public static void getFriends(string facebookIds, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("friends", facebookIds);
		post("friends.php", form, callback);
	}

	public static void achieveDailyMission(string missionId, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("mission", missionId);
		post("achieve_daily_mission.php", form, callback);
	}

	public static void getRanking(string eventId, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("event", eventId);
		post("ranking.php", form, callback);
	}

	/// <summary>
	/// An event match's score, added to the user's total in the event's ranking.
	/// </summary>
	public static void sendEventScore(string eventId, string score, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("event", eventId);
		form.Add("score", score);
		post("event_score.php", form, callback);
	}

	public static void getFullRanking(string rankingId, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("ranking", rankingId);
		post("full_ranking.php", form, callback);
	}

	public static void deleteMessage(string messageId, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("id", messageId);
		post("delete_message.php", form, callback);
	}

	public static void getMultiList(Connection.GeneralCallback callback)
	{
		post("multi_list.php", newForm(), callback);
	}

	/// <summary>
	/// A new challenge to a friend: the score to beat and the match to play, as JSON.
	/// </summary>
	public static void newMatchFriend(string friendId, string level, string score, string matchData, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("friend", friendId);
		form.Add("level", level);
		form.Add("score", score);
		form.Add("match", matchData);
		post("new_match_friend.php", form, callback);
	}

	public static void respondFriendMatch(string idMultiplayer, string score, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("id", idMultiplayer);
		form.Add("score", score);
		post("respond_friend_match.php", form, callback);
	}

	public static void sendMultiChallenge(string level, string rank, string partidoId, string res1, string res2, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("level", level);
		form.Add("rank", rank);
		form.Add("partido", partidoId);
		form.Add("res1", res1);
		form.Add("res2", res2);
		post("send_multi_challenge.php", form, callback);
	}

	/// <summary>
	/// Reminds the rival of a pending friend match.
	/// </summary>
	public static void friendMatchCall(string idMultiplayer, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("id", idMultiplayer);
		post("friend_match_call.php", form, callback);
	}

	public static void deleteMultiplayer(string idMultiplayer, Connection.GeneralCallback callback)
	{
		Dictionary<string, string> form = newForm();
		form.Add("id", idMultiplayer);
		post("delete_multiplayer.php", form, callback);
	}
}
