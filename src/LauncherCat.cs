using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LauncherCat
{
    public CanvasGroup cg;
    public Image bg_circle;
    public Enums.eColor color;
    bool s;
    public bool Selected
    {
        get
        {
            return s;
        }
        // The setter applies visuals: selected is full opacity with circle, unselected is 40%
        // without.
        set
        {
            s = value;
            cg.alpha = s ? 1 : .4f;
            bg_circle.enabled = s;
        }
    }
}
