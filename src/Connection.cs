using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// HTTP access to the game server and to remote images. Lives on God's child object
/// "connection" (God.connection).
/// </summary>
public class Connection : MonoBehaviour
{
	public delegate void GeneralCallback(string data, bool success);
	public delegate void ImageFetchCallback(Texture2D tex, bool success);

	/// <summary>
	/// Base address of the game server, ending in "/": the setting GAME_SERVER_URL, else the
	/// server stand-in on this machine (GAME_SERVER_PORT, 8787 when unset).
	/// </summary>
	public static string swipe2Url = defaultServerUrl();

	static string defaultServerUrl()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (!string.IsNullOrEmpty(url))
			return url.EndsWith("/") ? url : url + "/";
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		return "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8787" : port) + "/";
	}

	/// <summary>
	/// MD5 of the text's UTF-8 bytes, as 32 lowercase hex digits.
	/// </summary>
	public static string Md5Sum(string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		byte[] hashBytes;
		using (MD5 md5 = MD5.Create())
		{
			hashBytes = md5.ComputeHash(bytes);
		}

		string hashString = string.Empty;
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// POSTs the fields as a form; the callback gets the reply text, or an empty text with success
	/// false when the request fails.
	/// </summary>
	public void postUrl(string url, Dictionary<string, string> form, GeneralCallback callback)
	{
		StartCoroutine(postUrlAsync(url, form, callback));
	}

	private IEnumerator postUrlAsync(string url, Dictionary<string, string> data, GeneralCallback callback)
	{
		WWWForm pars = new WWWForm();
		if (data != null)
		{
			foreach (string key in data.Keys)
			{
				pars.AddField(key, data[key]);
			}
		}

		WWW connector = new WWW(url, pars);
		yield return connector;

		string text = string.Empty;
		bool success = string.IsNullOrEmpty(connector.error);
		if (success)
		{
			text = connector.text;
		}
		connector.Dispose();

		if (callback != null)
		{
			callback(text, success);
		}
	}

	/// <summary>
	/// Gives the image at url: from the image cache (memory, then disk) when it holds it, else
	/// downloaded and put in the cache. On failure the callback gets null and false.
	/// </summary>
	public void fetchImage(string url, ImageFetchCallback callback)
	{
		if (God.images.has(url))
		{
			Texture2D cached = God.images.get(url);
			if (callback != null)
				callback(cached, true);
			return;
		}
		StartCoroutine(fetchImageAsync(url, callback));
	}

	private IEnumerator fetchImageAsync(string url, ImageFetchCallback callback)
	{
		WWW connector = new WWW(url);
		yield return connector;

		Texture2D tex = null;
		bool success = string.IsNullOrEmpty(connector.error);
		if (success)
		{
			tex = connector.texture;
			God.images.set(url, tex);
		}
		connector.Dispose();

		if (callback != null)
		{
			callback(tex, success);
		}
	}
}
