using UnityEngine;

// Storage under Prefs: each value goes into PlayerPrefs under the same key, unencrypted,
// so the keys the game also reads and writes with PlayerPrefs directly (type_skin, num_skin,
// pos_selected, isBuy-pos_N, daySevenDays, PrefsList ...) agree. A bool is kept as int 0/1.
public static class PrefsCrypt
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) != 0;
	}
}
