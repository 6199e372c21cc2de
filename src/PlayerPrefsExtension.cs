/*
 * Stores a bool in PlayerPrefs as the int 1 or 0 under the given key.
 */
using UnityEngine;

public static class PlayerPrefsExtension
{
    public static void SetBool(this PlayerPrefs pp, string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(this PlayerPrefs pp, string key, bool defaultValue = false)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        // Any stored int other than 1 reads as false; a missing key returns defaultValue instead.
        return PlayerPrefs.GetInt(key) == 1;
    }
}
