using System;
using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under key as 0 or 1.
/// </summary>
[Serializable]
public class PlayerPreferenceBool
{
    public string key;
    public bool defaultValue;

    public bool val
    {
        get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
