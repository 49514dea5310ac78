/// <summary>
/// Small text formatting helpers.
/// </summary>
public static class Common
{
    // "mm:ss" from whole seconds (truncated); with showHours "hh:mm:ss".
    public static string FormatSeconds(float seconds, bool showHours)
    {
        int t = (int)seconds;
        if (showHours)
            return string.Format("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60);
        return string.Format("{0:00}:{1:00}", t / 60, t % 60);
    }

    public static string int2String0000(int i)
    {
        return i.ToString("0000");
    }

    public static string int2String00(int i)
    {
        return i.ToString("00");
    }
}
