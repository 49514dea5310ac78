/*
 * On each enable, shows removeColor from unlocked level 15 and removeSlot from 25, hiding each
 * below its threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableBeforeLevel : MonoBehaviour {

    public GameObject removeColor;
    public GameObject removeSlot;

    public void OnEnable()
    {
        removeColor.SetActive(Globals.I.level_unlocked.val >= 15);
        removeSlot.SetActive(Globals.I.level_unlocked.val >= 25);
    }
}
