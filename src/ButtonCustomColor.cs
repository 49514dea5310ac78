/*
 * Setting selected tweens the background color forward or back and shows or hides the check mark.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonCustomColor
{
    public Image bg;
    public GameObject check;

    private bool _selected;
    public bool selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            if (_selected)
            {
                bg.GetComponent<TweenColor>().PlayForward();
            }
            else
            {
                bg.GetComponent<TweenColor>().PlayReverse();
            }

            check.SetActive(_selected);
            // The scale tween plays only on selection; deselecting just hides the check without
            // reversing it.
            if (check.activeSelf)
            {
                check.GetComponent<TweenScale>().PlayForward();
            }
        }
    }
}
