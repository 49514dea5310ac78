/*
 * Manages one row of colour slots on a code-guessing board. Set activates the first n slots and
 * can copy colours in. CheckSolution scores the row against a solution and writes exact, misplaced
 * and remaining counts into three texts. CheckIfDouble rejects repeated colours when the level
 * forbids them. Scoring state lives in the check list, which both scoring methods rebuild on every
 * call before Contains reads it.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class BoardScript : MonoBehaviour {

    public ColorSlot[] slots;
    public Text[] validationSlots;

    private int _colorCount;
    public int color_count {
        get { return _colorCount; }
        set {
            _colorCount = value < 0 ? 0 : value;
        }
    }
    public bool interactable;
    private int toGuess;
    private List<Enums.eColor> check;

    /// <summary>
    /// toGuess is zero until Set runs, so an enable before any Set refreshes no colliders.
    /// </summary>
    public void OnEnable()
    {
        for (int i = 0; i < toGuess; i++)
        {
            slots[i].SetCollider();
        }
    }

    public void Reset()
    {
        foreach (ColorSlot c in slots)
        {
            if(c.gameObject != null)
                c.color = Enums.eColor.Empty;
            c.fromHint = false;
        }
        foreach (Text t in validationSlots)
        {
            t.text = "0";
        }
        color_count = 0;
    }

    public void Set(int n)
    {
        for(int i=0; i<slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < n);
            slots[i].indice = i;
        }
        for (int i = 0; i < n; i++)
        {
            slots[i].SetCollider();
            slots[i].SetCatSize(n);
            slots[i].SetCatSleeping(false);
        }
        toGuess = n;
    }

    /// <summary>
    /// Works like Set(n), but also masks each active slot and copies colours from c, which must
    /// hold at least n slots.
    /// </summary>
    public void Set(int n, ColorSlot[] c)
    {
        for(int i=0; i<slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < n);
            slots[i].indice = i;
        }
        for (int i = 0; i < n; i++)
        {
            slots[i].SetCollider();
            slots[i].SetCatSize(n);
            slots[i].SetCatSleeping(false);
            slots[i].ToMask(true);
            slots[i].color = c[i].color;
        }
        toGuess = n;
    }

    public bool CheckIfDouble(Enums.eColor[] sol)
    {
        if (Globals.I.level.withDuplicate)
            return false;

        // Compares pairs of slots; sol only supplies the length. Empty slots never count as
        // duplicates, and the first pair found wiggles and ends the scan.
        for (int i = 0; i < sol.Length - 1; i++)
        {
            for (int j = i + 1; j < sol.Length; j++)
            {
                if (slots[i].color == slots[j].color && slots[i].color != Enums.eColor.Empty)
                {
                    UIHandler.ActivateToast("res_invalidtry");
                    slots[i].Wiggle();
                    slots[j].Wiggle();
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The first pass counts exact matches as red and records them in check; the second pass counts
    /// a misplaced colour as orange through Contains. Example: sol R,R,B against guess R,B,R gives
    /// red 1. Then B is new to check and in sol, so orange is 1. Then R has one use of two in sol,
    /// so orange is 2, and the third text shows 3 minus 3, which is 0.
    /// </summary>
    public bool CheckSolution(Enums.eColor[] sol, bool playsound = true)
    {
        check = new List<Enums.eColor>();
        int red = 0;
        int orange = 0;
        for (int i = 0; i < sol.Length; i++)
        {
            if (sol[i] == slots[i].color)
            {
                check.Add(slots[i].color);
                red++;
            }
        }
        for (int i = 0; i < sol.Length; i++)
        {
            if (sol[i] != slots[i].color)
            {
                if (Contains(sol, slots[i].color))
                {
                    orange++;
                }
            }
        }
        validationSlots[0].text = red.ToString();
        validationSlots[1].text = orange.ToString();
        // The remaining count uses toGuess from Set, not sol.Length.
        validationSlots[2].text = (toGuess - (red + orange)).ToString();
        for (int i = 0; i < sol.Length; i++)
        {
            slots[i].SetCatSleeping(true);
        }
        if (red >= 1 && playsound)
            SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat[UnityEngine.Random.Range(0, AudioCollection.I.sfx_ingame_cat.Length)], 0f);
        return red == sol.Length;
    }

    /// <summary>
    /// Counts the same way as CheckSolution without touching texts, cat sleep or sound, and returns
    /// {red, orange}.
    /// </summary>
    public int[] CheckColorCount(Enums.eColor[] sol)
    {
        check = new List<Enums.eColor>();
        int red = 0;
        int orange = 0;
        for (int i = 0; i < sol.Length; i++)
        {
            if (sol[i] == slots[i].color)
            {
                check.Add(slots[i].color);
                red++;
            }
        }
        for (int i = 0; i < sol.Length; i++)
        {
            if (sol[i] != slots[i].color)
            {
                if (Contains(sol, slots[i].color))
                {
                    orange++;
                }
            }
        }
        return new int[2] {red, orange};
    }

    /// <summary>
    /// Scans every slot, including those Set deactivated.
    /// </summary>
    public bool ContainsColor(Enums.eColor c)
    {
        foreach (ColorSlot s in slots)
        {
            if (s.color == c) return true;
        }
        return false;
    }

    /// <summary>
    /// Returns whether c may count as misplaced and appends c to check on every call. Once c is in
    /// check, it counts only while uses so far stay below its count in sol. Example: sol R,B,G with
    /// guess B,B,B: B is exact at index 1, then both other B see one use against one in sol and
    /// return false.
    /// </summary>
    private bool Contains(Enums.eColor[] sol, Enums.eColor c)
    {
        if(check.Contains(c))
        {
            int usedCount = 0;
            foreach(Enums.eColor x in check)
            {
                if (x == c) usedCount++;
            }
            int solutionCount = 0;
            foreach (Enums.eColor x in sol)
            {
                if (x == c) solutionCount++;
            }
            if(usedCount >= solutionCount || solutionCount == 0)
            {
                check.Add(c);
                return false;
            }
            else
            {
                check.Add(c);
                return true;
            }
        }
        else
        {
            check.Add(c);
            foreach (Enums.eColor x in sol)
            {
                if (x == c)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
