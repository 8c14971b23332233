using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Encryption and checksums for the bundled data files and the saved state.
/// </summary>
public static class EncDec
{
	/// <summary>
	/// AES (ECB, PKCS7) with the MD5 of the key as its 128-bit key, as Base64. The same text and key
	/// always give the same result, and even an empty text gives 24 characters.
	/// </summary>
	public static string Encrypt(string text, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = md5(key);
			byte[] result = aes.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7);
			return Convert.ToBase64String(result);
		}
	}

	/// <summary>
	/// Gives back the text that Encrypt encrypted with the same key.
	/// </summary>
	public static string Decrypt(string text, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = md5(key);
			byte[] result = aes.DecryptEcb(Convert.FromBase64String(text), PaddingMode.PKCS7);
			return Encoding.UTF8.GetString(result);
		}
	}

	/// <summary>
	/// The MD5 digest of the text as 32 upper-case hex characters.
	/// </summary>
	public static string CheckSum(string text)
	{
		return Convert.ToHexString(md5(text));
	}

	static byte[] md5(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
	}
}
