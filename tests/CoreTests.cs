/*
 * These tests drive the running game through the Play and Host helpers and check the printed
 * screen or live component state. The helpers start or restart the game, load scenes and levels,
 * tap named objects, and step frames or seconds. The tests cover the loading scene and scored cat
 * materials, blinking and sleep, and popups that close by sliding out. They also cover progress
 * and settings kept over a restart, red, orange and missing counts with repeated colours, and the
 * generated list of 100 levels with its per-block rules. Each test begins with Play.Start, and
 * several fix UnityEngine.Random.seed first so the code drawn for the level is repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using C = Enums.eColor;

public class CoreTests
{
    /// <summary>
    /// Resolves an object by name or slash path through Host.Find and returns its T component, for
    /// checks the printed screen does not cover.
    /// </summary>
    static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

    // "Loading" with dots, then the target scene, then Home once the target is used up.
    [Fact]
    public void LoadingShowsDotsThenTheTargetScene()
    {
        Play.Start();
        Globals.I.level = LevelSetterManager.I.levels[1];
        Globals.I.currentLoadingScene = "Game";
        Application.LoadLevel("Loading");
        Host.Frame();
        Host.Frame();
        Assert.Contains("LoadingText: Loading.\n", ConsoleHost.Show());
        // A single 0.26 s frame is expected to be enough for the loading scene to switch to the
        // target set at 377.
        Host.Frame(0.26f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("Palette: Color1=Blue Color2=Red Color3=Yellow", Play.Do("wait 0.5"));

        // No new target is set, so this load ends in Home. Each 0.26 s frame adds a dot: two dots
        // after the first and three after the second, which is also when Home opens.
        Application.LoadLevel("Loading");
        Host.Frame();
        Host.Frame(0.26f);
        Assert.Contains("LoadingText: Loading..\n", ConsoleHost.Show());
        // Fetched before the frame that switches to Home, so the final text can still be read
        // through the kept reference afterwards.
        var label = Get<Text>("LoadingText");
        Host.Frame(0.26f);
        Assert.Equal("Loading...", label.text);
        Assert.Equal("Home", Application.loadedLevelName);
    }

    // Each colour's materials, unmasked (palette) and stencilled (scored row); blinking; the scored row falls asleep.
    [Fact]
    public void CatsWearTheirColourBlinkAndFallAsleep()
    {
        Play.Start();
        var all = Enumerable.Range(1, 8).Select(i => (C)i).ToList();
        UnityEngine.Random.seed = 3;
        // Eight slots with all eight colours and duplicates allowed let one guess place every
        // colour in order.
        Play.Level(new Level { id = 50, mode = Enums.eMode.Classic, slotsQT = 8, colors = all, withDuplicate = true, withTries = true, tries = 20 });
        var cc = CatColor.catColor;
        // Same order as `all`, as the row text at 407 shows, so tint[i] belongs to Color(i+1) and
        // to Slot(i+1); for example, i = 1 is Blue.
        var tint = new[] { cc.cRed, cc.cBlue, cc.cYellow, cc.cBlack, cc.cOrange, cc.cPink, cc.cGreen, cc.cPurple };
        var row = Play.Guess(all.ToArray());
        Assert.Contains("Row(Clone) 1: Red Blue Yellow Black Orange Pink Green Purple   red", row);
        for (int i = 0; i < 8; i++)
            foreach (var cat in new[] { Get<CatScript>("Color" + (i + 1)), Get<CatScript>("Row(Clone)/Slot" + (i + 1)) })
            {
                string shader = cat.ToMask ? "Stencil/Cat" : "Unlit/Texture";
                foreach (var r in new Renderer[] { cat.Head, cat.Body, cat.Tail, cat.Shadow, cat.RightEar, cat.LeftEar })
                {
                    // A material named after its renderer shows that each body part has its own
                    // material.
                    Assert.Equal(r.name, r.material.name);
                    Assert.Equal(tint[i], r.material.color);
                    Assert.Equal(shader, r.material.shader.name);
                }
                // Eyes and pupils are checked only for name and shader, not for the tint.
                foreach (var r in new Renderer[] { cat.RightEye, cat.LeftEye, cat.RightPupil, cat.LeftPupil })
                    Assert.Equal(r.name + "/" + shader, r.material.name + "/" + r.material.shader.name);
            }
        // A scored row cat is stencilled and a palette cat is not.
        Assert.True(Get<CatScript>("Row(Clone)/Slot1").ToMask);
        Assert.False(Get<CatScript>("Color1").ToMask);

        var slept = Get<CatScript>("Row(Clone)/Slot1");
        var closed = cc.red.RCloseEyes;
        Assert.True(slept.Sleeping);
        var palette = Get<CatScript>("Color2");
        bool blinked = false;
        // Up to 930 frames, which is 31 s if a frame is 1/30 s, as Until in GameTests counts. A
        // blink is seen when the pupil is hidden and the eye shows one of blue's closed-eye
        // textures, since Color2 is Blue.
        for (int f = 0; f < 31 * 30 && !blinked; f++)
        {
            Host.Frame();
            blinked = !palette.RightPupil.enabled && cc.blue.RCloseEyes.Contains(palette.RightEye.material.mainTexture);
        }
        Assert.True(blinked);
        // One second later the palette cat's eyes are open again, while the sleeping row cat keeps
        // its pupil hidden and the last closed-eye texture.
        Host.Run(1f);
        Assert.True(palette.RightPupil.enabled);
        Assert.False(slept.RightPupil.enabled);
        Assert.Same(closed[closed.Length - 1], slept.RightEye.material.mainTexture);
    }

    /// <summary>
    /// Expects the popup still to exist 0.15 s after the tap, with its panel part-way along x (1 to
    /// 449). It must be gone 0.45 s after the tap, which the Unity object truth test shows as
    /// false.
    /// </summary>
    static void ClosesBySlidingOut(string button)
    {
        var pop = Host.Find(button).GetComponentInParent<PopUpScript>();
        var panel = (RectTransform)pop.pnlPanel.transform;
        Host.Tap(button);
        Host.Run(0.15f);
        Assert.True(pop);
        Assert.InRange(panel.anchoredPosition.x, 1f, 449f);
        Host.Run(0.3f);
        Assert.False(pop);
    }

    // Single, double and gift popups (no game code opens a no-button one); each button closes its popup (slide out, destroyed).
    [Fact]
    public void PopupsCloseByEveryButton()
    {
        Play.Start();
        // The gift popup is expected only after a wait, not on the tap itself.
        var s = Play.Do("tap Gift");
        Assert.DoesNotContain("[PopOk]", s);
        s = Play.Do("wait 1");
        Assert.Matches(@"GiftDesc: <size=35> \+</size>\d+\n\s*\[PopOk\] NEXT", s);
        ClosesBySlidingOut("PopOk");

        Play.Level(3);
        s = Play.Do("tap Pause", "tap Help");
        Assert.Contains("[PopOk] NEXT", s);
        ClosesBySlidingOut("PopOk");
        Assert.DoesNotContain("PopUp", Play.Do("tap Resume"));

        // With a video ready, a hint press with no hints left asks NO/YES. NO leaves the count at
        // 0, and YES adds one hint.
        Advertisement.ready = true;
        Assert.Matches(@"\[PopLeft\] NO\n\s*\[PopRight\] YES", Play.Do("tap Hint"));
        ClosesBySlidingOut("PopLeft");
        Assert.Contains("Hints: 0", Play.Do("wait 0.1"));
        Play.Do("tap Hint");
        ClosesBySlidingOut("PopRight");
        // Advertisement.ready is static, so it is put back before the test ends.
        Advertisement.ready = false;
        s = Play.Do("wait 0.1");
        Assert.Contains("Hints: 1", s);
        Assert.DoesNotContain("PopUp", s);
    }

    // Stars, unlocked levels, balances and settings survive a restart.
    [Fact]
    public void ProgressSurvivesARestart()
    {
        // Starts with 200 coins. The shop hint bought at 490 costs 10, which the 190 at 496
        // checks.
        Play.Start("coins_count", 200);
        Play.Do("tap Play", "tap PopOk");
        Play.Guess(C.Blue, C.Red, C.Yellow);
        Assert.Contains("Star3: *", Play.Guess(C.Yellow, C.Red));
        Play.Do("tap WinHome", "tap Play", "tap Shop", "tap BuyHint", "tap Back", "tap Back", "tap Settings");
        Get<Slider>("Music").value = 0.25f;
        // Lets a frame pass after the slider change before the restart.
        Play.Do("wait 0.1");

        Play.Restart();
        var s = Play.Do("tap Play");
        Assert.Contains("Coins: 190", s);
        Assert.Contains("Stars: 3", s);
        Assert.Matches(@"Hint\n\s*Count: 1\n", Play.Do("tap Shop"));
        Play.Do("tap Back");
        // Winning level 1 unlocked level 2, whose launcher opens; level 3 stays locked and opens
        // nothing.
        Assert.Contains("LevelName: LEVEL 2", Play.Do("tap Map00LevelIdx0001"));
        Assert.DoesNotContain("LevelName", Play.Do("tap CloseLauncher", "tap Map00LevelIdx0002"));
        Assert.Contains("Music: 0.25/1", Play.Do("tap Back", "tap Settings"));
    }

    /// <summary>
    /// red counts equal positions, and both sums, per colour of the code, the smaller count in code
    /// and guess. For example, code Red Blue Red Green Blue against five Reds gives red 2 and both
    /// min(2,5) = 2, so orange 0 and missing 3.
    /// </summary>
    static string Score(C[] sol, C[] g)
    {
        int red = Enumerable.Range(0, sol.Length).Count(i => sol[i] == g[i]);
        int both = sol.Distinct().Sum(c => Math.Min(sol.Count(x => x == c), g.Count(x => x == c)));
        return string.Join(" ", g) + "   red " + red + " orange " + (both - red) + " missing " + (sol.Length - both);
    }

    // BoardScript.CheckSolution: red/orange/missing when guess and code repeat colours different numbers of times.
    [Fact]
    public void RowCountsWithRepeatedColours()
    {
        Play.Start();
        UnityEngine.Random.seed = 5;
        Play.Level(new Level { id = 50, mode = Enums.eMode.Classic, slotsQT = 5, colors = new List<C> { C.Red, C.Blue, C.Green }, withDuplicate = true, withTries = true, tries = 20 });
        var sol = Play.Solution();
        var more = Enumerable.Repeat(sol[0], 5).ToArray();
        // The guesses are the first colour five times, the code reversed, the code rotated by one,
        // a mix, and alternating Red and Blue. Each is scored independently by Score.
        var guesses = new[] { more, sol.Reverse().ToArray(), sol.Skip(1).Concat(sol.Take(1)).ToArray(),
            new[] { sol[1], sol[1], C.Green, C.Green, sol[0] }, new[] { C.Red, C.Blue, C.Red, C.Blue, C.Red } };
        for (int k = 0; k < guesses.Length; k++)
            Assert.Contains("Row(Clone) " + (k + 1) + ": " + Score(sol, guesses[k]) + "\n", Play.Guess(guesses[k]));
    }

    /// <summary>
    /// One line per level with every generated field, so any change in generation shows as a string
    /// mismatch.
    /// </summary>
    static string Dump()
    {
        return string.Join("\n", LevelSetterManager.I.levels.Select(l => string.Join(" ", l.id, l.mode, l.isBoss, l.slotsQT,
            string.Join(",", l.colors), l.withDuplicate, l.withEmpty, l.withTries, l.tries, l.withTime, l.time, l.alreadyPlayed, l.hidden, l.visible, l.bossLife)));
    }

    // Level generation (for the map and the launcher): the same 100 levels on every run whatever the seed before.
    [Fact]
    public void LevelsRepeatWhateverTheSeed()
    {
        Play.Start();
        string first = Dump();
        // Reseeding and regenerating, then restarting with another seed, must reproduce the same
        // dump, so generation does not follow the seed set before it.
        UnityEngine.Random.seed = 7;
        LevelSetterManager.I.Set();
        Assert.Equal(first, Dump());
        UnityEngine.Random.seed = 12345;
        Play.Restart();
        Assert.Equal(first, Dump());
        Assert.Equal(Enumerable.Range(1, 100), LevelSetterManager.I.levels.Select(l => l.id));
    }

    // LevelSetterManager.SetLevel: per block of ten the modes, the boss and its mode, slot/colour ratios, limits.
    [Fact]
    public void LevelBlocksFollowTheirRules()
    {
        Play.Start();
        var bossModes = new[] { Enums.eMode.Enigma, Enums.eMode.Memory, Enums.eMode.Classic, Enums.eMode.Enigma,
            Enums.eMode.Memory, Enums.eMode.Classic, Enums.eMode.Enigma, Enums.eMode.Memory, Enums.eMode.Classic };
        for (int b = 1; b < 10; b++)
        {
            // Block b holds ids b*10+1 to b*10+10; block 0 (levels 1 to 10) is not checked. The
            // first level is followed by eight middle levels and then the boss.
            var block = LevelSetterManager.I.levels.Skip(b * 10).Take(10).ToList();
            var first = block[0];
            var mid = block.Skip(1).Take(8).ToList();
            var boss = block[9];
            Assert.Equal(b * 10 + 1, first.id);
            Assert.True(first.mode == Enums.eMode.Classic && !first.isBoss);
            // One slot fewer than colours, but never under 3: 5 colours give 4 slots, and 3
            // colours give 3.
            Assert.Equal(Math.Max(3, first.colors.Count - 1), first.slotsQT);
            Assert.Equal(new[] { 1, 3, 4 }, new[] { Enums.eMode.Classic, Enums.eMode.Enigma, Enums.eMode.Memory }.Select(m => mid.Count(l => l.mode == m)));
            Assert.DoesNotContain(mid, l => l.isBoss);
            // Slots minus colours: three middle levels have one slot more, five have equal or one
            // fewer, and at most two have one fewer.
            var ratio = mid.Select(l => l.slotsQT - l.colors.Count).ToList();
            Assert.Equal(3, ratio.Count(r => r == 1));
            Assert.Equal(5, ratio.Count(r => r == 0 || r == -1));
            Assert.True(ratio.Count(r => r == -1) <= 2);
            Assert.All(mid.Where(l => l.slotsQT > l.colors.Count), l => Assert.True(l.withDuplicate));
            foreach (var l in block.Take(9))
            {
                Assert.True(l.withTime != l.withTries, "level " + l.id);
                // Limits scale with the slots: 4 slots give 180 s of time or 12 tries.
                Assert.Equal(l.withTime ? l.slotsQT * 45f : l.slotsQT * 3, l.withTime ? l.time : l.tries);
                Assert.Equal(l.colors.Count, l.colors.Distinct().Count());
            }
            Assert.True(block.Take(9).Count(l => l.withTime) <= 5);
            Assert.All(mid.Where(l => l.mode == Enums.eMode.Enigma), l => Assert.InRange(l.alreadyPlayed, 4, 6));
            Assert.All(mid.Where(l => l.mode == Enums.eMode.Memory), l => Assert.InRange(l.visible, 2, 3));

            Assert.True(boss.isBoss && boss.withTime && boss.withTries && boss.bossLife == 20, "boss " + boss.id);
            // The boss mode cycles Enigma, Memory, Classic from block 1 on.
            Assert.Equal(bossModes[b - 1], boss.mode);
            Assert.Equal(boss.slotsQT * 3, boss.tries);
            Assert.True(boss.withDuplicate || boss.slotsQT <= boss.colors.Count);
            // The range 2 to 2 means exactly two visible rows.
            if (boss.mode == Enums.eMode.Memory) Assert.InRange(boss.visible, 2, 2);
        }
    }
}
