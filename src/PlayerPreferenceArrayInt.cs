using System;
using UnityEngine;

/// <summary>
/// Ints kept in PlayerPrefs, element i under key + i.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayInt
{
    public string key;
    public int defaultValue;

    public int this[int i]
    {
        get { return PlayerPrefs.GetInt(key + i, defaultValue); }
        set { PlayerPrefs.SetInt(key + i, value); }
    }
}
