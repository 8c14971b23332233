using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HTTP access to the game server and to remote images. Lives on God's child object
/// "connection" (God.connection).
/// </summary>
public class Connection : MonoBehaviour
{
	public delegate void GeneralCallback(string data, bool success);
	public delegate void ImageFetchCallback(Texture2D tex, bool success);

	/// <summary>
	/// Base address of the game server.
	/// </summary>
	public static string swipe2Url;

	public static string Md5Sum(string text)
	{
		throw new System.NotImplementedException();
	}

	public void postUrl(string url, Dictionary<string, string> form, GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public void fetchImage(string url, ImageFetchCallback callback)
	{
		throw new System.NotImplementedException();
	}
}
