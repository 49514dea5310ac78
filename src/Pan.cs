/*
 * Toggling a panel calls Play, which bumps a run counter and starts one Run coroutine per matching
 * Anim on the scene's UI object. Each coroutine is counted in UI.running until it ends. Run holds
 * the start pose through the delay, then passes the Lerp curve's value to Anim.Apply every frame.
 * It then settles on the rest pose (In), or on the final pose and hides toDisable (Out). A newer
 * Play makes older runs stop at their next check, without setting a final pose.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Easing curves the transitions read.
/// </summary>
public enum Lerp { Linear, OutBack, ZigZag }

public static class LerpCurves
{
    public static float Evaluate(this Lerp l, float t)
    {
        switch (l)
        {
            case Lerp.OutBack:
                // Starts at 0, ends at 1 and rises past 1 before settling; e.g. t = 0.8 gives 1 -
                // 0.0216 + 0.0681 ≈ 1.047.
                return 1f + 2.70158f * Mathf.Pow(t - 1f, 3) + 1.70158f * Mathf.Pow(t - 1f, 2);
            case Lerp.ZigZag:
                // A shake that dies out and ends at 0.
                return Mathf.Sin(t * Mathf.PI * 8f) * (1f - t);
            default:
                return t;
        }
    }
}

/// <summary>
/// A panel's transitions: enabling the panel plays its In ones, disabling it plays its Out ones
/// (then toDisable goes off). The scene's UI runs them, so they go on while the panel is off.
/// </summary>
public class Pan : MonoBehaviour
{
    public enum Transition { MoveToBottom, MoveToRight, Rotation }
    public enum Active { Both, In, Out }

    [Serializable]
    public class Anim
    {
        public Transition mode;
        public Active active;
        public RectTransform rect;
        public GameObject toDisable;
        public Lerp lerpIn, lerpOut;
        public float delayIn, delayOut, timeIn, timeOut;
        public float amplRotation;

        Vector2 rest;
        bool hasRest;

        // f is the curve's value; In comes back from where Out goes.
        public void Apply(bool inward, float f)
        {
            // The rest pose is the position at the first Apply, so the rect must be at its layout
            // place then.
            if (!hasRest)
            {
                rest = rect.anchoredPosition;
                hasRest = true;
            }
            if (mode == Transition.Rotation)
            {
                rect.localRotation = Quaternion.Euler(0f, 0f, amplRotation * f);
                return;
            }
            Vector2 dir = mode == Transition.MoveToBottom ? new Vector2(0f, -2000f) : new Vector2(2000f, 0f);
            // Offset is 2000 units times the distance from rest; e.g. MoveToRight inward with f =
            // 0.25 moves a rest of (100, 0) to (1600, 0).
            rect.anchoredPosition = rest + dir * (inward ? 1f - f : f);
        }

        public void Rest()
        {
            if (hasRest) rect.anchoredPosition = rest;
            rect.localRotation = Quaternion.identity;
        }
    }

    public List<Anim> anim = new List<Anim>();

    UI ui;
    int version;

    void OnEnable()
    {
        Play(true);
    }

    void OnDisable()
    {
        Play(false);
    }

    void Play(bool inward)
    {
        // Runs started by an earlier Play compare their runVersion with this and stop.
        version++;
        if (ui == null) ui = FindObjectOfType<UI>();
        foreach (Anim a in anim)
        {
            if (a.active == (inward ? Active.Out : Active.In)) continue;
            ui.running++;
            ui.StartCoroutine(Run(a, inward, version));
        }
    }

    IEnumerator Run(Anim a, bool inward, int runVersion)
    {
        float delay = inward ? a.delayIn : a.delayOut;
        float time = inward ? a.timeIn : a.timeOut;
        Lerp curve = inward ? a.lerpIn : a.lerpOut;
        if (inward)
        {
            if (a.toDisable != null) a.toDisable.SetActive(true);
            // Sets the start pose before the delay, so the panel does not show at rest while it
            // waits.
            a.Apply(true, curve.Evaluate(0f));
        }
        for (float d = 0f; d < delay && runVersion == version; d += Time.deltaTime)
            yield return null;
        for (float t = 0f; t < time && runVersion == version; t += Time.deltaTime)
        {
            a.Apply(inward, curve.Evaluate(t / time));
            yield return null;
        }
        // A superseded run skips the final pose and leaves the rect to the newer run; running is
        // still decremented below.
        if (runVersion == version)
        {
            if (inward)
                a.Rest();
            else
            {
                a.Apply(false, curve.Evaluate(1f));
                if (a.toDisable != null) a.toDisable.SetActive(false);
            }
        }
        ui.running--;
    }
}
