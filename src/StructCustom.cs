/*
 * SetOn and SetOff toggle a minus/plus stepper row between an enabled and disabled look, taking
 * the button sprites and label text from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StructCustom
{
    public Button minusButton;
    public Button plusButton;
    public Image bg;
    public Text txt;

    public void SetOff(Sprite mb_off, Sprite pb_off, string text)
    {
        minusButton.interactable = false;
        minusButton.GetComponent<Image>().sprite = mb_off;

        plusButton.interactable = false;
        plusButton.GetComponent<Image>().sprite = pb_off;

        // The disabled look uses a fixed muted background and text color, while SetOn uses white
        // text on another fixed background.
        bg.color = new Color(163/255.0f, 153/255.0f, 144/255.0f);
  
        txt.text = text;
        txt.color = new Color(89/255.0f, 72/255.0f, 62/255.0f);
    }

    public void SetOn(Sprite mb_on, Sprite pb_on, string text)
    {
        minusButton.interactable = true;
        // GetComponents<Image>()[0] reaches the same first Image that SetOff gets through
        // GetComponent<Image>().
        minusButton.GetComponents<Image>()[0].sprite = mb_on;

        plusButton.interactable = true;
        plusButton.GetComponents<Image>()[0].sprite = pb_on;

        bg.color = new Color(29 / 255.0f, 13 / 255.0f, 106 / 255.0f);

        txt.text = text;
        txt.color = Color.white;
    }
}
