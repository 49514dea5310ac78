/*
 * Builds the game's level list in one persistent singleton. Set clears the list, adds ten fixed
 * opening levels, then generates chapters of ten levels each from the chapter index and Formulas,
 * and sorts everything by id. Each generated chapter reseeds UnityEngine.Random with its index, so
 * the same index replays the same sequence of draws. Awake must run before Set, because Awake
 * creates the list that the other methods fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSetterManager : MonoBehaviour
{
    private enum SlotsColorRatio
    {
        SlotsEqualsColor,
        SlotsPlusOne,
        ColorPlusOne
    }

    // O singleton no C#
    private static LevelSetterManager _I;
    /// <summary>
    /// If Awake has not run yet, the getter falls back to searching the scene, so it can return
    /// null when no instance exists.
    /// </summary>
    public static LevelSetterManager I
    {
        get
        {
            if(_I == null){
				_I = FindObjectOfType<LevelSetterManager>();
			}
            return _I;
        }
    }

    public List<Level> levels;
    public int level_count;

    /// <summary>
    /// The first instance to wake becomes the shared one and survives scene loads, and any later
    /// copy removes itself. Any level data built before a reload is discarded, because this method
    /// replaces the list.
    /// </summary>
    void Awake()
    {
        // Instancia verdadeira
        if (_I != null && _I != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        _I = this;
        DontDestroyOnLoad(this);

        levels = new List<Level>();
    }

    /// <summary>
    /// The chapter count comes from integer division. For example, level_count 50 gives 50/10 = 5,
    /// so chapters 1 to 4 are generated after the fixed first ten, making ids 1 to 50. Any
    /// level_count below 20 yields only the fixed ten. Chapters add their middle levels in random
    /// id order, which is why the final sort is needed.
    /// </summary>
    public void Set()
    {
        levels.Clear();
        SetFirstLevel();
        for (int i = 1; i < level_count / 10; ++i)
        {
            SetLevel(i);
        }
        levels.Sort((Level a, Level b) => { return a.id.CompareTo(b.id); });
    }

    /// <summary>
    /// Builds ids 1 to 10, all using three slots and the same three colors. Levels 1 to 3 are
    /// Classic, 4 to 6 are Enigma and 7 to 9 are Memory. Within each group of three, the first
    /// level has no limit, the second has 12 tries and the third has 180 time. Id 10 is a Classic
    /// boss with both limits and 20 life.
    /// </summary>
    public void SetFirstLevel()
    {
        for (int i = 1; i < 11; ++i)
        {
            Level l = new Level();
            l.id = i;
            levels.Add(l);

            switch (i)
            {
                case 1:
                    l.SetClassic(false, -1, false, -1, 1, 1);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Classic;
                    break;
                case 2:
                    l.SetClassic(true, 12, false, -1, 1, 1);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Classic;
                    break;
                case 3:
                    l.SetClassic(false, -1, true, 180, 1, 1);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Classic;
                    break;
                case 4:
                    l.SetEnigma(false, -1, false, -1, 1, 1, 4, 0);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Enigma;
                    break;
                case 5:
                    l.SetEnigma(true, 12, false, -1, 1, 1, 4, 0);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Enigma;
                    break;
                case 6:
                    l.SetEnigma(false, -1, true, 180, 1, 1, 4, 0);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Enigma;
                    break;
                case 7:
                    l.SetMemory(false, -1, false, -1, 1, 1, 3);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Memory;
                    break;
                case 8:
                    l.SetMemory(true, 12, false, -1, 1, 1, 3);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Memory;
                    break;
                case 9:
                    l.SetMemory(false, -1, true, 180, 1, 1, 3);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Memory;
                    break;
                case 10:
                    l.SetClassic(true, 12, true, 180, 1, 1);
                    l.SetColors(false, false, 3, new List<Enums.eColor>() { Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Yellow });
                    l.mode = Enums.eMode.Classic;
                    l.isBoss = true;
                    l.bossLife = 20;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Chapter i fills ids i*10+1 to i*10+10. For example, i=2 gives 21 as Classic, 22 to 29
    /// shuffled, and 30 as boss. t is the difficulty input passed to every Formulas call.
    /// </summary>
    public void SetLevel(int i)
    {
        // These are the id offsets for the eight middle levels. Each is drawn once and removed, so
        // no id repeats within a chapter.
        List<int> levelIds = new List<int>() { 2, 3, 4, 5, 6, 7, 8, 9 };

        // The eight middle levels each consume one ratio without replacement. That gives exactly
        // three equal-count levels, three with one extra slot and two with one extra color.
        List<SlotsColorRatio> ratios = new List<SlotsColorRatio>()
        {
            SlotsColorRatio.SlotsEqualsColor,
            SlotsColorRatio.SlotsEqualsColor,
            SlotsColorRatio.SlotsEqualsColor,
            SlotsColorRatio.SlotsPlusOne,
            SlotsColorRatio.SlotsPlusOne,
            SlotsColorRatio.SlotsPlusOne,
            SlotsColorRatio.ColorPlusOne,
            SlotsColorRatio.ColorPlusOne
        };

        int t = i;
        UnityEngine.Random.seed = i;

        int new_time = 0;
        int ind;

        Level li = new Level();
        li.id = i*10 + 1;
        levels.Add(li);

        li.mode = Enums.eMode.Classic;

        int qt = Formulas.ColorChoiceQT(t);
        li.SetColors(Formulas.PercentageOfEmpty(t), Formulas.PercentageOfDuplicate(t), Mathf.Max(3, qt - 1), GetRandomColor(qt));
        // time or tries
        ind = UnityEngine.Random.Range(1, 7);
        if (ind % 2 == 0)
        {
            li.withTries = false;
            li.withTime = true;
            li.time = Formulas.GetTime(t, li.slotsQT);
            ++new_time;
        }
        else
        {
            li.withTries = true;
            li.withTime = false;
            li.tries = Formulas.GetTries(t, li.slotsQT);
        }

        li.goal = 1;
        li.turns = 1;

        for (int j = 1; j < 9; ++j)
        {
            ind = UnityEngine.Random.Range(0, levelIds.Count);

            Level l = new Level();
            l.id = i*10 + levelIds[ind];
            levels.Add(l);
            levelIds.RemoveAt(ind);

            // By position, j=1 is Classic, j=2 to 4 are Enigma and j=5 to 8 are Memory. With the
            // opening level, that makes two Classic, three Enigma and four Memory levels per
            // chapter, in random id order.
            if (j < 2)
                l.mode = Enums.eMode.Classic;
            else if (j < 5)
                l.mode = Enums.eMode.Enigma;
            else
                l.mode = Enums.eMode.Memory;

            ind = UnityEngine.Random.Range(0, ratios.Count);
            SlotsColorRatio r = ratios[ind];
            ratios.RemoveAt(ind);

            qt = Formulas.ColorChoiceQT(t);
            switch (r)
            {
                case SlotsColorRatio.SlotsEqualsColor:
                    l.SetColors(Formulas.PercentageOfEmpty(t), Formulas.PercentageOfDuplicate(t), qt, GetRandomColor(qt));
                    break;
                case SlotsColorRatio.SlotsPlusOne:
                    // Here the third argument is one more than the color count. Duplicates are
                    // forced on, just as the boss forces them when its count exceeds its colors.
                    l.SetColors(Formulas.PercentageOfEmpty(t), true, Mathf.Max(3, qt + 1), GetRandomColor(qt));
                    break;
                case SlotsColorRatio.ColorPlusOne:
                    l.SetColors(Formulas.PercentageOfEmpty(t), Formulas.PercentageOfDuplicate(t), Mathf.Max(3, qt - 1), GetRandomColor(qt));
                    break;
                default:
                    break;
            }

            // time or tries
            ind = UnityEngine.Random.Range(1, 7);
            // After four timed levels, only the last middle level (j=8) can still roll time. For
            // example, if the opening level and three earlier middle levels were timed, j=5 to 7
            // get tries.
            if (ind % 2 == 0 && (new_time < 4 || j == 8))
            {
                l.withTries = false;
                l.withTime = true;
                l.time = Formulas.GetTime(t, l.slotsQT);
                ++new_time;
            }
            else
            {
                l.withTries = true;
                l.withTime = false;
                l.tries = Formulas.GetTries(t, l.slotsQT);
            }

            l.goal = 1;
            l.turns = 1;

            if (l.mode == Enums.eMode.Memory)
                l.visible = Formulas.VisibleHistory(t, l.slotsQT);
            if (l.mode == Enums.eMode.Enigma)
            {
                l.alreadyPlayed = Formulas.FilledTries(t, l.slotsQT);
                // Ids up to 25 take a random 0 or 1 instead of the formula. In chapter 2, ids 22
                // to 25 are random and 26 to 29 use HideSlots.
                l.hidden = (l.id > 25) ? Formulas.HideSlots(t, l.slotsQT) : UnityEngine.Random.Range(0, 2);
            }
        }

        Level boss = new Level();
        boss.id = i*10 + 10;
        levels.Add(boss);

        boss.isBoss = true;
        
        // Using i+1, boss modes cycle from chapter 1 onward. i=1 is Enigma, i=2 is Memory, i=3 is
        // Classic (4%3=1), i=4 is Enigma again, and so on.
        if (i + 1 < 4)
            boss.mode = (i + 1 == 2) ? Enums.eMode.Enigma : Enums.eMode.Memory;
        else if ((i + 1) % 3 == 0)
            boss.mode = Enums.eMode.Memory;
        else if ((i + 1)%3 == 1)
            boss.mode = Enums.eMode.Classic;
        else
            boss.mode = Enums.eMode.Enigma;

        boss.withTries = true;
        boss.withTime = true;

        qt = Mathf.Max(3, Formulas.ColorChoiceQT(t));
        boss.bossLife = 20;
        // The boss's color list size is drawn separately, from 3 to 8, and is unrelated to qt. The
        // next line therefore turns on duplicates when qt exceeds the colors actually drawn.
        boss.SetColors(Formulas.PercentageOfEmpty(t), Formulas.PercentageOfDuplicate(t), qt, GetRandomColor(UnityEngine.Random.Range(3,9)));
        boss.withDuplicate = boss.withDuplicate || qt > boss.colors.Count;

        boss.tries = Formulas.GetTries(t, boss.slotsQT);
        boss.time = Formulas.GetTime(t, boss.slotsQT);
        boss.goal = 1;
        boss.turns = 1;

        if (boss.mode == Enums.eMode.Memory)
            boss.visible = Mathf.FloorToInt(Mathf.Min(2, Formulas.VisibleHistory(t, boss.slotsQT)));
        if (boss.mode == Enums.eMode.Enigma)
        {
            boss.alreadyPlayed = Formulas.FilledTries(t, boss.slotsQT);
            boss.hidden = (boss.id > 25) ? Formulas.HideSlots(t, boss.slotsQT) : UnityEngine.Random.Range(0, 2);
        }
    }

    /// <summary>
    /// Fills either a boss or a regular Classic level from Formulas values. For a regular level,
    /// one roll picks exactly one of the two limits: an even roll sets the first flag (paired with
    /// tries) and an odd roll sets the second (paired with timer).
    /// </summary>
    private void CreateClassicLevel(int t, Level l)
    {
        float timer = Formulas.GetTime(t, l.slotsQT);
        int tries = Formulas.GetTries(t, l.slotsQT);
        int turns = Formulas.GetTurns(t, l.slotsQT);
        int goal = Formulas.GetGoal(t, l.slotsQT);
        
        if (l.isBoss)
        {
            l.SetClassicBoss(tries, timer, goal, turns, 100);
        }
        else
        {
            int r = UnityEngine.Random.Range(1, 7);
            l.SetClassic(r % 2 == 0, tries, r % 2 != 0, timer, goal, turns);
        }
    }

    /// <summary>
    /// Colors are drawn without replacement from eight, so no color repeats. For example, qt=3
    /// removes three random entries. When qt is exactly 8, all eight are taken in listed order
    /// without any draws. Draw order affects the shared Random sequence.
    /// </summary>
    private List<Enums.eColor> GetRandomColor(int qt)
    {
        List<Enums.eColor> list = new List<Enums.eColor>();
        List<Enums.eColor> colors = new List<Enums.eColor>() { Enums.eColor.Yellow, Enums.eColor.Orange, Enums.eColor.Green, Enums.eColor.Blue, Enums.eColor.Red, Enums.eColor.Pink, Enums.eColor.Purple, Enums.eColor.Black };
        int c;
        for (int i = 0; i < qt; ++i)
        {
            if (qt == colors.Count)
                list.Add(colors[i]);
            else
            {
                c = UnityEngine.Random.Range(0, colors.Count);
                list.Add(colors[c]);
                colors.RemoveAt(c);
            }
        }

        return list;
    }

    /// <summary>
    /// Emits one tab-separated row per level, in current list order, with columns for id, mode,
    /// color count, slot count, empty, duplicate and boss flags as 1/0, tries, time, filled tries,
    /// hidden and visible. The table goes to the Unity console through Debug.Log.
    /// </summary>
    public void SaveTextFile()
    {
        string text = string.Empty;

        Level l;
        for (int i = 0; i < levels.Count; ++i)
        {
            l = levels[i];
            text += l.id.ToString();
            text += "\t";
            text += l.mode.ToString();
            text += "\t";
            text += l.colors.Count.ToString();
            text += "\t";
            text += l.slotsQT.ToString();
            text += "\t";
            text += (l.withEmpty) ? 1 : 0;
            text += "\t";
            text += (l.withDuplicate) ? 1 : 0;
            text += "\t";
            text += (l.isBoss) ? 1 : 0;
            text += "\t";
            text += l.tries;
            text += "\t";
            text += l.time;
            text += "\t";
            text += l.alreadyPlayed.ToString();
            text += "\t";
            text += l.hidden.ToString();
            text += "\t";
            text += l.visible.ToString();
            text += "\n";
        }

        Debug.Log(text);
    }
}
