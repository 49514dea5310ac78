using System;
using UnityEngine;

/// <summary>
/// Bools kept in PlayerPrefs as 0 or 1, element i under key + i.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayBool
{
    public string key;
    public bool defaultValue;

    public bool this[int i]
    {
        get { return PlayerPrefs.GetInt(key + i, defaultValue ? 1 : 0) != 0; }
        set { PlayerPrefs.SetInt(key + i, value ? 1 : 0); }
    }
}
