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
        LevelsManagerPrefab manager = LevelsManagerPrefab.Instance;
        int unlocked = Globals.I.level_unlocked.val;
        manager.levels.Clear();
        for (int i = 0; i <= manager.levelCount; i++)
            manager.levels.Add(new LevelsManagerPrefab.Info { Stars = Globals.I.stars_prefs[i], Unlocked = i <= unlocked });
        manager.packs.Clear();
        for (int i = 0; i < manager.packCount; i++)
            manager.packs.Add(new LevelsManagerPrefab.Info { Unlocked = i * manager.levelCount / manager.packCount <= unlocked });
    }
}
