using UnityEngine;
using UnityEngine.UI;

public class TextIncrementAnim : MonoBehaviour
{
    Text _t;
    int _c, _s, _current, _previous;
    float _d;
    bool started = false;

    // Use this for initialization
    void Start()
    {
        _t = GetComponent<Text>();
    }

    /// <summary>
    /// count is the final value, not an increment.
    /// </summary>
    public void StartAnim(int start, int count)
    {
        _s = start;
        _c = count;
        _current = 0;
        _previous = 0;
        _d = 0;
        started = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!started) return;
        // At half speed the lerp reaches the end value after 2 s, and Lerp clamps there. The
        // update stops once _d passes 2, about 4 s in.
        _d += Time.deltaTime / 2f;
        _previous = _current;
        _current = Mathf.FloorToInt(Mathf.Lerp(_s, _c, _d));
        _t.text = _current.ToString();
        if (_d > 2) started = false;
    }
}
