using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept singleton (Loading scene) holding each level's stars and lock state and each pack's lock
/// state for the map; GamePrefs.loadLevelsPref fills them from the saved preferences.
/// </summary>
public class LevelsManagerPrefab : MonoBehaviour
{
    [System.Serializable]
    public class Info
    {
        public int Stars;
        public bool Unlocked;
    }

    public int levelCount = 100;
    // One pack is one map segment of levelCount / packCount levels.
    public int packCount = 10;

    // levelCount + 1 entries: a win unlocks the entry after the level won, the last level too.
    public List<Info> levels = new List<Info>();
    public List<Info> packs = new List<Info>();

    private static LevelsManagerPrefab _instance;
    public static LevelsManagerPrefab Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<LevelsManagerPrefab>();
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public Info getLevelInfo(int i)
    {
        return levels[i];
    }

    public Info getPackInfo(int i)
    {
        return packs[i];
    }
}
