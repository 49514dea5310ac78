// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): no ad network here.
// Test switch: Advertisement.ready (false by default) — an ad is ready only while a test sets it true.
// Showing a video while ready reports ShowResult.Finished to the callback at once; otherwise Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready;

        public static bool IsReady() { return ready; }

        public static void Show(ShowOptions options)
        {
            Debug.Log("Advertisement.Show" + (ready ? "" : " (not ready)"));
            options.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
