/*
 * Static helpers that turn a token into randomised level parameters: colour and slot counts,
 * chances of duplicate and empty slots, and fixed or random values for time, tries and other
 * limits.
 */
using UnityEngine;
using System;

class Formulas {

    public static int ColorChoiceQT(int token)
    {
        int a = 3;
        int b = 3;
        switch(token)
        {
            case 1:
                a = 3;
                b = 3;
                break;
            case 2:
                a = 4;
                b = 4;
                break;
            case 3:
                a = 5;
                b = 5;
                break;
            case 4:
                a = 6;
                b = 6;
                break;
            case 5:
                a = 7;
                b = 7;
                break;
            default:
                a = 3;
                b = 8;
                break;
        }
        // Unity's integer Range excludes the maximum but returns the minimum when both are equal.
        // So tokens 1 to 5 give exactly 3 to 7, and any other token gives 3 to 7 at random.
        return UnityEngine.Random.Range(a, b);
    }

    public static int SlotsQT(int token)
    {
        int a = 3;
        int b = 3;
        switch (token)
        {
            case 1:
                a = 3;
                b = 3;
                break;
            case 2:
                a = 4;
                b = 4;
                break;
            case 3:
                a = 5;
                b = 5;
                break;
            case 4:
                a = 6;
                b = 6;
                break;
            case 5:
                a = 7;
                b = 7;
                break;
            case 6:
                a = 8;
                b = 8;
                break;
            case 7:
                a = 9;
                b = 9;
                break;
            case 8:
                a = 10;
                b = 10;
                break;
            default:
                a = 3;
                b = 10;
                break;
        }
        // Tokens 1 to 8 give exactly 3 to 10; any other token draws 3 to 9.
        return UnityEngine.Random.Range(a, b);
    }

    public static bool PercentageOfDuplicate(int token)
    {
        float rand = UnityEngine.Random.Range(0f, 100f);
        // For positive tokens the sine term is zero, leaving 171.1·e^(−56.8/token) clamped to
        // 0–55. Token 20 gives about 10 percent, and from about token 51 the cap of 55 applies.
        float chance = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / (token / 56.8f)) * 171.1f + Mathf.Sin(token * 0) * 0 * Mathf.Log(token), 0), 55);
        return rand < chance;
    }

    public static bool PercentageOfEmpty(int token)
    {
        float rand = UnityEngine.Random.Range(0f, 100f);
        // Same shape with 78.4 and 162.1, capped at 50: token 20 gives about 3.2 percent, and from
        // about token 67 the cap applies.
        float chance = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / (token / 78.4f)) * 162.1f + Mathf.Sin(token * 0) * 0 * Mathf.Log(token), 0), 50);
        return rand < chance;
    }

    public static float GetTime(int token, int slots)
    {
        // token is ignored; five slots give 225.
        return slots * 45f;
    }

    public static int GetTries(int token, int slots)
    {
        return slots * 3;
    }

    public static int GetTurns(int token, int slots)
    {
        return 5;
    }

    public static int GetGoal(int token, int slots)
    {
        return 1;
    }

    public static int FilledTries(int token, int slots)
    {
        return UnityEngine.Random.Range(4, 7);
    }

    public static int HideSlots(int token, int slots)
    {
        return UnityEngine.Random.Range(0, 5);
    }

    public static int VisibleHistory(int token, int slots)
    {
        return UnityEngine.Random.Range(2, 4);
    }
}
