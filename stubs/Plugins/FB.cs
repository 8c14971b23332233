// Stand-in of the Facebook SDK (class FB): no Facebook here, so never logged in; login, app requests
// and Graph API calls answer their callbacks with an error.
using Facebook;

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

	public static bool IsLoggedIn { get { return false; } }

	public static string UserId { get { return string.Empty; } }

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
	}

	public static void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
	}
}
