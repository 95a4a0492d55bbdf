// Stand-in for CryptoPlayerPrefs: the same calls kept in PlayerPrefs under the same key names (no encryption, no secret).
using UnityEngine;

public static class CryptoPlayerPrefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}
