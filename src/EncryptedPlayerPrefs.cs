using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs strings kept under the hash of their key, their values unreadable at a glance.
/// </summary>
public class EncryptedPlayerPrefs
{
	/// <summary>
	/// The MD5 digest of the text, in lower-case hex.
	/// </summary>
	public static string Md5(string text)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}

	public static string GetString(string key)
	{
		string stored = PlayerPrefs.GetString(Md5(key));
		return Encoding.UTF8.GetString(Convert.FromBase64String(stored));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(Md5(key), Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
	}
}
