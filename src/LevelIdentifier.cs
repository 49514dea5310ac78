namespace CommonAnalytics
{
    /// <summary>
    /// Base of Level, as the analytics package identifies levels.
    /// </summary>
    [System.Serializable]
    public class LevelIdentifier
    {
    }
}
