/*
 * Runs the game headless from standard input. Main picks a save folder, registers the scene
 * builders, resets Host with that folder, loads "Loading", and steps frames until "Home" is the
 * loaded level or 300 frames have passed. Each non-blank input line is echoed and parsed by
 * Execute into one Host input call. Settle then lets time pass and waits out any Loading scene,
 * and Show prints the screen. Show hands every root Transform to Lines, which flattens the
 * hierarchy into indented text, gives each board one line of colours, and nests lines only under
 * objects IsPanel accepts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host: loads "Loading" (which goes on to Home), then plays typed lines as input and
/// prints the screen after each. Progress is saved under ./save (or $GAME_DATA).
/// </summary>
public static class ConsoleHost
{
    public static void Main(string[] args)
    {
        // An empty variable counts as unset, so GAME_DATA="" falls back to ./save just like a
        // missing variable.
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(data)) data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        // CreateDirectory does nothing when the folder already exists, so a rerun keeps its saved
        // progress.
        Directory.CreateDirectory(data);
        // Registration comes before the first LoadLevel, so the names "Loading", "Home" and "Game"
        // have builders behind them.
        Scenes.Register();
        Host.Reset(data);
        Application.LoadLevel("Loading");
        // The 300-frame cap ends the wait even if "Home" never arrives; the first screen is
        // printed either way.
        for (int i = 0; i < 300 && Application.loadedLevelName != "Home"; i++) Host.Frame();
        Settle();
        Console.WriteLine(Show());
        string line;
        // Stops at end of input, where ReadLine gives null, or as soon as a quit has been
        // requested.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Blank or all-space lines are skipped without an echo and without running any frames.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Execute(line);
            // Once a quit is requested, no further screen is printed.
            if (!Host.QuitRequested) Console.WriteLine(Show());
        }
    }

    /// <summary>
    /// One console line: tap NAME, hold NAME SECONDS, drag NAME NAME, key escape, key home, wait SECONDS, show.
    /// Then frames run for half a second, and on until a scene load has finished.
    /// </summary>
    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets runs of spaces act as one separator, so "hold  Play   2" still
        // gives exactly three words.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Only the command word is lower-cased; object names are passed on exactly as typed.
        string cmd = w.Length > 0 ? w[0].ToLower() : "";
        // "show" returns before Settle, so no time passes; Main prints the screen after every line
        // anyway.
        if (cmd == "show") return;
        float sec = 0;
        // The last word is parsed with the invariant culture, so "1.5" reads the same under any
        // system locale. If parsing fails, hasNumber is false and sec stays 0.
        bool hasNumber = w.Length > 1 && float.TryParse(w[w.Length - 1], System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out sec);
        // Each branch checks the exact word count. A wrong count, an unknown command or a bad
        // number prints the usage line and returns before Settle, so no frames run.
        if (cmd == "tap" && w.Length == 2) Host.Tap(w[1]);
        else if (cmd == "hold" && w.Length == 3 && hasNumber) Host.Hold(w[1], sec);
        else if (cmd == "drag" && w.Length == 3) Host.Drag(w[1], w[2]);
        else if (cmd == "key" && w.Length == 2 && w[1].ToLower() == "escape") Host.Escape();
        else if (cmd == "key" && w.Length == 2 && w[1].ToLower() == "home") Host.LeaveAndReturn();
        else if (cmd == "wait" && w.Length == 2 && hasNumber) Host.Run(sec);
        else { Console.WriteLine("commands: tap NAME | hold NAME SECONDS | drag NAME NAME | key escape | key home | wait SECONDS | show"); return; }
        // Reached only after one of the accepted commands.
        Settle();
    }

    /// <summary>
    /// Runs half a second, then single frames while "Loading" is the current level, capped at 300
    /// frames, then 0.1 s more. Every step stops early once a quit is requested.
    /// </summary>
    static void Settle()
    {
        Host.Run(0.5f);
        for (int i = 0; i < 300 && !Host.QuitRequested && Application.loadedLevelName == "Loading"; i++) Host.Frame();
        if (!Host.QuitRequested) Host.Run(0.1f);
    }

    /// <summary>
    /// The screen as text: each active panel's texts, buttons ([Name], "off" when they can't be
    /// pressed), toggles, rows of cats with their red/orange/missing counts.
    /// </summary>
    public static string Show()
    {
        // The header line names the level that is loaded when Show is called.
        var sb = new StringBuilder("=== " + Application.loadedLevelName + " ===\n");
        // Each parentless Transform starts one walk; Lines reaches all the descendants.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                foreach (string l in Lines(t, 0)) sb.Append(l).Append('\n');
        return sb.ToString();
    }

    /// <summary>
    /// Roots and their direct children count as panels. So does any child of an object with a UI
    /// component, and any object carrying Pan, PopUpScript or LauncherScript. A panel gets a
    /// heading line and indents its children one step.
    /// </summary>
    static bool IsPanel(Transform t)
    {
        return t.parent == null || t.parent.parent == null || t.parent.GetComponent<UI>() != null || t.GetComponent<Pan>() != null
            || t.GetComponent<PopUpScript>() != null || t.GetComponent<LauncherScript>() != null;
    }

    /// <summary>
    /// Returns the lines for t and its active descendants. A board becomes a single line and a cat
    /// stops the walk. Buttons become one bracketed line, while toggles, sliders, partly filled
    /// images and texts each add a line. Active non-cat children are then walked, and the result is
    /// grouped under a heading when t is a panel.
    /// </summary>
    static List<string> Lines(Transform t, int depth)
    {
        var own = new List<string>();
        string pad = new string(' ', 2 * depth);
        var board = t.GetComponent<BoardScript>();
        var cats = new List<string>();
        foreach (Transform c in t)
        {
            // Boards list their cats through their slots, so the child scan is skipped for them.
            // Inactive children are left out.
            if (!c.gameObject.activeSelf || board != null) continue;
            var cat = c.GetComponent<CatScript>();
            if (cat == null) continue;
            var cb = c.GetComponent<ColorButton>();
            // A palette cat prints "Name=colour"; any other cat prints only its colour, with "_"
            // for empty.
            cats.Add(cb != null ? c.name + "=" + cb.color : Colour(cat.color));
        }
        if (board != null)
        {
            var sl = new List<string>();
            // Only active slots are listed, so a row with 4 of its 8 slots active prints 4
            // entries.
            foreach (ColorSlot s in board.slots) if (s.gameObject.activeSelf) sl.Add(Colour(s.color));
            // Counts only once the row has been scored (they add up to its length then).
            string counts = board.validationSlots[0].text + board.validationSlots[1].text + board.validationSlots[2].text == "000" ? ""
                : "   red " + board.validationSlots[0].text + " orange " + board.validationSlots[1].text + " missing " + board.validationSlots[2].text;
            // With slot colours A, B, empty, C and scores 1, 2, 1, this prints "Row(Clone) 2: A B
            // _ C   red 1 orange 2 missing 1". An unscored row has no counts part.
            own.Add(pad + t.name + RowIndex(t) + ": " + string.Join(" ", sl) + counts);
            // A board's children, including its counter labels, are never walked, since the counts
            // already appear in its line.
            return own;
        }
        if (cats.Count > 0) own.Add(pad + t.name + ": " + string.Join(" ", cats));
        // A cat's holder and meshes are not listed.
        if (t.GetComponent<CatScript>() != null) return own;
        var sel = t.GetComponent<Selectable>();
        // Toggles print on or off, and sliders print value/maxValue such as "0.5/1". Neither
        // returns early, so their children are walked as well.
        if (sel is Toggle) own.Add(pad + t.name + ": " + (((Toggle)sel).isOn ? "on" : "off"));
        else if (sel is Slider) own.Add(pad + t.name + ": " + ((Slider)sel).value + "/" + ((Slider)sel).maxValue);
        else if (sel != null)
        {
            string label = "";
            // The label joins every enabled, non-empty Text under the button, with newlines turned
            // into spaces.
            foreach (Text x in t.GetComponentsInChildren<Text>()) if (x.enabled && x.text != "") label += " " + x.text.Replace("\n", " ");
            // " (off)" appears when the button is not interactable or its component is disabled.
            // Children are not walked, because their texts are already in the label.
            own.Add(pad + "[" + t.name + "]" + label + (sel.IsInteractable() && sel.enabled ? "" : " (off)"));
            return own;
        }
        var img = t.GetComponent<Image>();
        // Only a partial fill is shown: a fillAmount of 0.456 prints "46%". A full image prints
        // nothing.
        if (img != null && img.fillAmount < 1) own.Add(pad + t.name + ": " + Mathf.RoundToInt(img.fillAmount * 100) + "%");
        var txt = t.GetComponent<Text>();
        if (txt != null && txt.enabled && txt.text != "") own.Add(pad + t.name + ": " + txt.text.Replace("\n", " "));
        bool panel = IsPanel(t);
        var inner = new List<string>();
        foreach (Transform c in t)
            if (c.gameObject.activeSelf && c.GetComponent<CatScript>() == null)
                inner.AddRange(Lines(c, panel ? depth + 1 : depth));
        // The heading is added only if there is more than one line for the panel. A panel with
        // nothing inside prints nothing. A panel whose only line already starts with its name
        // prints just that line, so the name is not doubled.
        if (panel && inner.Count + own.Count > (own.Count == 1 && own[0].TrimStart().StartsWith(t.name) ? 1 : 0))
        {
            var r = new List<string> { new string(' ', 2 * depth) + t.name + ":" };
            r.AddRange(own);
            r.AddRange(inner);
            return r;
        }
        own.AddRange(inner);
        return own;
    }

    /// <summary>
    /// An empty colour prints as "_", so each slot stays one word in the row line.
    /// </summary>
    static string Colour(Enums.eColor c) { return c == Enums.eColor.Empty ? "_" : c.ToString(); }

    // Played rows are clones with one name: number them.
    static string RowIndex(Transform t)
    {
        // Only clones get a number; rows placed in the scene itself, such as "Row0", get none.
        if (!t.name.EndsWith("(Clone)")) return "";
        int k = 0;
        foreach (Transform s in t.parent)
        {
            // k counts the active boards among t's siblings, up to and including t, so the third
            // active row gets " 3".
            if (s.gameObject.activeSelf && s.GetComponent<BoardScript>() != null) k++;
            // Stopping at t makes k its 1-based position among the active boards.
            if (s == t) break;
        }
        return " " + k;
    }
}
