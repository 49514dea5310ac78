/// <summary>
/// Reads the saved level progress into LevelsManagerPrefab.
/// </summary>
public class GamePrefs
{
    private static GamePrefs instance = null;
    public static GamePrefs Instance
    {
        get
        {
            if (instance == null)
                instance = new GamePrefs();
            return instance;
        }
    }

    /// <summary>
    /// Level i (0-based) is unlocked up to Globals.level_unlocked (the levels won so far), and a
    /// pack once its first level is.
    /// </summary>
    public void loadLevelsPref()
    {
        LevelsManagerPrefab m = LevelsManagerPrefab.Instance;
        int unlocked = Globals.I.level_unlocked.val;
        m.levels.Clear();
        for (int i = 0; i <= m.levelCount; i++)
            m.levels.Add(new LevelsManagerPrefab.Info { Stars = Globals.I.stars_prefs[i], Unlocked = i <= unlocked });
        m.packs.Clear();
        for (int i = 0; i < m.packCount; i++)
            m.packs.Add(new LevelsManagerPrefab.Info { Unlocked = i * m.levelCount / m.packCount <= unlocked });
    }
}
