using UnityEngine;

/// <summary>
/// Encryption and checksums for the bundled data files and the saved state.
/// </summary>
public static class EncDec
{
	public static string Encrypt(string text, string key)
	{
		throw new System.NotImplementedException();
	}

	public static string CheckSum(string text)
	{
		throw new System.NotImplementedException();
	}
}
