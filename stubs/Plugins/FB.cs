// Stand-in of the Facebook SDK (class FB): no Facebook here, so never logged in; login, app requests
// and Graph API calls answer their callbacks with an error. Only a test's own call to AnswerLoggedIn
// makes the logins that follow answer logged in as its user, whose friends "/me/friends" then lists.
using System.Linq;
using Facebook;
using Newtonsoft.Json;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);

// The answer of an SDK call: Error is null on success, Text holds the reply.
public class FBResult
{
	public string Error;
	public string Text;

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	const string NotLoggedIn = "Not logged in: Facebook is not available here";

	static string answerUser;
	static string[] answerFriends = new string[0];
	static bool loggedIn;

	// For tests: the user id (null: not logged in) and friends' ids that the logins that follow
	// answer with.
	public static void AnswerLoggedIn(string userId, params string[] friendIds)
	{
		answerUser = userId;
		answerFriends = friendIds;
		loggedIn = false;
	}

	public static bool IsLoggedIn { get { return loggedIn; } }

	public static string UserId { get { return loggedIn ? answerUser : string.Empty; } }

	public static void Login(string scope, FacebookDelegate callback)
	{
		loggedIn = answerUser != null;
		if (callback != null) callback(loggedIn ? new FBResult(string.Empty, null) : new FBResult(string.Empty, NotLoggedIn));
	}

	public static void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
	}

	// Of the Graph API, only the friends of a logged in user, as {"data":[{"id":...}]}.
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (callback == null) return;
		if (loggedIn && query == "/me/friends" && method == HttpMethod.GET)
			callback(new FBResult(JsonConvert.SerializeObject(new { data = answerFriends.Select(id => new { id }) }), null));
		else
			callback(new FBResult(string.Empty, NotLoggedIn));
	}
}
