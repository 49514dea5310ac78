using System;

namespace CommonAnalytics
{
    /// <summary>
    /// Lives come back one per interval, counted from Globals.LastLifeRequest.
    /// </summary>
    public static class LivesManager
    {
        public const double secondsPerLife = 20 * 60;

        public static void setLastLifeRequestNow()
        {
            Globals.I.LastLifeRequest.val = DateTime.Now;
        }

        /// <summary>
        /// Credits one life per whole interval passed since the stamp (up to maxLives) and moves
        /// the stamp on by those intervals; returns the "mm:ss" left to the next life.
        /// </summary>
        public static string GetTimerNextLife()
        {
            int lives = BonusManager.GetItemBalance("lives");
            int max = BonusManager.Instance.maxLives;
            if (lives >= max)
                return TextManager.translate["res_lives_full"];

            DateTime stamp = Globals.I.LastLifeRequest.val;
            double passed = (DateTime.Now - stamp).TotalSeconds;
            long intervals = (long)(passed / secondsPerLife);
            if (intervals > 0)
            {
                BonusManager.GiveItem("lives", (int)Math.Min(intervals, max - lives));
                Globals.I.LastLifeRequest.val = stamp.AddSeconds(intervals * secondsPerLife);
                passed -= intervals * secondsPerLife;
            }
            return Common.FormatSeconds((float)(secondsPerLife - passed), false);
        }
    }
}
