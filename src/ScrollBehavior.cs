using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollBehavior : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set in Awake, and static methods use them, so a later instance's Awake would replace the
    /// earlier one here.
    /// </summary>
    private static ScrollBehavior I;
    private static ScrollRect _scroll;
    public Animator crank;
    public GameObject scrollbar;
    /// <summary>
    /// _factor is the progress shared by both scripted animations.
    /// </summary>
    float _startValue, _endValue, _factor;

    bool _anim, _animC;
    float _pf;
    Vector2 _startPosition;
    Vector2 _endPosition;

    void Awake()
    {
        _scroll = GetComponent<ScrollRect>();
        I = this;
    }

    public static RectTransform Content()
    {
        return _scroll.content;
    }
    
    public static void Enable()
    {
        _scroll.enabled = true;
        I.scrollbar.SetActive(true);
    }

    public static void Disable()
    {
        _scroll.enabled = false;
        I.scrollbar.SetActive(false);
    }

    public static void Anim(float e, int n)
    {
        I.StartAnim(e, n);
    }

    /// <summary>
    /// Jumps to 1/n, then eases toward e, so n = 4 starts the scroll at 0.25. Does nothing when the
    /// content has no children.
    /// </summary>
    void StartAnim(float e, int n)
    {
        if (Content().childCount == 0)
            return;
        
        n = Mathf.FloorToInt(Mathf.Max(1, n));
        var d = Mathf.Max(1e-5f, 1f / n); // just to prevent 0 division
        _scroll.verticalNormalizedPosition = d;
        _anim = true;
        _startValue = _scroll.verticalNormalizedPosition;
        _endValue = e;
        _pf = _scroll.verticalNormalizedPosition;
        _factor = 0;
        crank.enabled = true;
        
        SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
    }

    public static void AnimContent()
    {
        I.StartAnimContent();
    }

    private void StartAnimContent()
    {
        _animC = true;
        // Slides the content from y = -106 up to zero.
        _scroll.content.anchoredPosition = new Vector2(0, -106f);
        _startPosition = new Vector2(0, -106f);
        _endPosition = Vector2.zero;
        _factor = 0;
        crank.enabled = true;
        
        SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
    }

    public static void AnimDown()
    {
        I.StartAnimDown();
    }

    private void StartAnimDown()
    {
        _animC = true;
        _scroll.content.anchoredPosition = Vector2.zero;
        _endPosition = new Vector2(0, -106f);
        _startPosition = Vector2.zero;
        _factor = 0;
        crank.enabled = true;
        
        SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
    }

    void Update()
    {
        if (!_anim && !_animC)
            return;

        // Progress rises by 4 per second, so a run lasts about a quarter second. Both animations
        // share this counter, so starting one resets the other's progress.
        _factor += Time.deltaTime * 4;
        // The scroll animation takes priority, and a content slide only advances once it has
        // finished.
        if (_anim)
        {
            // Lerp clamps t to 1, so the last frame's overshoot lands exactly on the end value.
            _scroll.verticalNormalizedPosition = Mathf.Lerp(_startValue, _endValue, _factor);
            if (_factor > 1.0f)
            {
                _anim = false;
                crank.enabled = false;
                SoundEventManager.I.StopLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
            }
        }
        else if (_animC)
        {
            _scroll.content.anchoredPosition = Vector2.Lerp(_startPosition, _endPosition, _factor);
            if (_factor > 1.0f)
            {
                _animC = false;
                crank.enabled = false;
                SoundEventManager.I.StopLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
            }
        }
    }

    public void DebugValue()
    {
    }

    public static void SetFactor(float value)
    {
        _scroll.verticalNormalizedPosition = value;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // User drags run the crank and sound for as long as the drag lasts, apart from the
        // scripted animations.
        crank.enabled = true;
        SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
    }

    public void OnEndDrag(PointerEventData data)
    {
        crank.enabled = false;
        SoundEventManager.I.StopLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
    }
}
