/*
 * Holds shared game state in one lazily created instance and tracks how many rewarded videos the
 * player may still watch. The continue-game quota is an in-memory counter for the session. The
 * coin and life quotas store a window-start timestamp and a view count in SecurePrefs, so they
 * survive restarts. Callers check a can method before offering a video and call the matching watch
 * method afterwards. That watch method re-reads the count through the count method and stores it
 * plus one.
 */
using System;
using System.Globalization;
using UnityEngine;

[ExecuteInEditMode]
public class GlobalManager
{
    public int currentLevelIdx = -1;
    public int tmpLastYouWinStars = 3;
    public string DialogMessagePopupText = string.Empty;

    private static GlobalManager instance = null;
    [ExecuteInEditMode]
    public static GlobalManager Instance
    {
        get
        {
            // Created on first access; every later access returns this same object.
            if (instance == null)
            {
                instance = new GlobalManager();
            }
            return instance;
        }
    }


    /** MONETISATION **/
    //Continue Game mit Video

    int currentEndGameContinueVideoAdsBySession = 0;
    /// <summary>
    /// Compared against the session counter by canWatchVideoToContinueGame.
    /// </summary>
    public int maxEndGameContinueVideoAdsBySession = 10;
    public int maxEndGameContinueVideoAdsByGame = 1;

    //Buy 1 Coin mit Video
    int currentBuyCoinVideoAdsByDay = 0;
    public int maxBuyCoinVideoAdsByDay = 10;

    //Buy 1 Life mit Video
    int currentBuyLifeVideoAdsByDay = 0;
    public int maxBuyLifeVideoAdsByDay = 3;

    public void SetPause(bool paused) { }

    //Coin Monetisation
    public int coinByWinLevel = 1;

    public void watchVideoToContinueGame()
    {
        // Nothing in this class lowers this counter, so it lasts as long as the instance.
        currentEndGameContinueVideoAdsBySession++;
    }
    public bool canWatchVideoToContinueGame()
    {
        if (currentEndGameContinueVideoAdsBySession < maxEndGameContinueVideoAdsBySession)
        {
            return true;
        }
        return false;
    }

    public int countBuyCoinVideoAdsLastDay()
    {

        // With no stored timestamp the default is two days ago, so the first call on a fresh
        // install takes the reset branch and stamps the current time. The invariant culture
        // matches how the timestamp is written below.
        DateTime lastTime = DateTime.Parse(
                SecurePrefs.GetString("BuyCoinVideoAdsByDay", (DateTime.Now.AddDays(-2)).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture
                );
        // The window is 23 hours from its stored start, not a calendar day. For a stamp at 10:00,
        // a call at 08:00 next day (22 h) reads the stored count, and one at 09:30 (23.5 h) resets
        // it.
        if (lastTime.AddHours(23) > DateTime.Now)
        {
            currentBuyCoinVideoAdsByDay = Int32.Parse(SecurePrefs.GetString("BuyCoinVideoAdsByDayCount", "0"));
        }
        else
        {
            // Expired window: zero the count and open a new window now. The timestamp moves only
            // here, so it marks the window's start, not the last view.
            currentBuyCoinVideoAdsByDay = 0;
            SecurePrefs.SetString("BuyCoinVideoAdsByDayCount", "0");
            SecurePrefs.SetString("BuyCoinVideoAdsByDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        return currentBuyCoinVideoAdsByDay;
    }
    public bool canBuyCoinVideoAdsLastDay()
    {
        if (countBuyCoinVideoAdsLastDay() < maxBuyCoinVideoAdsByDay)
        {
            return true;
        }
        return false;
    }
    public void watchBuyCoinVideoAdsLastDay()
    {

        // Reading through the count method first means a view after the window expired starts a
        // new window and stores 1.
        SecurePrefs.SetString("BuyCoinVideoAdsByDayCount", (countBuyCoinVideoAdsLastDay() + 1).ToString());
    }



    public int countBuyLifeVideoAdsLastDay()
    {

        DateTime lastTime = DateTime.Parse(
                SecurePrefs.GetString("BuyLifeVideoAdsByDay", (DateTime.Now.AddDays(-2)).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture
                );
        // Same 23-hour window as the coin quota, with separate keys.
        if (lastTime.AddHours(23) > DateTime.Now)
        {
            currentBuyLifeVideoAdsByDay = Int32.Parse(SecurePrefs.GetString("BuyLifeVideoAdsByDayCount", "0"));
        }
        else
        {
            currentBuyLifeVideoAdsByDay = 0;
            SecurePrefs.SetString("BuyLifeVideoAdsByDayCount", "0");
            SecurePrefs.SetString("BuyLifeVideoAdsByDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        return currentBuyLifeVideoAdsByDay;
    }
    public bool canBuyLifeVideoAdsByDay()
    {
        if (countBuyLifeVideoAdsLastDay() < maxBuyLifeVideoAdsByDay)
        {
            return true;
        }
        return false;
    }
    public void watchBuyLifeVideoAdsByDay()
    {

        // As with coins, an expired window is reset before the increment, so the stored count
        // becomes 1.
        SecurePrefs.SetString("BuyLifeVideoAdsByDayCount", (countBuyLifeVideoAdsLastDay() + 1).ToString());
    }

    /** END MONETISATION **/
}
