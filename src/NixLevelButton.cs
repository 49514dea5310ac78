/*
 * Shows one level on the level-select map and starts that level when tapped. The map builder calls
 * setLevel once per level point, which sets the label and stars, marks the next level to play,
 * configures the attached LevelSetter and adds to the shared level count. OnClick then either
 * refuses a locked level, offers a video when no lives are left, or opens the launcher for this
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class NixLevelButton : MonoBehaviour
{

    public Text textButton;
    public Image Star1Button, Star2Button, Star3Button;
    public Image BackButton;

    public Sprite StarFull, StarEmpty;
    public Sprite BackOn, BackOff;

    public GameObject scaler;

    public int levelIdx;
    public bool isLocked;
    public int stars;


    /// <summary>
    /// The label shows the 1-based number, so index 4 reads "5".
    /// </summary>
    public void setLevel(int LevelIdx, bool unlocked, int Stars, Transform pawRotation, Transform textPosition)
    {
        textButton.text = (LevelIdx + 1).ToString();
        levelIdx = LevelIdx;
        stars = Stars;
        // Locking is decided by the globally unlocked index: with level_unlocked at 7, indices 0
        // to 7 are playable and 8 upward are locked.
        isLocked = (levelIdx > Globals.I.level_unlocked.val);

        if (isLocked)
        {
            Star1Button.enabled = false;
            Star2Button.enabled = false;
            Star3Button.enabled = false;
            BackButton.sprite = BackOff;
        }
        else
        {
            Star1Button.enabled = true;
            Star2Button.enabled = true;
            Star3Button.enabled = true;

            BackButton.sprite = BackOn;

            // Stars fill left to right. With Stars = 2, the first two are full and the third is
            // empty; 0 leaves all three empty.
            if (Stars > 0)
            {
                Star1Button.sprite = StarFull;
            }
            else
            {
                Star1Button.sprite = StarEmpty;
            }

            if (Stars > 1)
            {
                Star2Button.sprite = StarFull;
            }
            else
            {
                Star2Button.sprite = StarEmpty;
            }

            if (Stars > 2)
            {
                Star3Button.sprite = StarFull;
            }
            else
            {
                Star3Button.sprite = StarEmpty;
            }

            // Only the level equal to the unlocked index, the next one to play, gets the scaler,
            // placed at the text position.
            if (levelIdx == Globals.I.level_unlocked.val)
            {
                scaler.SetActive(true);
                scaler.transform.localPosition = textPosition.localPosition;
            }
            else
            {
                scaler.SetActive(false);
            }
        }
        // Runs for locked and unlocked buttons alike. InitMap resets level_count to zero before
        // building, so the count ends up as the number of buttons set.
        GetComponent<LevelSetter>().SetLevel(LevelIdx + 1, pawRotation, textPosition);
        LevelSetterManager.I.level_count++;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void OnClick()
    {
        if (isLocked)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, 0);
            Debug.LogWarning("LOCKED level idx : " + levelIdx);
        }
        else if (BonusManager.GetItemBalance("lives") == 0)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, 0);
            UnityAdsManager.I.AskVideoForLife();
        }
        else
        {
            PluginScript.Instance.showPub(0, 0, 0);
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0);
            // Indexes the shared level list by this button's absolute level index, so that list
            // must hold an entry there.
            Globals.I.level = LevelSetterManager.I.levels[levelIdx];
            Globals.I.mode = LevelSetterManager.I.levels[levelIdx].mode;
            FindObjectOfType<HomeScript>().LauncherUI.SetActive(true);
        }
    }

    /// <summary>
    /// 1-based position among siblings, independent of levelIdx.
    /// </summary>
    public int GetNumber()
    {
        return transform.GetSiblingIndex() + 1;
    }
}
