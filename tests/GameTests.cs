using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using C = Enums.eColor;
using M = Enums.eMode;

public class GameTests
{
    static Level Lv(int id, M mode, int slots, int colors, int tries, float time = 0, bool dup = false, bool empty = false)
    {
        var l = new Level { id = id, mode = mode };
        l.SetColors(empty, dup, slots, new[] { C.Red, C.Blue, C.Yellow, C.Black, C.Orange, C.Pink, C.Green, C.Purple }.Take(colors).ToList());
        l.SetClassic(tries > 0, tries, time > 0, time, 1, 1);
        return l;
    }

    static IEnumerable<C[]> Rows(List<C> c, int k, bool dup)
    {
        return k == 0 ? new[] { new C[0] } : Rows(c, k - 1, dup).SelectMany(r => c.Where(x => dup || !r.Contains(x)).Select(x => r.Append(x).ToArray()));
    }

    // The i-th row that is not the code (distinct colours where the level wants them).
    static C[] Wrong(int i)
    {
        var s = Play.Solution();
        return Rows(Globals.I.level.colors, s.Length, Globals.I.level.withDuplicate).Where(r => !r.SequenceEqual(s)).ElementAt(i);
    }

    static C[] Rot(int n) { var s = Play.Solution(); return s.Skip(n).Concat(s.Take(n)).ToArray(); }

    static string Row(IEnumerable<C> r) { return string.Join(" ", r.Select(c => c == C.Empty ? "_" : c.ToString())); }

    static int Lives { get { return BonusManager.GetItemBalance("lives"); } }

    static string Clear() { return Play.Do(Enumerable.Range(1, Play.Solution().Length).Select(i => "tap Guess/Slot" + i).ToArray()); }

    static int Count(string screen, string what) { return Regex.Matches(screen, Regex.Escape(what)).Count; }

    [Fact] // Palette taps, slot taps, drag, submit lit on a full row, counts, same/invalid-try toasts, lost screen and a life
    public void ClassicLevel()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Lv(11, M.Classic, 4, 6, 3));
        var s = Play.Solution();
        var w = Globals.I.level.colors.Except(s).ToArray();
        Assert.Contains("Guess: " + s[0] + " _ _ _", Play.Do("tap " + Play.Button(s[0])));
        Assert.Contains("Guess: _ _ _ _", Play.Do("tap Guess/Slot1"));
        Assert.Contains("Guess: _ " + s[0] + " _ _", Play.Do("tap Guess/Slot2")); // the selected cat
        var v = Play.Do("tap Guess/Slot2", "drag " + Play.Button(s[0]) + " Guess/Slot2", "tap " + Play.Button(s[1]), "tap " + Play.Button(w[0]));
        Assert.Contains("Guess: " + Row(new[] { s[1], s[0], w[0], C.Empty }), v);
        Assert.Contains("[Submit] (off)", v);
        Assert.Contains("[Submit]\n", Play.Do("tap " + Play.Button(w[1])));
        var row = new[] { s[1], s[0], w[0], w[1] };
        v = Play.Do("tap Submit");
        Assert.Contains("Row(Clone) 1: " + Row(row) + "   red 0 orange 2 missing 2", v);
        Assert.Contains("TriesLeft: 2", v);
        v = Play.Guess(row);
        Assert.Contains("YOU ALREADY TRIED THIS!", v);
        Assert.DoesNotContain("Row(Clone) 2", Play.Do("wait 1"));
        Clear();
        v = Play.Guess(s[0], s[0], s[1], s[2]);
        Assert.Contains("EACH CAT ONLY ONCE IN A ROW!", v);
        Assert.Contains("TriesLeft: 2", v);
        Assert.DoesNotContain("Row(Clone) 2", v);
        Clear();
        Play.Guess(Rot(1));
        v = Play.Guess(Rot(2));
        Assert.Contains("Solution: " + Row(s), v);
        Assert.Equal(5, Lives);
        Play.Do("wait 3");
        Assert.Equal(4, Lives);
    }

    [Theory] // Classic level win (stars shown and saved, next level unlocked) and GameScript.Win's star rating branches
    [InlineData(5, 0, 1, 0, 3, false)]   // tries used < 50 %
    [InlineData(5, 0, 3, 0, 2, false)]   // < 80 %
    [InlineData(5, 0, 4, 0, 1, false)]   // >= 80 %
    [InlineData(5, 100, 0, 0, 3, true)]  // tries and time, 2 + 2 capped at 3; saved, next level unlocked
    [InlineData(0, 100, 0, 60, 2, false)] // time only
    [InlineData(0, 0, 0, 0, 3, false)]   // neither
    public void WinStars(int tries, float time, int wrong, float wait, int stars, bool saved)
    {
        Play.Start("Lives_count", 5);
        Play.Level(Lv(11, M.Classic, 4, 6, tries, time));
        for (int i = 0; i < wrong; i++) Play.Guess(Rot(1 + i % 3));
        Play.Do("wait " + wait);
        var v = Play.Guess(Play.Solution());
        Assert.Contains("WinPanel:", v);
        Assert.Equal(stars, Count(v, ": *"));
        if (!saved) return;
        Assert.True(LevelsManagerPrefab.Instance.levels[11].Unlocked);
        Play.Restart();
        Assert.Equal(stars, Play.Pref("stars_prefs10"));
        Assert.Equal(11, Play.Pref("level_unlocked"));
    }

    [Fact] // Enigma level — pre-played rows (none the code), hidden slots, tries reduced by them
    public void EnigmaLevel()
    {
        Play.Start();
        UnityEngine.Random.seed = 5;
        var l = Lv(11, M.Enigma, 4, 6, 10);
        l.SetEnigma(true, 10, false, 0, 1, 1, 3, 2);
        var v = Play.Level(l);
        Assert.Contains("TriesLeft: 7", v);
        var rows = Regex.Matches(v, @"Row\(Clone\) \d: (.*)   red (\d)").Cast<Match>().ToList();
        Assert.Equal(3, rows.Count);
        Assert.All(rows, m => Assert.NotEqual("4", m.Groups[2].Value));
        Assert.Contains(rows, m => m.Groups[1].Value.Contains("_"));
        // More colours than cats: a first opening row drawn equal to the code is drawn again from all colours.
        UnityEngine.Random.seed = 19;
        l = Lv(11, M.Enigma, 3, 4, 10);
        l.SetEnigma(true, 10, false, 0, 1, 1, 2, 0);
        Play.Log.Clear();
        v = Play.Level(l);
        Assert.DoesNotContain("Exception", Play.Log.ToString());
        Assert.Equal(2, Regex.Matches(v, @"Row\(Clone\) \d: \w+ \w+ \w+   red [0-2]").Count);
    }

    [Fact] // Memory level — curtain and stencil for the visible rows, older rows dropped, scrolling from the fifth row
    public void MemoryLevel()
    {
        Play.Start();
        var l = Lv(11, M.Memory, 4, 6, 12);
        l.visible = 2;
        Play.Level(l);
        Assert.NotNull(Host.Find("Curtain/CurtainShade"));
        Assert.Equal(239f, Host.Find("StencilQuad").transform.localScale.y);
        string v = "";
        for (int i = 0; i < 6; i++) v = Play.Guess(Wrong(i));
        Assert.Equal(4, Count(v, "Row(Clone)"));
        Assert.Contains("Row(Clone) 4: " + Row(Wrong(5)), v);
        l.visible = 4;
        Play.Level(l);
        Assert.Null(Host.Find("Curtain"));
        for (int i = 0; i < 4; i++) Play.Guess(Wrong(i));
        Assert.Null(Host.Find("Scrollbar"));
        Play.Guess(Wrong(4));
        Assert.NotNull(Host.Find("Scrollbar"));
    }

    [Fact] // Boss level — a share of the life per newly found slot, hit effects, the win panel after 2.5 s
    public void BossLevel()
    {
        Play.Start();
        var l = Lv(20, M.Classic, 4, 6, 10, 300);
        l.SetClassicBoss(10, 300, 1, 1, 20);
        Play.Level(l);
        var s = Play.Solution();
        Play.Guess(s[0], s[2], s[3], s[1]);
        Assert.Contains("BossLife: 15/20", Play.Do("wait 0.2"));
        Assert.True(Host.Find("BossCanvas").transform.childCount > 0);
        Assert.Contains("BossLife: 15/20", Play.Guess(s[0], s[3], s[1], s[2]));
        Play.Guess(s);
        var v = Play.Do("wait 0.8");
        Assert.Contains("BossLife: 0/20", v);
        Assert.DoesNotContain("WinPanel", v);
        Assert.Contains("WinPanel:", Play.Do("wait 1"));
    }

    static float Until(System.Func<bool> f)
    {
        float t = 0;
        for (; !f() && t < 60; t += 1 / 30f) Host.Frame();
        return t;
    }

    static int Clock(string v) { return int.Parse(Regex.Match(v, @"FillClock: (\d+)%").Groups[1].Value); }

    [Fact] // Timed level — the clock runs down, ticks from 10 s, lost at 0
    public void TimedLevel()
    {
        Play.Start("Lives_count", 5);
        var v = Play.Level(Lv(11, M.Classic, 4, 6, 0, 20));
        Assert.DoesNotContain("TriesLeft", v);
        Assert.InRange(Clock(v) - Clock(Play.Do("wait 4")), 22, 24);
        Until(() => SoundEventManager.I.findcfg(AudioCollection.I.sfx_ingame_timer_tic).isPlaying);
        Assert.InRange(Clock(Play.Do("show")), 49, 50);
        Assert.InRange(Until(() => Host.Find("LostPanel") != null), 9.9f, 10.1f);
        Assert.Contains("Solution: " + Row(Play.Solution()), Play.Do("show"));
    }

    [Fact] // Refusals: empty slots never count as duplicates (submit lit on a part row), same try only against the last row, duplicates where allowed
    public void DuplicateAndSameTryRules()
    {
        Play.Start();
        var v = Play.Level(Lv(11, M.Classic, 4, 6, 10, empty: true));
        Assert.Contains("[Submit]\n", v);
        v = Play.Do("tap Color1", "tap Color2", "tap Submit");
        Assert.Contains("Row(Clone) 1: Red Blue _ _", v);
        Assert.Contains("TriesLeft: 9", v);
        Play.Do("tap Color3", "tap Submit", "tap Color1", "tap Color2");
        v = Play.Do("tap Submit");
        Assert.Contains("Row(Clone) 3: Red Blue _ _", v);
        Assert.Contains("TriesLeft: 7", v);
        Play.Do("tap Color1", "tap Color2", "tap Submit", "wait 1");
        Assert.Contains("TriesLeft: 7", v = Play.Do("show"));
        Assert.DoesNotContain("Row(Clone) 4", v);
        Play.Level(Lv(11, M.Classic, 4, 6, 10, dup: true));
        v = Play.Guess(C.Red, C.Red, C.Blue, C.Blue);
        Assert.Contains("Row(Clone) 1: Red Red Blue Blue", v);
        Assert.DoesNotContain("Toast", v);
        // Without duplicates a code holds one empty slot, not always the first.
        var codes = new List<C[]>();
        for (int seed = 1; seed < 6; seed++)
        {
            UnityEngine.Random.seed = seed;
            Play.Level(Lv(11, M.Classic, 4, 6, 10, empty: true));
            codes.Add(Play.Solution());
        }
        Assert.All(codes, c => Assert.Equal(1, c.Count(x => x == C.Empty)));
        Assert.Contains(codes, c => c[0] != C.Empty);
    }

    static Level Custom(int goal, int tries)
    {
        var l = Lv(0, M.Classic, 4, 6, tries);
        l.goal = goal;
        l.turns = 0;
        Globals.I.Custom = true;
        Globals.I.coinsCustom = 9;
        Globals.I.coinsGoal = goal * 2;
        return l;
    }

    [Fact] // A goal of several codes — good job / bad job between codes, turns counted, the coins shown paid on a win
    public void GoalOfSeveralCodes()
    {
        Play.Start("coins_count", 1);
        Play.Level(Custom(3, 2));
        var v = Play.Guess(Play.Solution());
        Assert.Contains("GoodJobText: CODE 1 OF 3", v);
        Assert.Contains("Goal: 1/3", v);
        var s = Play.Solution();
        Play.Guess(Wrong(0));
        v = Play.Guess(Wrong(1));
        Assert.Contains("BadJobText: CODE 2 OF 3", v);
        Assert.Contains("BadJobCode: " + Row(s), v);
        Assert.Contains("TriesLeft: 2", v);
        v = Play.Guess(Play.Solution());
        Assert.Contains("CoinsWon: 7/9", v);
        Assert.DoesNotContain("[Next]", v);
        Assert.Equal(1 + 7, Play.Pref("coins_count"));
    }

    [Fact] // AbstractMode.SubmitAnswer: the last try of a custom game's last code loses the game, not a life
    public void LastTryOfLastCodeLoses()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Custom(2, 2));
        Play.Guess(Wrong(0));
        var v = Play.Guess(Wrong(1));
        Assert.Contains("BadJobText: CODE 1 OF 2", v);
        Assert.DoesNotContain("LostPanel", v);
        var s = Play.Solution();
        Play.Guess(Wrong(0));
        v = Play.Guess(Wrong(1));
        Assert.Contains("Solution: " + Row(s), v);
        Play.Do("wait 3");
        Assert.Equal(5, Lives);
    }

    [Fact] // Versus — player one makes a code, player two breaks it, roles swap, scores, the winner screen
    public void VersusGame()
    {
        Play.Start();
        var v = Play.Level(Lv(0, M.Versus, 4, 6, 2));
        Assert.Contains("PlayerMaking: Player 1, make a code", v);
        Assert.Contains("[SubmitCode] (off)", v);
        var code = new[] { C.Red, C.Blue, C.Yellow, C.Black };
        foreach (var c in code) Play.Do("tap " + Play.Button(c));
        Assert.Contains("Code: " + Row(code), Play.Do("show"));
        v = Play.Do("tap SubmitCode");
        Assert.DoesNotContain("[SubmitCode]", v);
        Assert.Contains("Guess: _ _ _ _", v);
        Assert.Equal(code, Play.Solution());
        v = Play.Guess(code);
        Assert.Contains("Score2: 1", v);
        Assert.Contains("PlayerMaking: Player 2, make a code", v);
        foreach (var c in code.Reverse()) Play.Do("tap " + Play.Button(c));
        Play.Do("tap SubmitCode");
        Play.Guess(code);
        v = Play.Guess(code.Skip(1).Append(C.Red).ToArray());
        Assert.Contains("Winner: PLAYER 2 WINS!", v);
        Assert.Contains("Score1: 0", v);
    }

    [Fact] // Hints — a hint spent (given back on a second press), the next tapped slot shows the code's cat, a video for one
    public void Hints()
    {
        Play.Start("hint_count", 1);
        Play.Level(Lv(11, M.Classic, 4, 6, 10));
        Assert.Contains("Hints: 0", Play.Do("tap Hint"));
        Assert.Contains("Hints: 1", Play.Do("tap Hint"));
        Play.Do("tap Hint");
        var s = Play.Solution();
        var v = Play.Do("tap Guess/Slot3");
        Assert.Contains("Guess: _ _ " + s[2] + " _", v);
        Assert.Contains("Hints: 0", v);
        Advertisement.ready = true;
        try
        {
            Assert.Contains("NO HINTS LEFT. WATCH A VIDEO FOR ONE HINT?", Play.Do("tap Hint"));
            Assert.Contains("Hints: 1", Play.Do("tap PopRight", "wait 1"));
        }
        finally { Advertisement.ready = false; }
    }

    [Fact] // Pause, resume, restart and home (a life once a move was made), the back key, next level's launcher and back
    public void PauseRestartNextHome()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Lv(11, M.Classic, 4, 6, 10));
        var v = Play.Do("tap Pause");
        Assert.Contains("PauseLevel: LEVEL 11", v);
        Assert.DoesNotContain("LifeWarning", v);
        Assert.DoesNotContain("PausePanel", Play.Do("tap Resume"));
        Play.Do("tap Pause", "tap Restart");
        Assert.Equal(5, Lives);
        Play.Guess(Wrong(0));
        Assert.Contains("LifeWarning: -1", Play.Do("key escape"));
        v = Play.Do("tap Restart");
        Assert.DoesNotContain("Row(Clone)", v);
        Assert.Equal(4, Lives);
        Play.Guess(Play.Solution());
        v = Play.Do("tap Next");
        Assert.Contains("Launcher:", v);
        Assert.Equal(12, Globals.I.level.id);
        v = Play.Do("key escape");
        Assert.Contains("WinPanel:", v);
        Assert.Equal(11, Globals.I.level.id);
        Play.Do("tap Next", "tap Launch");
        Assert.Equal(12, Globals.I.level.id);
        Play.Guess(Wrong(0));
        Assert.Contains("=== Home ===", Play.Do("tap Pause", "tap PauseHome"));
        Assert.Equal(3, Lives);
        Play.Level(Lv(100, M.Classic, 4, 6, 10));
        Play.Guess(Play.Solution());
        Assert.Contains("=== Home ===", Play.Do("tap Next"));
    }

    [Fact] // The tutorial of level 1 — steps, popups, arrow; palette and slots follow the steps
    public void TutorialLevel1()
    {
        Play.Start();
        var v = Play.Level(1);
        Assert.Contains("WELCOME TO", v);
        var arrow = Host.Find("Arrow").transform;
        Assert.Equal(Host.Find("Color1").transform.position + new Vector3(0, 60, 0), arrow.position);
        Assert.Contains("Guess: _ _ _", Play.Do("tap PopOk", "tap Color2", "tap Color3"));
        Assert.Contains("Guess: Blue _ _", Play.Do("tap Color1", "tap Color3"));
        Assert.Equal(Host.Find("Color2").transform.position + new Vector3(0, 60, 0), arrow.position);
        Assert.Contains("ROW FULL?", Play.Do("tap Color2", "tap Color3"));
        Assert.Contains("Guess: Blue Red Yellow", Play.Do("tap PopOk", "tap Guess/Slot2"));
        Assert.Contains("[Hint] (off)", v = Play.Do("tap Submit"));
        Assert.Contains("RED: RIGHT CAT, RIGHT PLACE.", v);
        Assert.Contains("Guess: Blue _ _", v);
        Assert.Contains("Guess: Blue _ Red", Play.Do("tap PopOk", "tap Color2", "tap Color2", "tap Guess/Slot2"));
        v = Play.Do("tap Color2", "tap Submit");
        Assert.Contains("STUCK? USE A HINT.", v);
        Assert.Contains("Hints: 1", v);
        Assert.Contains("TAP A SLOT TO SEE ITS CAT.", Play.Do("tap PopOk", "tap Hint"));
        Assert.Contains("Guess: Blue Yellow Red", Play.Do("tap PopOk", "tap Guess/Slot2"));
        Assert.Null(Host.Find("Arrow"));
        Assert.Contains("WinPanel:", Play.Do("tap Submit"));
    }

    [Fact] // Continue after a loss with a video — +5 tries and +30 s; capped per session
    public void ContinueWithVideo()
    {
        Play.Start("Lives_count", 5);
        Advertisement.ready = true;
        int cap = GlobalManager.Instance.maxEndGameContinueVideoAdsBySession;
        try
        {
            Play.Level(Lv(11, M.Classic, 4, 6, 2, 100));
            Play.Guess(Wrong(0));
            var v = Play.Guess(Wrong(1));
            Assert.Contains("WATCH A VIDEO FOR 5 MORE TRIES AND 30 SECONDS?", v);
            v = Play.Do("tap PopRight", "wait 1");
            Assert.DoesNotContain("LostPanel", v);
            Assert.Contains("TriesLeft: 6", v);
            Assert.InRange(Clock(v), 20, 23);
            Clear();
            Assert.Contains("TriesLeft: 5", Play.Guess(Wrong(2)));
            GlobalManager.Instance.maxEndGameContinueVideoAdsBySession = 0;
            v = Play.Do("wait 30");
            Assert.Contains("LostPanel:", v);
            Assert.DoesNotContain("WATCH A VIDEO", v);
        }
        finally
        {
            Advertisement.ready = false;
            GlobalManager.Instance.maxEndGameContinueVideoAdsBySession = cap;
        }
    }

    [Fact] // A continue resumes the same code — spent tries lose (and offer) again, then the code found wins
    public void ContinueResumesTheSameCode()
    {
        Play.Start("Lives_count", 5);
        Advertisement.ready = true;
        try
        {
            Play.Level(Lv(11, M.Classic, 4, 6, 1));
            Play.Guess(Wrong(0));
            Play.Do("tap PopRight", "wait 1");
            Clear();
            for (int i = 1; i < 6; i++) Play.Guess(Wrong(i));
            var v = Play.Guess(Wrong(6));
            Assert.Contains("WATCH A VIDEO FOR 5 MORE TRIES AND 30 SECONDS?", v);
            Assert.DoesNotContain("BadJob", v);
            Play.Do("tap PopRight", "wait 1");
            Clear();
            Assert.Contains("WinPanel:", Play.Guess(Play.Solution()));
        }
        finally { Advertisement.ready = false; }
    }

    [Fact] // Retry opens the lost level's launcher (level 1 too), and its back returns to the panel it came from, however often
    public void LauncherBackAndRetry()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Lv(11, M.Classic, 4, 6, 10));
        Play.Guess(Play.Solution());
        Assert.Contains("WinPanel:", Play.Do("tap Next", "tap CloseLauncher", "tap Next", "key escape"));
        Assert.Equal(11, Globals.I.level.id);
        Assert.Contains("LEVEL 12", Play.Do("tap Next"));
        Play.Level(Lv(11, M.Classic, 4, 6, 1));
        Play.Guess(Wrong(0));
        Assert.Contains("LEVEL 11", Play.Do("wait 3", "tap Retry", "tap CloseLauncher", "tap Retry"));
        Assert.Contains("LostPanel:", Play.Do("key escape"));
        Assert.Equal(11, Globals.I.level.id);
        Play.Level(Lv(1, M.Classic, 4, 6, 1));
        Play.Do("tap PopOk");
        Play.Guess(Wrong(0));
        Assert.Contains("LevelName: LEVEL 1\n", Play.Do("wait 3", "tap Retry"));
    }

    [Fact] // A finished game charges no more — Home from the win panel keeps the lives, from the lost panel takes only the loss's life
    public void HomeAfterTheGameEnds()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Lv(11, M.Classic, 4, 6, 10));
        Play.Guess(Play.Solution());
        Play.Do("wait 2", "tap WinHome");
        Assert.Equal(5, Lives);
        Play.Level(Lv(11, M.Classic, 4, 6, 1));
        Play.Guess(Wrong(0));
        Play.Do("wait 3", "tap LostHome");
        Assert.Equal(4, Lives);
    }

    [Fact] // Restart in a custom game after a move takes no life (custom and versus games have none)
    public void RestartCustomGameKeepsLives()
    {
        Play.Start("Lives_count", 5);
        Play.Level(Custom(1, 5));
        Play.Guess(Wrong(0));
        Assert.DoesNotContain("Row(Clone)", Play.Do("tap Pause", "tap Restart"));
        Assert.Equal(5, Lives);
    }

    [Fact] // The code maker's row is hidden while the code is broken, and back when the time runs out
    public void VersusHidesTheCode()
    {
        Play.Start();
        Play.Level(Lv(0, M.Versus, 4, 6, 2, 20));
        foreach (var c in new[] { C.Red, C.Blue, C.Yellow, C.Black }) Play.Do("tap " + Play.Button(c));
        Assert.DoesNotContain("Code: ", Play.Do("tap SubmitCode"));
        var v = Play.Do("wait 21");
        Assert.Contains("PlayerMaking: Player 2, make a code", v);
        Assert.Contains("Code: _ _ _ _", v);
    }

    [Fact] // Typing again the last pre-played row of level 5 is the same try (rejected pre-played rows are gone at once)
    public void EnigmaLastRowIsTheSameTry()
    {
        Play.Start();
        UnityEngine.Random.seed = 2;
        var v = Play.Level(5);
        var last = Regex.Matches(v, @"Row\(Clone\) \d: (.*?)   red").Cast<Match>().Last().Groups[1].Value;
        var tries = Regex.Match(v, @"TriesLeft: \d+").Value;
        v = Play.Guess(last.Split(' ').Select(x => (C)System.Enum.Parse(typeof(C), x)).ToArray());
        Assert.Contains("YOU ALREADY TRIED THIS!", v);
        Assert.Contains(tries + "\n", Play.Do("wait 1"));
    }

    [Fact] // On a one-step tutorial level the arrow goes with the popup's OK
    public void TutorialArrowGoesWithTheStep()
    {
        Play.Start();
        Play.Level(2);
        Assert.NotNull(Host.Find("Arrow"));
        Play.Do("tap PopOk");
        Assert.Null(Host.Find("Arrow"));
    }
}
