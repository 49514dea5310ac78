/*
 * Holds the UI references for one bonus button that has two looks. Setting isOn stores the flag
 * and restyles every referenced element at once, so all fields must be assigned before isOn is
 * first set.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LauncherBonusButton
{
    public Image Bg;
    public Sprite bg_on, bg_off;
    public Image icn;
    public Sprite icn_on, icn_off;
    public Image icn_lock;
    public Image icn_check;
    public Text amount;
    public Image icn_vignette;
    public Sprite icn_von,icn_voff;
    public Text desc;

    bool on;
    public bool isOn {
        get{
            return on;
        }
        set{
            on = value;
        if (on)
            SetOn();   
        else
            SetOff();
        }
    }
    
    void SetOn()
    {
        // In both states the button stays interactable and the check icon stays hidden. The states
        // differ in sprites, amount visibility, the lock icon and the description color.
        Bg.GetComponent<Button>().interactable = true;
        Bg.sprite = bg_on;
        icn.sprite = icn_on;
        amount.enabled = true;
        icn_lock.enabled = false;
        icn_check.enabled = false;
        icn_vignette.sprite = icn_von;
        desc.color = new Color(.11372549f,.050980393f,.41568628f);
              
    }

    void SetOff()
    {
        Bg.GetComponent<Button>().interactable = true;
        Bg.sprite = bg_off;
        icn.sprite = icn_off;
        amount.enabled = false;
        icn_lock.enabled = true;
        icn_check.enabled = false;
        icn_vignette.sprite = icn_voff;
        desc.color = new Color(.34901962f, .28235295f, .24313726f);
    }
}
