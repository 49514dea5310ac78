/*
 * Drives the home screen, mode menu, level map, launcher, shop, custom and versus setup, gift,
 * lives and video-reward features through scripted taps, keys and waits, checking the rendered
 * panel text, saved prefs and the call log. Every test begins with Play.Start, whose arguments
 * come in name and value pairs that become the starting prefs, and Play.Restart reloads with the
 * prefs as they stand. Play.Do returns a text dump of the screen after its commands, and Play.Log
 * collects plugin, analytics and URL calls across a test. Tests that set Advertisement.ready or
 * CultureInfo.CurrentCulture put them back in a finally block, so later tests start without ads
 * and in the original culture.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Builds a level button's object name from a one-based level number: the map part is the
    /// zero-based index divided by ten, the index part is four digits. For example, 11 gives
    /// Map01LevelIdx0010 and 100 gives Map09LevelIdx0099.
    /// </summary>
    static string Lv(int n) { return "Map" + ((n - 1) / 10).ToString("00") + "LevelIdx" + (n - 1).ToString("0000"); }
    /// <summary>
    /// Gives a time stamp the given number of minutes in the past, as a tick count in text, the
    /// form the tests store in LastLifeRequest and lastGift.
    /// </summary>
    static string Ago(double minutes) { return DateTime.Now.AddMinutes(-minutes).Ticks.ToString(); }
    /// <summary>
    /// Maps a one-based level number to the button whose levelIdx is one less; First throws if the
    /// map holds no such button.
    /// </summary>
    static NixLevelButton Button(int n) { return UnityEngine.Object.FindObjectOfType<NixLevelMapOptimizer>().levels.First(b => b.levelIdx == n - 1); }
    /// <summary>
    /// Reads the text of the UI Text component on the named object, for values that must be parsed
    /// as numbers rather than searched in the dump.
    /// </summary>
    static string Text(string name) { return Host.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact] // Home panels, Back (quit panel, home), ask-for-rate after more than 9 visits (yes rates, never stops it), Quit after the click sound, analytics
    public void HomeNavigation()
    {
        // With askHome at 9 the first visit shows no rate prompt, and leaving the home panel and
        // coming back moves the counter to 10, as the assert below checks.
        Assert.DoesNotContain("Ask4Rate:", Play.Start("askHome", 9));
        Assert.Contains("SettingsUI:", Play.Do("tap Settings"));
        Assert.Contains("HomeUI:", Play.Do("tap Back"));
        // Escape on the home panel opens the quit panel in place of home; a second escape closes
        // it again.
        string s = Play.Do("key escape");
        Assert.Contains("[Quit] QUIT", s);
        Assert.DoesNotContain("HomeUI:", s);
        Assert.Contains("HomeUI:", Play.Do("key escape"));
        Assert.Equal(10, Play.Pref("askHome"));
        // At 10 the next launch shows the prompt and resets askHome to 0.
        s = Play.Restart();
        Assert.Contains("DO YOU LIKE CAT CODEBREAKER? PLEASE RATE IT!", s);
        Assert.Equal(0, Play.Pref("askHome"));
        Assert.DoesNotContain("Ask4Rate:", Play.Do("tap RateYes"));
        string log = Play.Log.ToString();
        Assert.Contains("track Home/Settings", log);
        Assert.Contains("PluginScript.rate", log);
        // Never followed by No sets showAsk4Rate to 0, so the later launch with askHome back at 10
        // shows no prompt.
        Play.Start("askHome", 10);
        Play.Do("tap Never", "tap RateNo");
        Assert.Equal(0, Play.Pref("showAsk4Rate"));
        Assert.Contains("Analytics.Ask4RateNo", Play.Log.ToString());
        PlayerPrefs.SetInt("askHome", 10);
        Assert.DoesNotContain("Ask4Rate:", Play.Restart());
        Assert.Contains("QuitUI:", Play.Do("key escape"));
        // Quit is delayed: right after the tap nothing is requested, and only after 0.3 s of
        // running does the quit request appear, leaving time for the click sound.
        Host.Tap("Quit");
        Assert.False(Host.QuitRequested);
        Host.Run(0.3f);
        Assert.True(Host.QuitRequested);
        Assert.Contains("track Home/Quit", Play.Log.ToString());
    }

    [Fact] // The app leaving and coming back: Yes opens the store, which closes the prompt for good; a game pauses
    public void LeavingTheApp()
    {
        // level_unlocked 12 lets the test reach level 11 from the story map further down.
        Play.Start("askHome", 10, "level_unlocked", 12);
        string s = Play.Do("tap RateYes");
        Assert.DoesNotContain("Ask4Rate:", s);
        // Yes in the home prompt opens the store page, and the prompt does not come back even with
        // askHome at 10 again.
        Assert.Contains("OpenURL: market://details?id=com.example.game", Play.Log.ToString());
        PlayerPrefs.SetInt("askHome", 10);
        Assert.DoesNotContain("Ask4Rate:", Play.Restart());
        Play.Do("tap Play", "tap Story", "tap " + Lv(11), "tap Launch");
        Assert.Contains("PausePanel:", Play.Do("key home"));
        // Turning the prompt back on with askGame at 5 makes the in-game AskForRate popup appear
        // once the level is solved.
        PlayerPrefs.SetInt("showAsk4Rate", 1);
        PlayerPrefs.SetInt("askGame", 5);
        Play.Do("tap Resume");
        Assert.Contains("AskForRate:", Play.Guess(Play.Solution()));
        // Yes in the game prompt closes it over the win panel and switches the prompt off again.
        s = Play.Do("tap RateYes");
        Assert.Contains("WinPanel:", s);
        Assert.DoesNotContain("AskForRate:", s);
        Assert.Equal(0, Play.Pref("showAsk4Rate"));
        Play.Level(10);
        // With a popup open over the game, the home key still brings up the pause panel.
        Assert.Contains("PausePanel:", Play.Do("key home")); // a popup open: the game pauses all the same
    }

    [Fact] // First Play → level 1; mode menu panels; returning from custom/versus games opens them
    public void ModeMenu()
    {
        // Fresh prefs: Play goes straight into level 1 of the game scene, skipping every menu.
        Play.Start();
        Play.Do("tap Play");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, Globals.I.level.id);
        // At level_unlocked 5 Play opens the story map directly and the custom mode is not offered
        // yet.
        Play.Start("level_unlocked", 5);
        string s = Play.Do("tap Play");
        Assert.Contains("StoryUI:", s);
        Assert.DoesNotContain("[Custom]", s);
        // At level_unlocked 12 Play shows the mode menu instead, and escape from the story map
        // returns to it.
        Play.Start("level_unlocked", 12);
        s = Play.Do("tap Play");
        Assert.Contains("[Story]", s);
        Assert.DoesNotContain("StoryUI:", s);
        Assert.Contains("StoryUI:", Play.Do("tap Story"));
        Assert.Contains("[Versus]", Play.Do("key escape"));
        Assert.Contains("ShopUI:", Play.Do("tap Shop"));
        Assert.DoesNotContain("ShopUI:", Play.Do("key escape"));
        Play.Do("tap Custom", "tap Launch");
        Assert.Equal("Game", Application.loadedLevelName);
        // Pausing out of a custom game returns to the custom setup panel, and out of a versus game
        // to the versus panel.
        Assert.Contains("FreeUI:", Play.Do("tap Pause", "tap PauseHome"));
        Play.Do("key escape", "tap Versus", "tap Launch", "tap Pause", "tap PauseHome");
        Assert.Contains("VersusUI:", Play.Do("show"));
        Assert.Contains("HomeUI:", Play.Do("key escape", "key escape"));
    }

    [Fact] // 100 levels and buttons; stars and locks; only buttons near the view active; scroll to the current level
    public void LevelMap()
    {
        // level_unlocked counts zero-based, so 50 leaves level 51 open and 52 locked; stars_prefs0
        // and stars_prefs1 are the star counts of levels 1 and 2.
        Play.Start("level_unlocked", 50, "stars_prefs0", 2, "stars_prefs1", 3);
        var map = UnityEngine.Object.FindObjectOfType<NixLevelMapOptimizer>();
        Assert.Equal(100, LevelSetterManager.I.levels.Count);
        Assert.Equal(100, map.levels.Count);
        var b1 = Button(1);
        // Two stars on level 1 fill the first two sprites and leave the third empty.
        Assert.True(b1.Star1Button.sprite == b1.StarFull && b1.Star2Button.sprite == b1.StarFull && b1.Star3Button.sprite == b1.StarEmpty);
        Assert.True(Button(2).Star3Button.sprite == Button(2).StarFull);
        Assert.False(Button(51).isLocked);
        Assert.True(Button(52).isLocked && !Button(52).Star1Button.enabled);
        // Before the map is shown only buttons near the start are active, so level 1 is found and
        // level 50 is not.
        Assert.True(Host.Find(Lv(1)) != null && Host.Find(Lv(50)) == null);
        // Opening the story map scrolls to the unlocked end, which turns level 50 on and level 1
        // off.
        string s = Play.Do("tap Play", "tap Story");
        Assert.Contains("[" + Lv(50) + "] 50", s);
        Assert.DoesNotContain("[" + Lv(1) + "]", s);
        // A locked button opens no launcher.
        Assert.DoesNotContain("Launcher:", Play.Do("tap " + Lv(52)));
        // A normalized position of 1 is the top of the ScrollRect, where level 100 lies; level 50
        // goes inactive.
        Scroll(1);
        s = Play.Do("show");
        Assert.Contains("[" + Lv(100) + "] 100", s);
        Assert.DoesNotContain("[" + Lv(50) + "]", s);
    }

    [Fact] // A level button opens the launcher with its settings; boosters one at a time, charged on launch, none → shop
    public void LevelLauncher()
    {
        // One remove-a-colour and one more-time booster, no remove-a-slot booster.
        Play.Start("level_unlocked", 30, "remove_color_count", 1, "moremove_time_count", 1);
        Play.Do("tap Play", "tap Story");
        string s = Play.Do("tap " + Lv(31));
        Assert.Contains("LevelName: LEVEL 31", s);
        Assert.Contains("Slots: 4", s);
        Assert.Contains("TimeValue: 03:00", s);
        Assert.Contains("[BoostColor] 1 REMOVE A COLOR", s);
        // Choosing a booster hides its amount text; choosing another one deselects the first,
        // which shows its amount again.
        Play.Do("tap BoostColor");
        Assert.False(Host.Find("BoostColor/Amount").GetComponent<UnityEngine.UI.Text>().enabled);
        // The time booster adds a minute, 03:00 to 04:00, and tapping the colour booster again
        // takes it back to 03:00.
        s = Play.Do("tap BoostTime");
        Assert.Contains("TimeValue: 04:00", s);
        Assert.DoesNotContain("ShopUI:", s);
        Assert.True(Host.Find("BoostColor/Amount").GetComponent<UnityEngine.UI.Text>().enabled);
        Assert.Contains("TimeValue: 03:00", Play.Do("tap BoostColor"));
        // With none of that booster left, its button opens the shop instead.
        Assert.Contains("ShopUI:", Play.Do("tap BoostSlot"));
        Play.Do("key escape", "tap Launch");
        Assert.Equal("Game", Application.loadedLevelName);
        // Only the booster still chosen at launch is charged: the colour count drops to 0, the
        // time count stays 1, and the level keeps 180 s, matching 03:00.
        Assert.Equal(180f, Globals.I.level.time);
        Assert.Equal(4, Globals.I.level.colors.Count);
        Assert.Equal(1, Play.Pref("moremove_time_count"));
        Assert.Equal(0, Play.Pref("remove_color_count"));
    }

    [Fact] // Custom game settings kept in the prefs, the price, launch
    public void CustomGame()
    {
        Play.Start("level_unlocked", 12);
        string s = Play.Do("tap Play", "tap Custom");
        // The default custom game costs 5 coins; the taps below change mode, a colour, cats to
        // guess, goal, kid mode and empty slots, raising it to 15.
        Assert.Contains("Price: 5", s);
        Play.Do("tap Enigma", "tap ColorRed", "tap ToGuess", "tap ToGuessPlus", "tap Goal", "tap GoalPlus", "tap Difficulty", "tap KidMode", "tap EmptySlots");
        Assert.Contains("Price: 15", Play.Do("show"));
        // Each setting is written to its pref as soon as it is tapped, before any launch.
        Assert.Equal(1, Play.Pref("custom_mode"));
        Assert.Equal(1, Play.Pref("custom_colors0"));
        Assert.Equal(5, Play.Pref("custom_to_guess"));
        Assert.Equal(2, Play.Pref("custom_goal"));
        Assert.Equal(1, Play.Pref("custom_kidmode"));
        Assert.Equal(1, Play.Pref("custom_withEmpty"));
        // After a restart the custom panel shows the same values and price, read back from those
        // prefs.
        Play.Restart();
        s = Play.Do("tap Play", "tap Custom", "tap ToGuess");
        Assert.Contains("Price: 15", s);
        Assert.Contains("ToGuessValue: 5", s);
        s = Play.Do("tap Launch");
        Assert.Equal("Game", Application.loadedLevelName);
        // Launching uses the saved settings and puts the shown price, 15, in coinsCustom.
        Assert.Contains("Goal: 0/2", s);
        Assert.True(Globals.I.Custom && Globals.I.level.mode == Enums.eMode.Enigma && Globals.I.level.slotsQT == 5 && Globals.I.level.withEmpty);
        Assert.Equal(4, Globals.I.level.colors.Count);
        Assert.Equal(15, Globals.I.coinsCustom);
    }

    [Fact] // With 3 colours and 4 cats duplicates can't be turned off, and the toggle stays on
    public void DuplicatesStayOnWithFewColours()
    {
        Play.Start("level_unlocked", 12);
        // After the Duplicates tap the toggle still reads on and the pref stays 1.
        Assert.Contains("Duplicates: on", Play.Do("tap Play", "tap Custom", "tap Difficulty", "tap Duplicates"));
        Assert.Equal(1, Play.Pref("custom_withDupl"));
    }

    [Fact] // Saved played tries kept on opening, the try limit kept above them, a colour removed below the cats turns duplicates on
    public void CustomRulesHold()
    {
        // custom_enigma_ap holds the saved played tries, 5, and custom_tryLimit the try limit, 8;
        // all four colour prefs start at 1.
        Play.Start("level_unlocked", 12, "custom_mode", 1, "custom_withTry", 1, "custom_enigma_ap", 5, "custom_tryLimit", 8,
            "custom_colors0", 1, "custom_colors1", 1, "custom_colors2", 1, "custom_colors3", 1);
        // Tapping one colour off here sets custom_withDupl to 1, which the Difficulty panel then
        // shows as on.
        Play.Do("tap Play", "tap Custom", "tap ColorRed");
        Assert.Equal(1, Play.Pref("custom_withDupl"));
        Assert.Contains("Duplicates: on", Play.Do("tap Difficulty"));
        // Played tries start from the saved 5 rather than a default, so one minus gives 4.
        Assert.Contains("PlayedTriesValue: 4", Play.Do("tap PlayedTries", "tap PlayedTriesMinus"));
        // Four minuses take the limit from 8 to 4; with the limit at 4 the saved played tries drop
        // to 3, one below it.
        Play.Do("tap TriesLimit", "tap TriesMinus", "tap TriesMinus", "tap TriesMinus");
        Assert.Contains("TriesValue: 4", Play.Do("tap TriesMinus"));
        Assert.Equal(3, Play.Pref("custom_enigma_ap"));
    }

    [Fact] // Versus settings kept in the prefs, launch: player one makes the code
    public void VersusSettings()
    {
        Play.Start("level_unlocked", 12);
        // One minus takes the cats to guess to 3, and turning the time limit on sets
        // versus_withTime.
        Play.Do("tap Play", "tap Versus", "tap ColorRed", "tap ToGuess", "tap ToGuessMinus", "tap TimeLimit", "tap TimeOn");
        Assert.Equal(3, Play.Pref("versus_to_guess"));
        Assert.Equal(1, Play.Pref("versus_colors0"));
        Assert.Equal(1, Play.Pref("versus_withTime"));
        string s = Play.Do("tap Launch");
        Assert.Equal("Game", Application.loadedLevelName);
        // A versus game opens with player 1 entering a code of three empty slots.
        Assert.Contains("Player 1, make a code", s);
        Assert.Contains("Code: _ _ _\n", s);
        Assert.Equal(Enums.eMode.Versus, Globals.I.level.mode);
        Assert.Equal(4, Globals.I.level.colors.Count);
    }

    [Fact] // Shop names, prices and balances; buying with coins; a free coin and a free life by video
    public void Shop()
    {
        // 30 coins, 4 lives and a life stamp one minute old.
        Play.Start("level_unlocked", 30, "coins_count", 30, "Lives_count", 4, "LastLifeRequest", Ago(1));
        string s = Play.Do("tap Play", "tap Shop");
        foreach (string item in new[] { "[BuyHint] 10", "[BuyRemoveColor] 20", "[BuyRemoveSlot] 25", "[BuyMoreMoveTime] 15", "[BuyCoins] Free (off)", "Name: More time or tries" })
            Assert.Contains(item, s);
        // The hint costs 10, taking the balance from 30 to 20.
        s = Play.Do("tap BuyHint");
        Assert.Contains("Coins: 20", s);
        Assert.Equal(1, Play.Pref("hint_count"));
        // The slot remover costs 25, more than the 20 left, so the tap changes neither coins nor
        // the stock.
        Play.Do("tap BuyRemoveSlot");
        Assert.Equal(20, Play.Pref("coins_count"));
        Assert.Equal(0, Play.Pref("remove_slot_count"));
        Advertisement.ready = true;
        try
        {
            // Once an ad is ready, and after a short wait for the buttons to update, the free coin
            // adds 1 and the free life opens a confirm popup that raises lives from 4 to 5.
            Assert.Contains("Coins: 21", Play.Do("wait 0.1", "tap BuyCoins"));
            Assert.Contains("PopRight", Play.Do("tap BuyLives"));
            Assert.Contains("Lives: 5", Play.Do("tap PopRight"));
        }
        finally { Advertisement.ready = false; }
    }

    [Fact] // The free coin's and life's daily counts hold when the phone's language changes
    public void VideoCountsSurviveALanguageChange()
    {
        // Kept so the finally block can restore it.
        var culture = CultureInfo.CurrentCulture;
        var watchBoth = new[] { "tap Play", "tap Shop", "wait 0.1", "tap BuyCoins", "wait 0.1", "tap BuyLives", "tap PopRight" };
        try
        {
            // The daily video counters are stored beside date strings; one video of each kind is
            // watched under en-US, then the app restarts under th-TH, whose calendar numbers years
            // differently, and a second video of each is watched.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Play.Start("level_unlocked", 12, "Lives_count", 3, "LastLifeRequest", Ago(1));
            Advertisement.ready = true;
            Play.Do(watchBoth);
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            Play.Restart();
            Play.Do(watchBoth);
            // Both counts reach 2, showing that the second session went on counting the same day's
            // videos instead of starting over at 1.
            Assert.Equal("2", PlayerPrefs.GetString("BuyCoinVideoAdsByDayCount"));
            Assert.Equal("2", PlayerPrefs.GetString("BuyLifeVideoAdsByDayCount"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            Advertisement.ready = false;
        }
    }

    [Fact] // The free life's offer is worded true with lives left (shop), as with none (a level button)
    public void LifeOfferText()
    {
        // Three lives left, so the offer comes from the shop rather than from an empty level
        // button.
        Play.Start("level_unlocked", 12, "Lives_count", 3, "LastLifeRequest", Ago(1));
        Advertisement.ready = true;
        try
        {
            string s = Play.Do("tap Play", "tap Shop", "wait 0.1", "tap BuyLives");
            Assert.Contains("Desc: WATCH A VIDEO FOR ONE MORE LIFE?", s);
        }
        finally { Advertisement.ready = false; }
    }

    [Fact] // The gift opens every 6 hours: coins, popup, notification, countdown
    public void Gift()
    {
        Play.Start();
        // The count before the tap, so exactly one new notification can be checked.
        int notifs = LocalNotif.I.notifs.Count;
        Play.Do("tap Gift");
        // A one-second wait lets the gift play out before the balance is read.
        string s = Play.Do("wait 1");
        int got = Play.Pref("coins_count");
        // Starting from no coins, the reward is one of the table's amounts, shown in the popup
        // after a size tag.
        Assert.Contains(new[] { 10, 20, 50, 100, 300 }, v => v == got);
        Assert.Contains("+</size>" + got, s);
        Assert.Equal(notifs + 1, LocalNotif.I.notifs.Count);
        // The new notification is due six hours from now, within a minute.
        Assert.True(Math.Abs((LocalNotif.I.notifs.Last().when - DateTime.Now.AddHours(6)).TotalMinutes) < 1);
        s = Play.Do("tap PopOk");
        // After closing the popup the gift button counts down from just under six hours and is
        // dimmed; the countdown survives a restart.
        Assert.Contains("[Gift] 05:59:", s);
        Assert.Contains("(off)", s.Split('\n').First(l => l.Contains("[Gift]")));
        Assert.Contains("[Gift] 05:59:", Play.Restart());
        // A stamp six hours and one minute old makes the gift available again, with an empty
        // label.
        PlayerPrefs.SetString("lastGift", Ago(6 * 60 + 1));
        s = Play.Restart();
        Assert.Contains("[Gift]\n", s);
        Play.Do("tap Gift", "wait 1", "tap PopOk");
        Assert.True(Play.Pref("coins_count") > got);
    }

    [Fact] // A life lost on leaving after a move, its countdown; with no lives a level button offers a video
    public void Lives()
    {
        Play.Start("level_unlocked", 12);
        Play.Do("tap Play", "tap Story", "tap " + Lv(11), "tap Launch");
        // The guess uses the solution's first three colours in a rotated order, a move that does
        // not solve the level.
        var sol = Play.Solution();
        Play.Guess(sol[1], sol[2], sol[0]);
        // Leaving after a move costs a life, 5 to 4, and starts the 20-minute countdown shown on
        // the menu.
        Play.Do("tap Pause", "tap PauseHome");
        Assert.Equal(4, Play.Pref("Lives_count"));
        string s = Play.Do("tap Play");
        Assert.Contains("Lives: 4", s);
        Assert.Contains("LifeTimer: 19:", s);
        Assert.Contains("[MoreLives]", s);
        // With no lives, a level button opens no launcher while no ad is ready.
        Play.Start("level_unlocked", 12, "Lives_count", 0, "LastLifeRequest", Ago(1));
        Play.Do("tap Play", "tap Story");
        Assert.DoesNotContain("Launcher:", Play.Do("tap " + Lv(11)));
        Advertisement.ready = true;
        try
        {
            // With an ad ready the same button offers a video instead; confirming grants one life,
            // after which the launcher opens.
            Assert.Contains("[PopRight]", Play.Do("tap " + Lv(11)));
            Assert.Contains("Lives: 1", Play.Do("tap PopRight"));
        }
        finally { Advertisement.ready = false; }
        Assert.Contains("Launcher:", Play.Do("tap " + Lv(11)));
    }

    [Fact] // Play services: sign-in on the first launch, label, achievements, leaderboards, sign out
    public void PlayServices()
    {
        Play.Start();
        // firstLoginPref reads 0 right after the first launch, which performed the sign-in.
        Assert.Equal(0, Play.Pref("firstLoginPref"));
        string s = Play.Do("tap PlayServices");
        Assert.Contains("[Connect] SIGN OUT", s);
        Play.Do("tap Achievements", "tap Leaderboards");
        Assert.Contains("PluginScript.showAchievements", Play.Log.ToString());
        Assert.Contains("PluginScript.showLeaderboards", Play.Log.ToString());
        // After signing out, the panel hides achievements and leaderboards; signing in again
        // brings back SIGN OUT and the leaderboards.
        Play.Do("tap Connect", "key escape");
        s = Play.Do("tap PlayServices");
        Assert.DoesNotContain("[Achievements]", s);
        Assert.DoesNotContain("SIGN OUT", s);
        Assert.Contains("[Connect] SIGN OUT", Play.Do("tap Connect"));
        Assert.Contains("[Leaderboards]", Play.Do("show"));
    }

    [Fact] // Signing out shows at once on the open panel: SIGN IN, no achievements or leaderboards
    public void SignOutShowsAtOnce()
    {
        Play.Start();
        string s = Play.Do("tap PlayServices", "tap Connect");
        Assert.Contains("[Connect] SIGN IN", s);
        Assert.DoesNotContain("[Achievements]", s);
        Assert.DoesNotContain("[Leaderboards]", s);
    }

    [Fact] // Links: more games, other games, Facebook, share, app of the day, newsletter, privacy policy
    public void Links()
    {
        Play.Start();
        Play.Do("tap MoreGames", "tap OtherGames", "tap Facebook", "tap Share", "tap AppOfTheDay", "tap Settings", "tap Newsletter", "tap Privacy");
        string log = Play.Log.ToString();
        // Facebook and the newsletter also submit their achievements; store and newsletter links
        // are opened as URLs.
        foreach (string l in new[] { "showMoreGames", "showOtherGames", "showMagmaFacebook", "submitAchievement ach_facebook",
            "OpenURL: market://details?id=com.example.", "OpenURL: https://m.publisher.example/redir.aspx?quid=nl&os=Android&source=game",
            "submitAchievement ach_newsletter", "OpenURL: https://www.publisher.example/privacypolicy/" })
            Assert.Contains(l, log);
        // The first logged share call must carry the game's name and link with no percent signs,
        // that is, without URL escapes.
        string share = log.Split('\n').First(x => x.StartsWith("PluginScript.share"));
        Assert.Contains("Cat Codebreaker", share);
        Assert.Contains("https://link.example/share", share);
        Assert.DoesNotContain("%", share);
    }

    [Fact] // Holding the version 5 s gives 10 of each booster, once
    public void BetaUnlocker()
    {
        Play.Start();
        // A 4 s hold grants nothing.
        Play.Do("tap Settings", "hold Version 4");
        Assert.Equal(0, Play.Pref("remove_color_count"));
        // A hold longer than 5 s grants 10 of each booster; a second such hold leaves the counts
        // at 10 instead of 20.
        Play.Do("hold Version 5.1", "hold Version 5.1");
        Assert.Equal(10, Play.Pref("remove_color_count"));
        Assert.Equal(10, Play.Pref("remove_slot_count"));
        Assert.Equal(10, Play.Pref("moremove_time_count"));
    }

    [Fact] // Version number, player names, boosters hidden before 15/25, ad buttons dimmed with no ad, counters
    public void ScreenParts()
    {
        Play.Start("level_unlocked", 14, "coins_count", 7);
        // Tapping the cat starts one of the in-game cat sounds.
        Host.Tap("Cat");
        Assert.Contains(AudioCollection.I.sfx_ingame_cat, c => SoundEventManager.I.findcfg(c).isPlaying);
        Assert.Contains("Version: 1.0", Play.Do("tap Settings"));
        // At level_unlocked 14 the shop hides both removal boosters, and the free life is dimmed
        // until an ad is ready.
        string s = Play.Do("key escape", "tap Play", "tap Shop");
        Assert.Contains("Coins: 7", s);
        Assert.DoesNotContain("[BuyRemoveColor]", s);
        Assert.DoesNotContain("[BuyRemoveSlot]", s);
        Assert.Contains("[BuyLives] Free (off)", s);
        Advertisement.ready = true;
        try { Assert.Contains("[BuyLives] Free\n", Play.Do("show", "wait 0.1")); }
        finally { Advertisement.ready = false; }
        Assert.Contains("PLAYER 2", Play.Do("key escape", "tap Versus"));
        // At level_unlocked 20 the colour remover appears in the shop and the slot remover is
        // still hidden.
        Play.Start("level_unlocked", 20);
        s = Play.Do("tap Play", "tap Shop");
        Assert.Contains("[BuyRemoveColor]", s);
        Assert.DoesNotContain("[BuyRemoveSlot]", s);
    }

    [Fact] // The custom game's price (CustomSettings.SetCoins): mode, visible lines, time per goal, tries, duplicates, empty slots
    public void CustomPrice()
    {
        Play.Start("level_unlocked", 12);
        Play.Do("tap Play", "tap Custom");
        // Runs the commands, then parses the price label, so each assert below is the running
        // total after one more change.
        Func<string[], int> after = cmds => { Play.Do(cmds); return int.Parse(Text("Price")); };
        Assert.Equal(5, after(new[] { "show" }));
        Assert.Equal(10, after(new[] { "tap Memory" }));
        Assert.Equal(12, after(new[] { "tap VisibleLines", "tap VisibleLinesMinus", "tap VisibleLinesMinus", "tap VisibleLinesMinus" }));
        Assert.Equal(5, after(new[] { "tap Classic" }));
        Assert.Equal(6, after(new[] { "tap TimeLimit", "tap TimeOn" }));
        Assert.Equal(12, after(new[] { "tap Goal", "tap GoalPlus", "tap GoalPlus" }));
        Assert.Equal(13, after(new[] { "tap TimeLimit", "tap TimeMinus", "tap TimeMinus", "tap TimeMinus" }));
        Assert.Equal(24, after(new[] { "tap TriesLimit", "tap TriesOn" }));
        Assert.Equal(19, after(new[] { "tap TriesPlus", "tap TriesPlus", "tap TriesPlus", "tap TriesPlus", "tap TriesPlus" }));
        Assert.Equal(20, after(new[] { "tap ToGuess", "tap ToGuessPlus" }));
        Assert.Equal(22, after(new[] { "tap Difficulty", "tap EmptySlots" }));
        Assert.Equal(24, after(new[] { "tap Colors", "tap ColorRed", "tap ColorYellow" }));
        Assert.Equal(22, after(new[] { "tap Difficulty", "tap Duplicates" }));
        // The last Duplicates tap turns duplicates off and saves 0.
        Assert.Equal(0, Play.Pref("custom_withDupl"));
    }

    [Fact] // Boosters unlock at levels 15 (colour, with 4+ colours) and 25 (slot, with 4+ slots); more time only with a limit; only the pending one is charged
    public void BoosterAvailability()
    {
        // Three of each booster, with levels up to 41 open.
        Play.Start("level_unlocked", 40, "remove_color_count", 3, "remove_slot_count", 3, "moremove_time_count", 3);
        Play.Do("tap Play", "tap Story");
        // Scroll to the bottom so level 1's button is active; the later positions bring levels 14,
        // 15 and 25 into view.
        Scroll(0);
        // Level 1 has no limit, so the time booster is not offered and tapping it opens no shop.
        Assert.Contains("[BoostTime] NOT AVAILABLE HERE", Play.Do("tap " + Lv(1)));
        Assert.DoesNotContain("ShopUI:", Play.Do("tap BoostTime", "tap CloseLauncher"));
        Scroll(0.12f);
        string s = Play.Do("tap " + Lv(14));
        Assert.Contains("[BoostColor] UNLOCKED AT LEVEL 15", s);
        Assert.Contains("[BoostSlot] UNLOCKED AT LEVEL 25", s);
        Assert.Contains("[BoostTime] 3 MORE TIME OR TRIES", s);
        // Level 15 reaches the colour unlock level, yet the booster is still refused there.
        Assert.Contains("[BoostColor] NOT AVAILABLE HERE", Play.Do("tap CloseLauncher", "tap " + Lv(15)));
        Scroll(0.23f);
        s = Play.Do("tap CloseLauncher", "tap " + Lv(25));
        Assert.Contains("[BoostColor] 3 REMOVE A COLOR", s);
        Assert.Contains("[BoostSlot] 3 REMOVE A SLOT", s);
        // The time booster is chosen, then replaced by the slot booster, so the level starts with
        // three slots and only the slot count drops, 3 to 2; booster_used is set.
        s = Play.Do("tap BoostTime", "tap BoostSlot", "tap Launch");
        Assert.Contains("Guess: _ _ _\n", s);
        Assert.Equal(2, Play.Pref("remove_slot_count"));
        Assert.Equal(3, Play.Pref("remove_color_count"));
        Assert.Equal(3, Play.Pref("moremove_time_count"));
        Assert.Equal(1, Play.Pref("booster_used"));
    }

    /// <summary>
    /// Moves the story map's scroll view to a normalized position, 0 at the bottom and 1 at the
    /// top, and runs a frame after each set so the map updates which buttons are active.
    /// </summary>
    static void Scroll(float p)
    {
        var sr = UnityEngine.Object.FindObjectOfType<NixLevelMapOptimizer>().scrollRect;
        sr.verticalNormalizedPosition = p;
        Host.Frame();
        // The second value differs by 0.0001, so the position changes once more even when p
        // already equals the current position.
        sr.verticalNormalizedPosition = p + 0.0001f;
        Host.Frame();
    }

    /// <summary>
    /// Each case is a starting balance, the value the gift's first Random.Range(0, 100) must
    /// return, and the expected reward; for example, 49 coins with a draw of 90 pays 300, and 50
    /// coins with a draw of 4 pays 10.
    /// </summary>
    [Theory] // The gift's coins table by balance (GiftScript.RandomizeValue), at the brackets' edges
    [InlineData(49, 90, 300)]
    [InlineData(50, 4, 10)]
    [InlineData(100, 9, 10)]
    [InlineData(500, 33, 10)]
    [InlineData(1000, 98, 100)]
    public void GiftTable(int balance, int slot, int coins)
    {
        Play.Start("coins_count", balance);
        int seed = 0;
        // Tries seeds from 0 upward until the first draw after seeding equals the wanted value;
        // the loop only ends when such a seed exists.
        while (true) { UnityEngine.Random.seed = seed; if (UnityEngine.Random.Range(0, 100) == slot) break; seed++; }
        // Seeding again restarts the sequence, so the gift's own draw returns the same value.
        UnityEngine.Random.seed = seed;
        Play.Do("tap Gift");
        Assert.Equal(balance + coins, Play.Pref("coins_count"));
    }

    [Fact] // Lives come back one per 20 minutes from LastLifeRequest (stamp moved on, capped at 5), with the countdown
    public void LivesRegeneration()
    {
        // One life and a stamp 25 minutes old: one life comes back, and the stamp moves on by 20
        // minutes, to 5 minutes ago, leaving 14-odd minutes on the countdown.
        Play.Start("level_unlocked", 12, "Lives_count", 1, "LastLifeRequest", Ago(25));
        string s = Play.Do("tap Play");
        Assert.Contains("Lives: 2", s);
        Assert.Contains("LifeTimer: 14:", s);
        Assert.True(Math.Abs((Globals.I.LastLifeRequest.val - DateTime.Now.AddMinutes(-5)).TotalSeconds) < 30);
        // Five minutes is not enough for a life: the count stays 3 and the countdown reads 14-odd
        // minutes.
        Play.Start("level_unlocked", 12, "Lives_count", 3, "LastLifeRequest", Ago(5));
        Assert.Contains("LifeTimer: 14:", Play.Do("tap Play"));
        Assert.Equal(3, Play.Pref("Lives_count"));
        // 600 minutes would be 30 lives, but the count stops at 5, the timer reads Full and the
        // more-lives button is gone.
        Play.Start("level_unlocked", 12, "Lives_count", 0, "LastLifeRequest", Ago(600));
        s = Play.Do("tap Play");
        Assert.Contains("Lives: 5", s);
        Assert.Contains("LifeTimer: Full", s);
        Assert.DoesNotContain("[MoreLives]", s);
    }

    [Fact] // The free life and coin videos are capped per 23 hours (GlobalManager, SecurePrefs keys)
    public void VideoCapsPerDay()
    {
        // Day stamps are written with DateTime.ToString in the current culture; 22 hours is inside
        // the 23-hour window and 24 hours outside it.
        string now = DateTime.Now.AddHours(-22).ToString(), old = DateTime.Now.AddHours(-24).ToString();
        // Three life videos and nine coin videos are already counted inside the window.
        Play.Start("level_unlocked", 12, "coins_count", 0, "Lives_count", 3, "LastLifeRequest", Ago(1),
            "BuyLifeVideoAdsByDay", now, "BuyLifeVideoAdsByDayCount", "3", "BuyCoinVideoAdsByDay", now, "BuyCoinVideoAdsByDayCount", "9");
        Advertisement.ready = true;
        try
        {
            // The life video is refused at 3, so no popup opens.
            string s = Play.Do("tap Play", "tap Shop", "wait 0.1", "tap BuyLives");
            Assert.DoesNotContain("[PopRight]", s);
            // Of two coin taps only the first pays, taking the count from 9 to 10, so the balance
            // ends at 1.
            Play.Do("tap BuyCoins", "tap BuyCoins");
            Assert.Equal(1, Play.Pref("coins_count"));
            Assert.Equal("10", PlayerPrefs.GetString("BuyCoinVideoAdsByDayCount"));
            // Stamps older than the window make both counts restart at 1, paying one life and one
            // coin.
            PlayerPrefs.SetString("BuyLifeVideoAdsByDay", old);
            PlayerPrefs.SetString("BuyCoinVideoAdsByDay", old);
            Play.Do("tap BuyLives", "tap PopRight", "tap BuyCoins");
            Assert.Equal(4, Play.Pref("Lives_count"));
            Assert.Equal(2, Play.Pref("coins_count"));
            Assert.Equal("1", PlayerPrefs.GetString("BuyLifeVideoAdsByDayCount"));
            Assert.Equal("1", PlayerPrefs.GetString("BuyCoinVideoAdsByDayCount"));
            // At 5 lives the next tap on the life offer opens no popup.
            Assert.DoesNotContain("[PopRight]", Play.Do("tap BuyLives", "tap PopRight", "tap BuyLives"));
            Assert.Equal(5, Play.Pref("Lives_count"));
        }
        finally { Advertisement.ready = false; }
    }
}
