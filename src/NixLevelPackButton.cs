/*
 * A world (pack) button on the map: it shows locked or unlocked art and, when tapped while
 * unlocked, asks the level selector to open that pack's levels.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class NixLevelPackButton : MonoBehaviour
{
    public Text textButton;
    public Image BackButton;

    public Sprite BackOn;
    public Sprite BackOff;

    public int packIdx;
    public bool isLocked;

    //velocity
    public void ShowItIfItCurrentLevel()
    {
        Debug.LogWarning("TODO ShowItIfItCurrentLevel");
        if (isLocked)
        {
            return;
        }

        // Moves the scroll content so this button's world y lands at mid-screen. With a 1920-pixel
        // screen (960 after integer halving) and the button at y 400, the content rises by 560.
        ScrollRect sr = GetComponentInParent<ScrollRect>();
        RectTransform rt = sr.content;

        Vector3 vPos = rt.transform.position;
        vPos.y += (Screen.height / 2) - transform.position.y;

        rt.transform.position = vPos;

        // Adds a small upward velocity after the jump.
        sr.velocity = Vector2.up * 10f;
    }

    public void setPack(int PackIdx, bool unlocked)
    {
        textButton.text = "World\n" + (PackIdx + 1).ToString();
        packIdx = PackIdx;
        // Locking comes straight from the passed flag; the sprite follows it.
        isLocked = !unlocked;
        if (isLocked)
        {
            BackButton.sprite = BackOff;
        }
        else
        {
            BackButton.sprite = BackOn;
        }
    }

    public void OnClick()
    {
        if (isLocked)
        {
            Debug.LogWarning("LOCKED pack idx : " + packIdx);
        }
        else
        {
            Debug.Log("Load pack idx : " + packIdx);
            // packIdx indexes levelSetups, so that array needs an entry for every unlocked pack
            // shown.
            NixLevelSelectorManager.Instance.showLevelPack(NixLevelSelectorManager.Instance.levelSetups[packIdx], packIdx);
        }
    }

	/// <summary>
	/// 1-based position among siblings, independent of packIdx.
	/// </summary>
	public int GetNumber()
	{
		return transform.GetSiblingIndex() + 1;
	}

}
