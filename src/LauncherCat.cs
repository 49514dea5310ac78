/*
 * Setting Selected shows the item at full opacity with its circle, or at 0.4 alpha with the circle
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LauncherCat
{
    public CanvasGroup cg;
    public Image bg_circle;
    public Enums.eColor color;
    bool _selected;
    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            cg.alpha = _selected ? 1 : .4f;
            bg_circle.enabled = _selected;
        }
    }
}
