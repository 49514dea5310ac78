using System;

/// <summary>
/// The purchase log's preference; nothing reads it.
/// </summary>
[Serializable]
public class PlayerPreferenceTransaction
{
}
