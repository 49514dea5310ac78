// Stand-in for the analytics service's ask-for-rate events: each logs what it would report.
namespace CommonAnalytics
{
    public static class Analytics
    {
        public static void ShowAsk4RateHome() { UnityEngine.Debug.Log("Analytics.ShowAsk4RateHome"); }
        public static void ShowAsk4RateIngame() { UnityEngine.Debug.Log("Analytics.ShowAsk4RateIngame"); }
        public static void Ask4RateYes() { UnityEngine.Debug.Log("Analytics.Ask4RateYes"); }
        public static void Ask4RateNo() { UnityEngine.Debug.Log("Analytics.Ask4RateNo"); }
    }
}
