// Stand-in of the Facebook SDK (class FB): no Facebook here, so never logged in.
public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
}
