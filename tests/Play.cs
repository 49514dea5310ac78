using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the real scenes as a player would, through the console host's commands.
/// </summary>
public static class Play
{
    static string data;

    /// <summary>What the game logged since Start (plugin calls, opened addresses, warnings).</summary>
    public static readonly System.Text.StringBuilder Log = new System.Text.StringBuilder();
    static Play() { Application.logMessageReceived += (m, st, t) => Log.AppendLine(m); }

    /// <summary>A fresh save folder, then Loading → Home. Prefs given as key/value pairs are saved first.</summary>
    public static string Start(params object[] prefs)
    {
        Log.Clear();
        UnityEngine.Advertisements.Advertisement.ready = false;
        data = Path.Combine(Path.GetTempPath(), "cats-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Scenes.Register();
        Host.Reset(data);
        for (int i = 0; i + 1 < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
            else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
            else PlayerPrefs.SetString((string)prefs[i], prefs[i + 1].ToString());
        }
        PlayerPrefs.Save();
        return Restart();
    }

    /// <summary>The program again on the same save folder: Loading → Home.</summary>
    public static string Restart()
    {
        Host.Reset(data);
        Application.LoadLevel("Loading");
        for (int i = 0; i < 300 && Application.loadedLevelName != "Home"; i++) Host.Frame();
        return Do("wait 0.5");
    }

    /// <summary>Console lines (tap NAME, hold NAME S, drag A B, key escape, wait S); returns the screen after the last.</summary>
    public static string Do(params string[] lines)
    {
        foreach (string l in lines) ConsoleHost.Execute(l);
        return ConsoleHost.Show();
    }

    /// <summary>Level id loaded the way the launcher loads it (through Loading), from Home.</summary>
    public static string Level(int id)
    {
        return Level(LevelSetterManager.I.levels[id - 1]);
    }

    public static string Level(Level l)
    {
        Globals.I.level = l;
        Globals.I.mode = l.mode;
        Globals.I.currentLoadingScene = "Game";
        Application.LoadLevel("Loading");
        return Do("wait 0.5");
    }

    /// <summary>The code to break, read from the running game.</summary>
    public static Enums.eColor[] Solution()
    {
        var gs = UnityEngine.Object.FindObjectOfType<GameScript>();
        return (Enums.eColor[])typeof(GameScript).GetField("solution", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gs);
    }

    /// <summary>The palette button name of a colour in the current level ("Color2").</summary>
    public static string Button(Enums.eColor c)
    {
        return "Color" + (Globals.I.level.colors.IndexOf(c) + 1);
    }

    /// <summary>Fills the guess row with these colours (palette taps) and submits it.</summary>
    public static string Guess(params Enums.eColor[] row)
    {
        foreach (var c in row) ConsoleHost.Execute("tap " + Button(c));
        return Do("tap Submit");
    }

    public static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
