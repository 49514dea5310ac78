using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonCustomColor
{
    public Image bg;
    public GameObject check;

    private bool _s;
    public bool selected
    {
        get
        {
            return _s;
        }
        set
        {
            // Both bg and check need TweenColor and TweenScale components, or GetComponent returns
            // null and the call throws.
            _s = value;
            if (_s)
            {
                bg.GetComponent<TweenColor>().PlayForward();
            }
            else
            {
                bg.GetComponent<TweenColor>().PlayReverse();
            }

            check.SetActive(_s);
            // Only the appearing check mark is scaled in; hiding it is instant.
            if (check.activeSelf)
            {
                check.GetComponent<TweenScale>().PlayForward();
            }
        }
    }
}
