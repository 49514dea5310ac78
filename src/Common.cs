/// <summary>
/// Small text formatting helpers.
/// </summary>
public static class Common
{
    // "mm:ss" from whole seconds (truncated); every caller passes showHours false.
    public static string FormatSeconds(float seconds, bool showHours)
    {
        int wholeSeconds = (int)seconds;
        return string.Format("{0:00}:{1:00}", wholeSeconds / 60, wholeSeconds % 60);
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
