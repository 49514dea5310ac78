/*
 * Serializable description of one level: mode, colours and slots, try and time limits, and
 * mode-specific values. The Set methods fill it. The Get methods pack it into object arrays for
 * the mode's SetGame, with fixed indices: 0 withTries, 1 tries, 2 withTime, 3 time, 4 goal, 5
 * turns.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonAnalytics;

[System.Serializable]
public class Level : LevelIdentifier
{
    public int id;

    public int indice_dif;

    public Enums.eMode mode;
    public bool withEmpty;
    public bool withDuplicate;
    public int slotsQT;
    public List<Enums.eColor> colors;
    public bool withTries;
    public bool withTime;
    public bool isBoss;

    public int tries;
    public float time;
    public int goal;
    public int turns;

    public int alreadyPlayed;
    public int hidden;

    public int visible;

    public float bossLife;

    /// <summary>
    /// Shared by all Set methods for the limits common to every mode.
    /// </summary>
    private void Set(bool wtries, int t, bool wtime, float d, int g, int tr)
    {
        this.withTries = wtries;
        this.tries = t;
        this.withTime = wtime;
        this.time = d;
        this.goal = g;
        this.turns = tr;
    }

    public void SetColors(bool wEmpty, bool wDuplicate, int slots, List<Enums.eColor> c)
    {
        this.withEmpty = wEmpty;
        this.withDuplicate = wDuplicate;
        this.slotsQT = slots;
        this.colors = c;
    }

    // Classic

    public void SetClassic(bool wtries, int t, bool wtime, float d, int g, int tr)
    {
        Set(wtries, t, wtime, d, g, tr);
    }

    /// <summary>
    /// Boss setters mark the level as a boss and always turn both the tries and the time limit on.
    /// </summary>
    public void SetClassicBoss(int t, float d, int g, int tr, float life)
    {
        isBoss = true;
        bossLife = life;
        Set(true, t, true, d, g, tr);
    }

    // Enigma

    public void SetEnigma(bool wtries, int t, bool wtime, float d, int g, int tr, int ap, int h)
    {
        this.alreadyPlayed = ap;
        this.hidden = h;
        Set(wtries, t, wtime, d, g, tr);
    }

    public void SetEnigmaBoss(int t, float d, int g, int tr, int ap, int h, float life)
    {
        isBoss = true;
        alreadyPlayed = ap;
        hidden = h;
        bossLife = life;
        Set(true, t, true, d, g, tr);
    }

    // Memory

    public void SetMemory(bool wtries, int t, bool wtime, float d, int g, int tr, int v)
    {
        this.visible = v;
        Set(wtries, t, wtime, d, g, tr);
    }

    public void SetMemoryBoss(int t, float d, int g, int tr, int v, float life)
    {
        isBoss = true;
        visible = v;
        bossLife = life;
        Set(true, t, true, d, g, tr);
    }

    public object[] GetClassicParameters()
    {
        if (isBoss)
            return GetClassicBossParameters();
        return new object[] { withTries, tries, withTime, time, goal, turns };
    }

    /// <summary>
    /// Boss arrays are padded with empty strings so they always have nine elements with bossLife
    /// last. GameScript checks that length to tell boss levels apart.
    /// </summary>
    public object[] GetClassicBossParameters()
    {
        return new object[] { withTries, tries, withTime, time, goal, turns, string.Empty, string.Empty, bossLife };
    }

    public object[] GetEnigmaParameters()
    {
        if (isBoss)
            return GetEnigmaBossParameters();
        // Indices 6 and 7 hold alreadyPlayed and hidden.
        return new object[] { withTries, tries, withTime, time, goal, turns, alreadyPlayed, hidden };
    }

    public object[] GetEnigmaBossParameters()
    {
        return new object[] { withTries, tries, withTime, time, goal, turns, alreadyPlayed, hidden, bossLife };
    }

    public object[] GetMemoryParameter()
    {
        if (isBoss)
            return GetMemoryBossParameters();
        // Index 6 holds visible.
        return new object[] { withTries, tries, withTime, time, goal, turns, visible };
    }

    public object[] GetMemoryBossParameters()
    {
        return new object[] { withTries, tries, withTime, time, goal, turns, visible, string.Empty, bossLife };
    }

    /// <summary>
    /// For example, id 12 in Classic mode gives "0012_Classic_".
    /// </summary>
    public string analystring()
    {
        string label = string.Empty;

        label += id.ToString("0000");
        label += "_";
        label += mode.ToString();
        label += "_";

        return label;
    }
}
