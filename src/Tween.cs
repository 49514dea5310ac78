/*
 * Each Tween turns one progress value into a property. Play resets the wait to delay and progress
 * to 0. Update counts the wait down, then advances progress by deltaTime / duration, reads the
 * Lerp curve and hands the result to the subclass's Apply. Each subclass blends its own from and
 * to linearly by that value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Plays a value from "from" to "to" (forward) or back (reverse) over duration after delay;
/// onFinish runs at the end. inverseReadingIn reads the curve from its end (an ease-out becomes an ease-in).
/// </summary>
public abstract class Tween : MonoBehaviour
{
    public Lerp curve;
    public float delay;
    public float duration = 0.3f;
    public bool inverseReadingIn;
    public UnityEvent onFinish = new UnityEvent();

    bool playing, forward;
    float wait, progress;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Stop()
    {
        playing = false;
    }

    void Play(bool fwd)
    {
        forward = fwd;
        playing = true;
        // Restarting always begins from the start value, not from where a running tween is.
        wait = delay;
        progress = 0f;
    }

    void Update()
    {
        if (!playing) return;
        if (wait > 0f)
        {
            wait -= Time.deltaTime;
            // The frame in which the wait runs out still returns, so progress starts on the next
            // frame.
            return;
        }
        // Duration 0.3 with 0.1 s frames gives 0.33, 0.67, 1; a duration of 0 finishes on the
        // first frame.
        progress = duration > 0f ? Mathf.Min(1f, progress + Time.deltaTime / duration) : 1f;
        // The mirrored reading still gives 0 at the start and 1 at the end: 1 - Evaluate(1 -
        // progress).
        float f = inverseReadingIn ? 1f - curve.Evaluate(1f - progress) : curve.Evaluate(progress);
        Apply(forward ? f : 1f - f);
        if (progress < 1f) return;
        // Cleared before onFinish, so a handler that calls PlayForward or PlayReverse restarts the
        // tween.
        playing = false;
        onFinish.Invoke();
    }

    protected abstract void Apply(float f);
}

public class TweenAnchoredPosition : Tween
{
    public Vector2 from, to;

    protected override void Apply(float f)
    {
        GetComponent<RectTransform>().anchoredPosition = from + (to - from) * f;
    }
}

public class TweenScale : Tween
{
    public Vector3 from, to = Vector3.one;

    protected override void Apply(float f)
    {
        transform.localScale = from + (to - from) * f;
    }
}

/// <summary>
/// Local euler angles.
/// </summary>
public class TweenRotation : Tween
{
    public Vector3 from, to;

    protected override void Apply(float f)
    {
        // Angles are blended before conversion, so from 0 to 360 on z turns a full circle, with
        // 180 at f = 0.5.
        transform.localRotation = Quaternion.Euler(from + (to - from) * f);
    }
}

public class TweenColor : Tween
{
    public Color from, to = Color.white;

    protected override void Apply(float f)
    {
        GetComponent<Graphic>().color = from + (to - from) * f;
    }
}

/// <summary>
/// Alpha of the object's CanvasGroup.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class TweenFade : Tween
{
    public float from, to = 1f;

    protected override void Apply(float f)
    {
        GetComponent<CanvasGroup>().alpha = from + (to - from) * f;
    }
}
