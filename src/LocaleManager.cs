using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Localised texts by key, with named placeholders, and number formatting. The texts come from the
/// literals file in Resources (a JSON object of key and text); a placeholder is written {name} in a
/// text and is replaced by the value given under that name.
/// </summary>
public static class LocaleManager
{
	/// <summary>
	/// In test mode a key with no text in the literals file is logged.
	/// </summary>
	public static bool isTestMode;

	private const string LITERALS_FILE = "literals";

	private static Dictionary<string, string> literals;

	/// <summary>
	/// The text for literal; replacements come in name, value pairs. An unknown key gives the key
	/// back.
	/// </summary>
	public static string getLiteral(string literal, params string[] replacements)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		for (int i = 0; i + 1 < replacements.Length; i += 2)
		{
			values[replacements[i]] = replacements[i + 1];
		}
		return getLiteral(literal, values);
	}

	public static string getLiteral(string literal, Dictionary<string, string> replacements)
	{
		if (literals == null)
		{
			literals = JsonConvert.DeserializeObject<Dictionary<string, string>>(GameStates.GetTextFile(LITERALS_FILE));
		}

		string text;
		if (literal == null || !literals.TryGetValue(literal, out text))
		{
			if (isTestMode)
				Debug.LogWarning("LocaleManager: no text for key " + literal);
			text = literal;
		}

		if (text != null && replacements != null)
		{
			foreach (KeyValuePair<string, string> pair in replacements)
			{
				text = text.Replace("{" + pair.Key + "}", pair.Value);
			}
		}
		return text;
	}

	/// <summary>
	/// The number with thousands separators, e.g. 2800 gives "2,800".
	/// </summary>
	public static string formatNumber(int number)
	{
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}
}
