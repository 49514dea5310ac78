using UnityEngine;

/// <summary>
/// String preferences kept in PlayerPrefs.
/// </summary>
public static class SecurePrefs
{
    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
