using System;
using UnityEngine;

/// <summary>
/// A DateTime kept in PlayerPrefs under key as its ticks; DateTime.MinValue until first set.
/// </summary>
[Serializable]
public class PlayerPreferenceDateTime
{
    public string key;

    public DateTime val
    {
        get { return PlayerPrefs.HasKey(key) ? new DateTime(long.Parse(PlayerPrefs.GetString(key))) : DateTime.MinValue; }
        set { PlayerPrefs.SetString(key, value.Ticks.ToString()); }
    }
}
