using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localised texts by key, with named placeholders, and number formatting.
/// </summary>
public static class LocaleManager
{
	public static bool isTestMode;

	/// <summary>
	/// The text for literal; replacements come in name, value pairs.
	/// </summary>
	public static string getLiteral(string literal, params string[] replacements)
	{
		throw new System.NotImplementedException();
	}

	public static string getLiteral(string literal, Dictionary<string, string> replacements)
	{
		throw new System.NotImplementedException();
	}

	public static string formatNumber(int number)
	{
		throw new System.NotImplementedException();
	}
}
