/*
 * Stores float, int, bool and string values in Unity PlayerPrefs under the uppercase hex MD5
 * digest of the caller's key, with each value turned into text and encrypted by DESEncryption with
 * a caller-supplied password. Getters hash the key the same way, decrypt, then parse the text
 * back; the overloads with a default check HasKey first and skip the lookup when the key is
 * absent. Three in-memory dictionaries remember the last float, int and string set per plain key,
 * and isSaved is cleared only when a setter records a new or changed value, so Save flushes to
 * disk only after real changes.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public static class SecurePlayerPrefs
{
	public static void DeleteAll()
	{
		// PlayerPrefs.DeleteAll removes every stored key, including ones not written through this
		// class; clearing isSaved makes the next Save flush that deletion.
		PlayerPrefs.DeleteAll();
		
		floats.Clear();
		ints.Clear();
		strings.Clear();
		
		isSaved = false;
	}
	
	
	public static void SetFloat(string key, float value, string password)
	{
		DESEncryption encryptionMethod = new DESEncryption();
		// Hashing the key means HasKey and every getter must hash identically to find the entry;
		// any key becomes a 32-character hex name.
		string newKey = GenerateMD5(key);
		
		string newValue = encryptionMethod.Encrypt(value.ToString(), password);
		
		PlayerPrefs.SetString(newKey, newValue);
		
		// The write to PlayerPrefs above happens regardless; this branch only decides whether
		// isSaved is cleared, so setting 2.5 twice leaves isSaved as it was after the first call.
		if(!floats.ContainsKey(key))
		{
			floats.Add(key, value);
			isSaved = false;
		}
		else if(floats[key] != value)
		{
			floats[key] = value;
			isSaved = false;
		}
	}
	
	public static float GetFloat(string key, string password)
	{
		string newKey = GenerateMD5(key);
		
		if (PlayerPrefs.HasKey(newKey))
		{
			DESEncryption decryptionMethod = new DESEncryption();
			string value = PlayerPrefs.GetString(newKey);
			string decryptedValue;
			decryptionMethod.TryDecrypt(value, password, out decryptedValue);
			
			return float.Parse(decryptedValue);
		}
		else
		{
			// A missing key logs an error and returns -1, which looks the same as a stored -1; the
			// overload with a default avoids both.
			Debug.LogError(string.Format("key: {0} not available!", key));
			return -1;
		}
	}
	
	public static float GetFloat(string key, float defaultValue, string password)
	{
		// Checking HasKey first means a missing key returns defaultValue without logging an error.
		if(HasKey(key))
		{
			return GetFloat(key, password);
		}

		return defaultValue;
	}
	
	
	public static void SetInt(string key, int value, string password)
	{
		DESEncryption encryptionMethod = new DESEncryption();
		string newKey = GenerateMD5(key);
		
		string newValue = encryptionMethod.Encrypt(value.ToString(), password);
		
		PlayerPrefs.SetString(newKey, newValue);
		
		if(!ints.ContainsKey(key))
		{
			ints.Add(key, value);
			isSaved = false;
		}
		else if(ints[key] != value)
		{
			ints[key] = value;
			isSaved = false;
		}
	}
	
	public static int GetInt(string key, string password)
	{
		string newKey = GenerateMD5(key);
		
		if (PlayerPrefs.HasKey(newKey))
		{
			DESEncryption decryptionMethod = new DESEncryption();
			string value = PlayerPrefs.GetString(newKey);
			string decryptedValue;
			decryptionMethod.TryDecrypt(value, password, out decryptedValue);
			
			return int.Parse(decryptedValue);
		}
		else
		{
			Debug.LogError(string.Format("key: {0} not available!", key));
			return -1;
		}
	}
	
	public static int GetInt(string key, int defaultValue, string password)
	{
		if(HasKey(key))
		{
			return GetInt(key, password);
		}

		return defaultValue;
	}
	
	
	public static void SetBool(string key, bool value, string password)
	{
		DESEncryption encryptionMethod = new DESEncryption();
		string newKey = GenerateMD5(key);
		
		string newValue = encryptionMethod.Encrypt(value.ToString(), password);
		
		PlayerPrefs.SetString(newKey, newValue);
		// Bools have no cache dictionary, so every SetBool clears isSaved even when the value is
		// unchanged.
		isSaved = false;
	}
	
	public static bool GetBool(string key, string password)
	{
		string newKey = GenerateMD5(key);
		
		if (PlayerPrefs.HasKey(newKey))
		{
			DESEncryption decryptionMethod = new DESEncryption();
			string value = PlayerPrefs.GetString(newKey);
			string decryptedValue;
			decryptionMethod.TryDecrypt(value, password, out decryptedValue);
			
			return bool.Parse(decryptedValue);
		}
		else
		{
			// Unlike the other getters, a missing bool logs a warning, not an error, and returns
			// false.
			Debug.LogWarning("WARNING! No key in SecurePlayerPrefs!");
			return false;
		}
	}
	
	public static bool GetBool(string key, bool defaultValue, string password)
	{
		if(HasKey(key))
		{
			return GetBool(key, password);
		}

		return defaultValue;
	}
	
	
	public static void SetString(string key, string value, string password)
	{
		DESEncryption encryptionMethod = new DESEncryption();
		string newKey = GenerateMD5(key);
		
		string newValue = encryptionMethod.Encrypt(value, password);
		
		PlayerPrefs.SetString(newKey, newValue);
		
		if(!strings.ContainsKey(key))
		{
			strings.Add(key, value);
			isSaved = false;
		}
		else if(!string.Equals(strings[key],value))
		{
			strings[key] = value;
			isSaved = false;
		}
	}
	
	public static string GetString(string key, string password)
	{
		string newKey = GenerateMD5(key);
		
		if (PlayerPrefs.HasKey(newKey))
		{
			DESEncryption decryptionMethod = new DESEncryption();
			string value = PlayerPrefs.GetString(newKey);
			string decryptedValue;
			decryptionMethod.TryDecrypt(value, password, out decryptedValue);
			
			return decryptedValue;
		}
		else
		{
			Debug.LogError(string.Format("key: {0} not available!", key));
			return string.Empty;
		}
	}
	
	public static string GetString(string key, string defaultValue, string password)
	{
		if(HasKey(key))
		{
			return GetString(key, password);
		}

		return defaultValue;
	}
	
	
	public static void Save()
	{
		// When isSaved is already true, PlayerPrefs.Save is skipped; PlayerPrefs writes made
		// outside this class do not clear the flag.
		if(!isSaved)
		{
			PlayerPrefs.Save();
			isSaved = true;
		}
	}

	public static bool HasKey(string key)
	{
		string newKey = GenerateMD5(key);
		return PlayerPrefs.HasKey(newKey);
	}
	
	
	/// <summary>
	/// Keyed by the plain, unhashed key; these caches only feed change detection and are never read
	/// by the getters.
	/// </summary>
	private static Dictionary<string, float> floats = new Dictionary<string, float>();
	private static Dictionary<string, int> ints = new Dictionary<string, int>();
	private static Dictionary<string, string> strings = new Dictionary<string, string>();
	
	/// <summary>
	/// Starts true so a Save before any setter call does nothing.
	/// </summary>
	private static bool isSaved = true;


	private static string GenerateMD5(string text)
	{
		MD5 md5 = MD5.Create();
		
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		StringBuilder stringBuilder = new StringBuilder();
		
		for(int i=0; i<hashBytes.Length; i++)
		{
			// Each of the 16 digest bytes becomes two uppercase hex digits, e.g. byte 10 gives
			// "0A", giving 32 characters in all.
			stringBuilder.Append(hashBytes[i].ToString("X2"));
		}
		
		return stringBuilder.ToString();
	}
}
