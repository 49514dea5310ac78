/*
 * Drives the mode menu, switching between a button panel and the story, custom, versus and shop
 * panels. OnEnable picks the panels from Globals: story with fewer than 10 unlocked levels, and
 * custom or versus when their load flags are set, after which the flags are cleared. The Go
 * methods first pass CanSwitch, then log a tracking event, play a sound and swap panels. Back
 * closes one panel at a time.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class CustomItem
{
    public GameObject ToActive;
    public string title_key;
}

public class ModeScript : MonoBehaviour
{

    [Header("UI")]
    public GameObject ButtonUI;
    public GameObject StoryUI;
    public GameObject StoryOverlay;
    public GameObject ShopUI;

    public GameObject FreeUI;

    public GameObject VersusUI;

    GameObject currentUI;

    // Use this for initialization
    void Start()
    {
    }

    bool delay_changed = false;

    protected void OnEnable()
    {
        // With fewer than 10 unlocked levels, each story Pan animation starts 1 earlier. Without
        // delay_changed, every re-enable would subtract again.
        if(Globals.I.level_unlocked.val < 10 && !delay_changed)
        {
            var p = StoryUI.GetComponent<Pan>();
            foreach (var anim in p.anim)
                anim.delayIn--;
            delay_changed = true;
        }

        StoryUI.SetActive(Globals.I.level_unlocked.val < 10);
        
        StoryOverlay.SetActive(false);

        if (Globals.I.LoadToCustom)
        {
            SetCustomPan();
        }
        else
        {
            FreeUI.SetActive(false);
        }

        if (Globals.I.LoadToVersus)
        {
            SetVersusPan();
        }
        else
        {
            VersusUI.SetActive(false);
        }

        // The button panel shows only when neither flag is set and at least 10 levels are
        // unlocked. For example, 12 unlocked with both flags false makes it visible.
        ButtonUI.SetActive(!Globals.I.LoadToCustom && !Globals.I.LoadToVersus && !(Globals.I.level_unlocked.val < 10));

        // Clearing the flags makes the next enable fall back to the default panels.
        Globals.I.LoadToCustom = false;
        Globals.I.LoadToVersus = false;
    }

    void SetCustomPan()
    {
        // Delays drop by 1.5 for this entrance only. ResetCustom adds the 1.5 back after 5 s.
        var p = FreeUI.GetComponent<Pan>();
        foreach (var anim in p.anim)
            anim.delayIn -= 1.5f;
        
        FreeUI.SetActive(true);

        StartCoroutine(ResetCustom());
    }


    IEnumerator ResetCustom()
    {
        yield return new WaitForSeconds(5f);

        var p = FreeUI.GetComponent<Pan>();
        foreach (var anim in p.anim)
            anim.delayIn += 1.5f;
        
    }

    void SetVersusPan()
    {
        var p = VersusUI.GetComponent<Pan>();
        foreach (var anim in p.anim)
            anim.delayIn -= 1.5f;

        VersusUI.SetActive(true);

        StartCoroutine(ResetVersusPan());
    }

    IEnumerator ResetVersusPan()
    {
        // The versus delays get their 1.5 back after 1.6 s.
        yield return new WaitForSeconds(1.6f);

        var p = VersusUI.GetComponent<Pan>();
        foreach (var anim in p.anim)
            anim.delayIn += 1.5f;
        
    }

    public void GoToStory()
    {
        if (!CanSwitch()) return;

        PluginScript.Instance.track("Modes/Story");
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_nextpage, 0);

        ButtonUI.SetActive(false);
        StoryUI.SetActive(true);
    }

    public void SetLevel()
    {
        // The scroll position is unlocked/levelCount minus 2/levelCount, floored at 0. For
        // example, 30 of 100 gives 0.28, and 1 of 100 gives -0.01, which becomes 0.
        FindObjectOfType<NixLevelMapOptimizer>().scrollRect.verticalNormalizedPosition = Mathf.Max(0f, (float)Globals.I.level_unlocked.val / (float)LevelsManagerPrefab.Instance.levelCount - 2f / LevelsManagerPrefab.Instance.levelCount);
    }

    public void GoToCustom()
    {
        if (!CanSwitch()) return;

        PluginScript.Instance.track("Modes/Custom");
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_nextpage, 0);

        ButtonUI.SetActive(false);
        FreeUI.SetActive(true);
        Globals.I.Custom = true;
    }


    public void GoToVersus()
    {
        if (!CanSwitch()) return;

        PluginScript.Instance.track("Modes/2Players");

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_nextpage, 0);

        ButtonUI.SetActive(false);
        VersusUI.SetActive(true);

        // Back leaves both mode values set to Versus.
        Globals.I.mode = Enums.eMode.Versus;
        Globals.I.level.mode = Enums.eMode.Versus;
    }

    public void GoToShop()
    {
        if (!CanSwitch()) return;

        PluginScript.Instance.track("Shop" + Application.loadedLevelName + " /");

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0);

        ShopUI.SetActive(true);
    }

    public bool Back()
    {
        // Checks shop, story, free, then versus, and closes only the first active one. It returns
        // false when nothing was open, and also when story closes with fewer than 10 levels, since
        // no button panel follows.
        if (ShopUI.activeSelf)
        {
            ShopUI.SetActive(false);
            return true;
        }

        if (StoryUI.activeSelf)
        {
            StoryUI.SetActive(false);
            PluginScript.Instance.track("Modes");

            if (Globals.I.level_unlocked.val < 10)
                return false;

            ButtonUI.SetActive(true);
            return true;
        }

        if (FreeUI.activeSelf)
        {
            Globals.I.Custom = false;
            FreeUI.SetActive(false);
            PluginScript.Instance.track("Modes");
            ButtonUI.SetActive(true);
            return true;
        }
        if (VersusUI.activeSelf)
        {
            VersusUI.SetActive(false);
            PluginScript.Instance.track("Modes");
            ButtonUI.SetActive(true);
            return true;
        }
        ButtonUI.SetActive(false);
        return false;
    }


    static string FormatSeconds(float elapsed)
    {
        // For example, 125.678 s gives 12567 hundredths, which is 2 min and 5 s, shown as "02:05".
        int hundredths = (int)(elapsed * 100);

        int minutes = hundredths / 6000;
        int seconds = hundredths % 6000 / 100;
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    private void PlaySound(bool init)
    {
        if (init) return;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0);
    }

    public bool CanSwitch()
    {
        // Switching is refused while the UI animates, a PopUpScript exists, or the click or
        // next-page sound is playing. Because the switch itself plays one of those sounds, a quick
        // second tap is rejected.
        var isPopupActive = FindObjectOfType<PopUpScript>() != null;
        var isSoundPlaying = SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying;

        return !(FindObjectOfType<UI>().inAnim || isPopupActive || isSoundPlaying);
    }

    public void PlayClick()
    {
        // Skips the click while either menu sound still plays, so taps don't stack sounds.
        var isSoundPlaying = SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying;

        if (isSoundPlaying) return;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0);        
    }

}
