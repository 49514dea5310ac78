using System;
using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under key; key and defaultValue are set in the inspector.
/// </summary>
[Serializable]
public class PlayerPreference
{
    public string key;
    public int defaultValue;

    public int val
    {
        get { return PlayerPrefs.GetInt(key, defaultValue); }
        set { PlayerPrefs.SetInt(key, value); }
    }
}
