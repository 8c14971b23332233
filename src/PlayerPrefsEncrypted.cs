/*
 * Stores PlayerPrefs values encrypted with EncDec under their plain key names and decrypts them on
 * read. Ints are kept as their decimal text, and a missing key returns the caller's default.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs with the values stored encrypted, under their own key names.
/// </summary>
public static class PlayerPrefsEncrypted
{
	const string PREFS_KEY = "PREFS_KEY_PLACEHOLDER";

	public static int GetInt(string key, int defaultValue)
	{
		string value = GetString(key, null);
		if (value == null)
			return defaultValue;
		// A missing key never reaches int.Parse, because GetString returns the null default first;
		// a stored value that is not a whole number makes int.Parse throw.
		return int.Parse(value);
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static string GetString(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		return EncDec.Decrypt(PlayerPrefs.GetString(key), PREFS_KEY);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, EncDec.Encrypt(value, PREFS_KEY));
	}
}
