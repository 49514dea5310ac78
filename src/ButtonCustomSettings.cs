/*
 * SetOn and SetOff switch a settings button between two looks by swapping the background sprite,
 * recoloring the icon and text, and showing or hiding every object in toActivate.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonCustomSettings
{
    public Image bgImage;
    public Image icn;
    public Text txt;

    public GameObject[] toActivate;

    public void SetOn(Sprite img)
    {
        bgImage.sprite = img;

        // icn and txt are optional and left untouched when null.
        if (icn != null) icn.color = new Color(29/255.0f, 13/255.0f, 106/255.0f);

        if (txt != null) txt.color = new Color(29/255.0f, 13/255.0f, 106/255.0f);

        foreach (GameObject child in toActivate)
        {
            child.SetActive(true);
        }
    }

    public void SetOff(Sprite img)
    {
        bgImage.sprite = img;

        // Mirrors SetOn with a second color shared by icon and text.
        if (icn != null) icn.color = new Color(89/255.0f, 72/255.0f, 62/255.0f);

        if (txt != null) txt.color = new Color(89/255.0f, 72/255.0f, 62/255.0f);

        foreach (GameObject child in toActivate)
        {
            child.SetActive(false);
        }
    }
}
