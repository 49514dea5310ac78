using UnityEngine;
using UnityEngine.UI;

public class TextIncrementAnim : MonoBehaviour
{
    Text _text;
    int _end, _start, _current, _previous;
    float _progress;
    bool started = false;

    // Use this for initialization
    void Start()
    {
        _text = GetComponent<Text>();
    }

    /// <summary>
    /// count is the final value, not an increment.
    /// </summary>
    public void StartAnim(int start, int count)
    {
        _start = start;
        _end = count;
        _current = 0;
        _previous = 0;
        _progress = 0;
        started = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!started) return;
        // At half speed the lerp reaches the end value after 2 s, and Lerp clamps there. The
        // update stops once _progress passes 2, about 4 s in.
        _progress += Time.deltaTime / 2f;
        _previous = _current;
        _current = Mathf.FloorToInt(Mathf.Lerp(_start, _end, _progress));
        _text.text = _current.ToString();
        if (_progress > 2) started = false;
    }
}
