/*
 * Drives a settings screen for a custom game or a versus game. WaitInit builds a Level called
 * customLvl from values saved in Globals and fills in the UI. Button and toggle handlers then edit
 * that Level. Each handler writes the change back to the custom_ or versus_ Globals entry, chosen
 * by VersusScreen. Most handlers then call SetCoins to recompute the shown coin total. Click
 * sounds stay silent until SetInit is called from outside. LaunchGame hands customLvl to Globals
 * and starts loading the "Loading" scene from the click sound's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomSettings : MonoBehaviour
{
    /// <summary>
    /// Picks which Globals entries are read and written. When true, SetMode returns at once,
    /// SetCoins computes nothing, and LaunchGame forces the Versus mode.
    /// </summary>
    public bool VersusScreen;
    public Sprite btn_on;
    public Sprite btn_off;
    public Sprite btn_min_on;
    public Sprite btn_min_off;
    public Sprite btn_max_on;
    public Sprite btn_max_off;
    public Text txt_title;
    public Text txt_coins;
    /// <summary>
    /// Last total from SetCoins; LaunchGame copies it into Globals.I.coinsCustom.
    /// </summary>
    private int coinsValue;
    public GameObject ButtonBar;
    /// <summary>
    /// The highlighted mode and settings-tab buttons. Every switch turns the previous one off and
    /// the new one on.
    /// </summary>
    private ButtonCustomSettings currModeButton;
    private ButtonCustomSettings currSettingButton;
    /// <summary>
    /// Created in WaitInit; every handler reads it, so handlers depend on WaitInit having run
    /// first.
    /// </summary>
    private Level customLvl;
    /// <summary>
    /// Only SetInit sets this to true. While it is false, the click, more/less and cat sounds are
    /// skipped, so the loading in WaitInit makes no noise.
    /// </summary>
    private bool isInitialized;

    [Header("Mode buttons")]
    public ButtonCustomSettings Btn_Classique;
    public ButtonCustomSettings Btn_Enigma;
    public ButtonCustomSettings Btn_Memory;
    [Header("Settings buttons")]
    public ButtonCustomSettings Btn_Colors;
    public ButtonCustomSettings Btn_PlayedTries;
    public ButtonCustomSettings Btn_VisibleLines;
    public ButtonCustomSettings Btn_ToGuess;
    public ButtonCustomSettings Btn_Goal;
    public ButtonCustomSettings Btn_TimeLimit;
    public ButtonCustomSettings Btn_TriesLimit;
    public ButtonCustomSettings Btn_Difficulty;

    //GAME MODE
    public void SetMode(int mode)
    {
        if (VersusScreen) return;
        // Captured before currModeButton changes, so Replace can turn this button off after its
        // delay.
        ButtonCustomSettings oldB = currModeButton;
        switch (mode)
        {
            case (int)Enums.eMode.Classic:
                if (currModeButton == Btn_Classique)
                    return;

                // The bar is hidden here. Replace shows it again 0.35 s later and swaps the
                // highlights.
                ButtonBar.SetActive(false);
                StartCoroutine(Replace(oldB));
                currModeButton = Btn_Classique;

                // Classic has no visible-lines or played-tries tab, so an open tab of either kind
                // falls back to Colors.
                if (currSettingButton == Btn_VisibleLines)
                {
                    Btn_VisibleLines.SetOff(btn_off);
                    currSettingButton = Btn_Colors;
                    currSettingButton.SetOn(btn_on);
                }
                else if (currSettingButton == Btn_PlayedTries)
                {
                    Btn_PlayedTries.SetOff(btn_off);
                    currSettingButton = Btn_Colors;
                    currSettingButton.SetOn(btn_on);
                }
                break;

            case (int)Enums.eMode.Enigma:
                if (currModeButton == Btn_Enigma)
                    return;

                ButtonBar.SetActive(false);
                StartCoroutine(Replace(oldB));
                currModeButton = Btn_Enigma;

                // Enigma has no visible-lines tab, so that tab moves to played tries.
                if (currSettingButton == Btn_VisibleLines)
                {
                    Btn_VisibleLines.SetOff(btn_off);
                    currSettingButton = Btn_PlayedTries;
                    currSettingButton.SetOn(btn_on);
                }
                break;

            case (int)Enums.eMode.Memory:
                if (currModeButton == Btn_Memory)
                    return;

                ButtonBar.SetActive(false);
                StartCoroutine(Replace(oldB));
                currModeButton = Btn_Memory;

                // Memory has no played-tries tab, so that tab moves to visible lines.
                if (currSettingButton == Btn_PlayedTries)
                {
                    Btn_PlayedTries.SetOff(btn_off);
                    currSettingButton = Btn_VisibleLines;
                    currSettingButton.SetOn(btn_on);
                }
                break;
        }
        // The int is cast straight to eMode. Only the three cases above change the highlighted
        // button, but any value is stored.
        customLvl.mode = (Enums.eMode)mode;
        if (VersusScreen)
            Globals.I.versus_mode.val = mode;
        else
            Globals.I.custom_mode.val = mode;
        SetCoins();
        PlayClickSound(isInitialized);
    }
    /// <summary>
    /// Reads currModeButton when it resumes, so it lights whichever mode is current 0.35 s after
    /// the call.
    /// </summary>
    IEnumerator Replace(ButtonCustomSettings oldButton)
    {
        yield return new WaitForSeconds(0.35f);
        ButtonBar.SetActive(true);
        oldButton.SetOff(btn_off);
        currModeButton.SetOn(btn_on);
    }

    //OPTIONS
    public void SelectButton(int index)
    {
        currSettingButton.SetOff(btn_off);
        switch (index)
        {
            case 0:
                currSettingButton = Btn_Colors;
                txt_title.text = TextManager.translate["res_colors"].ToUpper();
                break;
            case 1:
                currSettingButton = Btn_PlayedTries;
                txt_title.text = TextManager.translate["res_alreadyplayed"].ToUpper();
                break;
            case 2:
                currSettingButton = Btn_VisibleLines;
                txt_title.text = TextManager.translate["res_visibleLines"].ToUpper();
                break;
            case 3:
                currSettingButton = Btn_ToGuess;
                txt_title.text = TextManager.translate["res_toguess"].ToUpper();
                break;
            case 4:
                currSettingButton = Btn_Goal;
                txt_title.text = TextManager.translate["res_goal"].ToUpper();
                break;
            case 5:
                currSettingButton = Btn_TimeLimit;
                txt_title.text = TextManager.translate["res_timelimit"].ToUpper();
                break;
            case 6:
                currSettingButton = Btn_TriesLimit;
                txt_title.text = TextManager.translate["res_tries"].ToUpper();
                break;
            case 7:
                currSettingButton = Btn_Difficulty;
                txt_title.text = TextManager.translate["res_difficulty"].ToUpper();
                break;
            default:
                break;
        }
        currSettingButton.SetOn(btn_on);
        PlayClickSound(isInitialized);
    }

    //COLORS
    [Header("Color Settings")]
    public ButtonCustomColor[] colorsButton;
    public GameObject ColorAlert;
    
    /// <summary>
    /// c is an eColor value starting at 1, so colorsButton and the saved colour arrays are indexed
    /// with c - 1. Each call toggles that colour in or out.
    /// </summary>
    public void SetColor(int c)
    {
        if (customLvl.colors.Contains((Enums.eColor)c))
        {
            // At least three colours must stay selected. With exactly three, removing one plays
            // the wrong sound, shows the alert and changes nothing.
            if (customLvl.colors.Count <= 3)
            {
                SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
                StartCoroutine(ShowColorAlert());
                return;
            }
            customLvl.colors.Remove((Enums.eColor)c);
            colorsButton[c - 1].selected = false;
            if (VersusScreen)
                Globals.I.versus_colors[c - 1] = false;
            else
                Globals.I.custom_colors[c - 1] = false;
            // Same rule as AddToGuess: fewer colours than slots force duplicates on.
            if (customLvl.slotsQT > customLvl.colors.Count && !customLvl.withDuplicate)
                TG_ColorDouble.isOn = true;

            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click);
        }
        else
        {
            // Adding a colour has no upper check here; the count is limited only by the number of
            // colour buttons.
            customLvl.colors.Add((Enums.eColor)c);
            colorsButton[c - 1].selected = true;
            if (VersusScreen)
                Globals.I.versus_colors[c - 1] = true;
            else
                Globals.I.custom_colors[c - 1] = true;

            // A random cat sound plays only after SetInit, so the default colours added in
            // WaitInit play none.
            if (isInitialized)
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat[UnityEngine.Random.Range(0, AudioCollection.I.sfx_ingame_cat.Length)]);
        }
        SetCoins();
    }

    IEnumerator ShowColorAlert()
    {
        // The alert stays on for 2 s and is then hidden again.
        ColorAlert.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        ColorAlert.SetActive(false);
    }

    [Header("PlayedTries")]
    public Text Txt_PlayedTries;
    public Image Plus_PlayedTries;
    public Image Minus_PlayedTries;
    public void AddPlayedTries(int i)
    {
        // Keeps alreadyPlayed between 1 and 10 for steps of 1. A step landing on 0 or on 11 is
        // refused.
        if (customLvl.alreadyPlayed + i <= 0 || customLvl.alreadyPlayed + i == 11)
            return;
        // With the new count above tries + 1, tries is raised to the old count plus one. For
        // example, tries 1, alreadyPlayed 5 and i = 1 give 6 > 2, so tries becomes 6.
        if (customLvl.mode == Enums.eMode.Enigma && customLvl.alreadyPlayed + i > customLvl.tries + 1)
            customLvl.tries = customLvl.alreadyPlayed + 1;

        customLvl.alreadyPlayed += i;
        // With a tries limit on, the limit stays above alreadyPlayed. For example, tries 4,
        // alreadyPlayed 3 and i = 1 make alreadyPlayed 4; since 4 <= 4, tries becomes 5.
        if (customLvl.withTries && customLvl.tries <= customLvl.alreadyPlayed)
            customLvl.tries = customLvl.alreadyPlayed + 1;

        Txt_PlayedTries.text = customLvl.alreadyPlayed.ToString();
        if (VersusScreen)
            Globals.I.versus_enigma_ap.val = customLvl.alreadyPlayed;
        else
            Globals.I.custom_enigma_ap.val = customLvl.alreadyPlayed;
        Plus_PlayedTries.sprite = customLvl.alreadyPlayed == 10 ? btn_max_off : btn_max_on;
        Minus_PlayedTries.sprite = customLvl.alreadyPlayed == 1 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("VisibleLines")]
    public Text Txt_visibleLines;
    public Image Plus_VisibleLines;
    public Image Minus_VisibleLines;
    public void AddVisibleLines(int i)
    {
        // Range 1 to 6 for steps of 1.
        if (customLvl.visible + i <= 0 || customLvl.visible + i == 7)
            return;
        customLvl.visible += i;

        Txt_visibleLines.text = customLvl.visible.ToString();
        if (VersusScreen)
            Globals.I.versus_memory_visible.val = customLvl.visible;
        else
            Globals.I.custom_memory_visible.val = customLvl.visible;
        Plus_VisibleLines.sprite = customLvl.visible == 6 ? btn_max_off : btn_max_on;
        Minus_VisibleLines.sprite = customLvl.visible == 1 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("ToGuess")]
    public Text Txt_ToGuess;
    public Image Plus_ToGuess;
    public Image Minus_ToGuess;
    public void AddToGuess(int i)
    {
        // Range 3 to 10 for steps of 1.
        if (customLvl.slotsQT + i <= 2 || customLvl.slotsQT + i == 11)
            return;
        customLvl.slotsQT += i;
        // More slots than colours can't be filled without repeats, so duplicates are switched on.
        if (customLvl.slotsQT > customLvl.colors.Count && !customLvl.withDuplicate)
            TG_ColorDouble.isOn = true;
        Txt_ToGuess.text = customLvl.slotsQT.ToString();
        if (VersusScreen)
            Globals.I.versus_to_guess.val = customLvl.slotsQT;
        else
            Globals.I.custom_to_guess.val = customLvl.slotsQT;
        Plus_ToGuess.sprite = customLvl.slotsQT == 10 ? btn_max_off : btn_max_on;
        Minus_ToGuess.sprite = customLvl.slotsQT == 3 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("Goal")]
    public Text Txt_Goal;
    public Image Plus_Goal;
    public Image Minus_Goal;
    public void AddGoal(int i)
    {
        // Range 1 to 10 for steps of 1.
        if (customLvl.goal + i <= 0 || customLvl.goal + i == 11)
            return;
        customLvl.goal += i;
        Txt_Goal.text = customLvl.goal.ToString();
        if (VersusScreen)
            Globals.I.versus_goal.val = customLvl.goal;
        else
            Globals.I.custom_goal.val = customLvl.goal;
        Plus_Goal.sprite = customLvl.goal == 10 ? btn_max_off : btn_max_on;
        Minus_Goal.sprite = customLvl.goal == 1 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("TriesLimit")]
    public StructCustom TriesStruct;
    public ButtonCustomSettings TriesYesButton;
    public ButtonCustomSettings TriesNoButton;
    public void SetTries(bool withTries)
    {
        // Runs before withTries is set, so AddPlayedTries' own raise of tries doesn't fire.
        // Example: tries 3 and alreadyPlayed 5 give AddPlayedTries(-3), which leaves alreadyPlayed
        // at 2. With tries 1, the target would be 0, so AddPlayedTries refuses and alreadyPlayed
        // stays as it was.
        if (customLvl.mode == Enums.eMode.Enigma && withTries && customLvl.tries <= customLvl.alreadyPlayed)
            AddPlayedTries(customLvl.tries - 1 - customLvl.alreadyPlayed);

        customLvl.withTries = withTries;
        if (VersusScreen)
            Globals.I.versus_withTry.val = withTries;
        else
            Globals.I.custom_withTry.val = withTries;
        if (customLvl.withTries)
        {
            TriesYesButton.SetOn(btn_on);
            // The shown limit comes from the saved value, not from customLvl.tries.
            TriesStruct.SetOn(btn_min_on, btn_max_on, VersusScreen ? Globals.I.versus_tryLimit.val.ToString() : Globals.I.custom_tryLimit.val.ToString());
            TriesNoButton.SetOff(btn_off);
        }
        else
        {
            TriesYesButton.SetOff(btn_off);
            TriesNoButton.SetOn(btn_on);
            // When switched off, the value shows as "--" and both arrows use their off sprites.
            TriesStruct.SetOff(btn_min_off, btn_max_off, "--");
        }
        PlayClickSound(isInitialized);
        SetCoins();
    }

    public Image Plus_Tries;
    public Image Minus_Tries;
    public void AddTries(int i)
    {
        // Range 1 to 20 for steps of 1. The checks apply whether or not the limit is switched on.
        if (customLvl.tries + i <= 0 || customLvl.tries + i == 21)
            return;

        // Keeps the new limit above alreadyPlayed. For example, tries 5 and alreadyPlayed 4 with
        // i = -1 gives 4 <= 4, so alreadyPlayed becomes 3 and tries becomes 4.
        if (customLvl.mode == Enums.eMode.Enigma && customLvl.tries + i <= customLvl.alreadyPlayed)
            AddPlayedTries(customLvl.tries + i - 1 - customLvl.alreadyPlayed);

        customLvl.tries += i;
        if (VersusScreen)
            Globals.I.versus_tryLimit.val = customLvl.tries;
        else
            Globals.I.custom_tryLimit.val = customLvl.tries;
        TriesStruct.txt.text = customLvl.tries.ToString();
        Plus_Tries.sprite = customLvl.tries == 20 ? btn_max_off : btn_max_on;
        Minus_Tries.sprite = customLvl.tries == 1 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("TimeLimit")]
    public StructCustom TimeStruct;
    public ButtonCustomSettings TimeYesButton;
    public ButtonCustomSettings TimeNoButton;
    public void SetTime(bool withTime)
    {
        customLvl.withTime = withTime;
        if (VersusScreen)
            Globals.I.versus_withTime.val = withTime;
        else
            Globals.I.custom_withTime.val = withTime;

        if (customLvl.withTime)
        {
            TimeYesButton.SetOn(btn_on);
            // The saved limit in seconds is shown as mm:ss through FormatSeconds.
            TimeStruct.SetOn(btn_min_on, btn_max_on, FormatSeconds(VersusScreen ? Globals.I.versus_timeLimit.val : Globals.I.custom_timeLimit.val));
            TimeNoButton.SetOff(btn_off);
        }
        else
        {
            TimeYesButton.SetOff(btn_off);
            TimeNoButton.SetOn(btn_on);
            TimeStruct.SetOff(btn_min_off, btn_max_off, "--:--");
        }
        PlayClickSound(isInitialized);
        SetCoins();
    }

    public Image Plus_Time;
    public Image Minus_Time;
    public void AddTime(int i)
    {
        // With steps of 30, 720 + 30 = 750 and 60 - 30 = 30 are both refused. That keeps time
        // between 60 and 720, the values where the sprites below switch to their off images.
        if (customLvl.time + i <= 30 || customLvl.time + i == 750)
            return;

        customLvl.time += i;
        if (VersusScreen)
            Globals.I.versus_timeLimit.val = Mathf.FloorToInt(customLvl.time);
        else
            Globals.I.custom_timeLimit.val = Mathf.FloorToInt(customLvl.time);

        TimeStruct.txt.text = FormatSeconds(customLvl.time);
        Plus_Time.sprite = customLvl.time == 720 ? btn_max_off : btn_max_on;
        Minus_Time.sprite = customLvl.time == 60 ? btn_min_off : btn_min_on;
        PlayMoreLessSound(isInitialized);
        SetCoins();
    }

    [Header("Difficulty")]
    public Toggle TG_KidMode;
    public Toggle TG_ColorDouble;
    public Toggle TG_EmptySlots;
    public void ToggleKidMode()
    {
        // Sets the global EasyMode right away, not only when the game is launched.
        Globals.I.EasyMode = TG_KidMode.isOn;
        if (VersusScreen)
            Globals.I.versus_kidmode.val = TG_KidMode.isOn;
        else
            Globals.I.custom_kidmode.val = TG_KidMode.isOn;
        // The scale tween plays only when the toggle is switched on.
        if (TG_KidMode.isOn && TG_KidMode.GetComponentInChildren<TweenScale>() != null)
            TG_KidMode.GetComponentInChildren<TweenScale>().PlayForward();
        PlayClickSound(isInitialized);
        SetCoins();
    }
    public void ToggleColorDouble()
    {
        // Duplicates cannot be turned off while there are fewer colours than slots: the toggle goes
        // back on, and withDuplicate and the saved value stay unchanged.
        if (!TG_ColorDouble.isOn && customLvl.colors.Count < customLvl.slotsQT)
        {
            TG_ColorDouble.isOn = true;
            return;
        }
        // Reached only when duplicates are allowed or there are enough colours for the slots.
        customLvl.withDuplicate = TG_ColorDouble.isOn;
        if (VersusScreen)
            Globals.I.versus_withDupl.val = TG_ColorDouble.isOn;
        else
            Globals.I.custom_withDupl.val = TG_ColorDouble.isOn;
        if (TG_ColorDouble.isOn && TG_ColorDouble.GetComponentInChildren<TweenScale>() != null)
            TG_ColorDouble.GetComponentInChildren<TweenScale>().PlayForward();
        PlayClickSound(isInitialized);
        SetCoins();
    }
    public void ToggleEmptySlots()
    {
        // Empty slots have no link to the other settings, so this change is always accepted.
        customLvl.withEmpty = TG_EmptySlots.isOn;
        if (VersusScreen)
            Globals.I.versus_withEmpty.val = TG_EmptySlots.isOn;
        else
            Globals.I.custom_withEmpty.val = TG_EmptySlots.isOn;
        if (TG_EmptySlots.isOn && TG_EmptySlots.GetComponentInChildren<TweenScale>() != null)
            TG_EmptySlots.GetComponentInChildren<TweenScale>().PlayForward();
        PlayClickSound(isInitialized);
        SetCoins();
    }

    //GENERAL
    // Use this for initialization
    void Start()
    {
        // All loading happens in the WaitInit coroutine.
        StartCoroutine(WaitInit());
    }
    static Action es;
    IEnumerator WaitInit()
    {
        // Saved values are read only after a 0.05 s delay.
        yield return new WaitForSeconds(0.05f);
        isInitialized = false;

        
        customLvl = new Level();
        customLvl.colors = new List<Enums.eColor>();
        // Seeding these gives SetMode and SelectButton a button to turn off. A saved Classic mode
        // equals the seeded button, so SetMode returns at its first check without writing
        // customLvl.mode.
        currModeButton = Btn_Classique;
        currSettingButton = Btn_Colors;

        SetMode(VersusScreen ? Globals.I.versus_mode.val : Globals.I.custom_mode.val);
        SelectButton(0);

        // Loads the eight saved flags. Index i matches button i and colour i + 1.
        customLvl.colors.Clear();
        for (int i = 0; i < 8; i++)
        {
            colorsButton[i].selected = VersusScreen ? Globals.I.versus_colors[i] : Globals.I.custom_colors[i];
            if (colorsButton[i].selected)
                customLvl.colors.Add((Enums.eColor)(i + 1));
        }
        // With fewer than three saved colours, every colour is cleared and saved as off. Then
        // Blue, Orange and Green are added through SetColor, which saves each one.
        if (customLvl.colors.Count < 3)
        {
            // The saved colours left out go off too.
            foreach (Enums.eColor c in customLvl.colors)
            {
                colorsButton[(int)c - 1].selected = false;
                if (VersusScreen)
                    Globals.I.versus_colors[(int)c - 1] = false;
                else
                    Globals.I.custom_colors[(int)c - 1] = false;
            }
            customLvl.colors.Clear();
            SetColor((int)Enums.eColor.Blue);
            SetColor((int)Enums.eColor.Orange);
            SetColor((int)Enums.eColor.Green);
        }


        // Loaded counts get no range checks here; they are shown and stored as saved.
        Txt_PlayedTries.text = VersusScreen ? Globals.I.versus_enigma_ap.val.ToString() : Globals.I.custom_enigma_ap.val.ToString();
        customLvl.alreadyPlayed = VersusScreen ? Globals.I.versus_enigma_ap.val : Globals.I.custom_enigma_ap.val;

        Txt_visibleLines.text = VersusScreen ? Globals.I.versus_memory_visible.val.ToString() : Globals.I.custom_memory_visible.val.ToString();
        customLvl.visible = VersusScreen ? Globals.I.versus_memory_visible.val : Globals.I.custom_memory_visible.val;

        Txt_ToGuess.text = VersusScreen ? Globals.I.versus_to_guess.val.ToString() : Globals.I.custom_to_guess.val.ToString();
        customLvl.slotsQT = VersusScreen ? Globals.I.versus_to_guess.val : Globals.I.custom_to_guess.val;

        Txt_Goal.text = VersusScreen ? Globals.I.versus_goal.val.ToString() : Globals.I.custom_goal.val.ToString();
        customLvl.goal = VersusScreen ? Globals.I.versus_goal.val : Globals.I.custom_goal.val;

        // SetTime and SetTries take their displayed limit straight from the saved values, so they
        // can run before customLvl.time is loaded; SetTries' Enigma rule reads customLvl.tries.
        customLvl.tries = VersusScreen ? Globals.I.versus_tryLimit.val : Globals.I.custom_tryLimit.val;
        SetTime(VersusScreen ? Globals.I.versus_withTime.val : Globals.I.custom_withTime.val);
        SetTries(VersusScreen ? Globals.I.versus_withTry.val : Globals.I.custom_withTry.val);

        // Loaded after SetTime, which displays the saved limit on its own.
        customLvl.time = VersusScreen ? Globals.I.versus_timeLimit.val : Globals.I.custom_timeLimit.val;

        TG_KidMode.isOn = VersusScreen ? Globals.I.versus_kidmode.val : Globals.I.custom_kidmode.val;
        Globals.I.EasyMode = TG_KidMode.isOn;
        TG_EmptySlots.isOn = VersusScreen ? Globals.I.versus_withEmpty.val : Globals.I.custom_withEmpty.val;
        customLvl.withEmpty = TG_EmptySlots.isOn;
        TG_ColorDouble.isOn = VersusScreen ? Globals.I.versus_withDupl.val : Globals.I.custom_withDupl.val;
        // Duplicates are forced on when there are more slots than colours. For example, 5 slots
        // with 4 colours turns the toggle on even if it was saved off.
        TG_ColorDouble.isOn = TG_ColorDouble.isOn || customLvl.slotsQT > customLvl.colors.Count;
        customLvl.withDuplicate = TG_ColorDouble.isOn;

        // Arrow sprites are set directly from the loaded values, using the same limits as the Add
        // handlers.
        Plus_Goal.sprite = customLvl.goal == 10 ? btn_max_off : btn_max_on;
        Minus_Goal.sprite = customLvl.goal == 1 ? btn_min_off : btn_min_on;
        Plus_ToGuess.sprite = customLvl.slotsQT == 10 ? btn_max_off : btn_max_on;
        Minus_ToGuess.sprite = customLvl.slotsQT == 3 ? btn_min_off : btn_min_on;
        Plus_VisibleLines.sprite = customLvl.visible == 6 ? btn_max_off : btn_max_on;
        Minus_VisibleLines.sprite = customLvl.visible == 1 ? btn_min_off : btn_min_on;
        Plus_PlayedTries.sprite = customLvl.alreadyPlayed == 10 ? btn_max_off : btn_max_on;
        Minus_PlayedTries.sprite = customLvl.alreadyPlayed == 1 ? btn_min_off : btn_min_on;

        // Recomputed last, because earlier SetCoins calls in SetMode and SetColor ran before the
        // fields were loaded.
        SetCoins();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //COINS
    void SetCoins()
    {
        // On the versus screen no coins are computed, and txt_coins is left as it is.
        if (VersusScreen)
            return;
        // The total only grows as settings get harder. Example: Memory with 4 visible lines gives
        // 4; 5 slots give 2; 6 colours give 3; goal 2 gives 4; a tries limit of 10 gives 11; 180 s
        // for goal 2 is 90 s per goal, giving 2; duplicates and empty slots give 2 each. The total
        // is 30.
        coinsValue = 0;
        //GAME MODE
        if (customLvl.mode == Enums.eMode.Enigma)
        {
            coinsValue++;
            coinsValue += customLvl.alreadyPlayed;
        }
        if (customLvl.mode == Enums.eMode.Memory)
        {
            coinsValue++;
            // Fewer visible lines are worth more. 6 lines gives 1 and 1 line gives 6, on top of
            // the mode's 1.
            coinsValue += 6 - customLvl.visible + 1;
        }
        //BAR
        coinsValue += customLvl.slotsQT > 3 ? customLvl.slotsQT - 3 : 0;
        //COLORS
        coinsValue += customLvl.colors.Count > 3 ? customLvl.colors.Count - 3 : 0;
        //GOAL
        coinsValue += customLvl.goal * 2;
        // The goal's share of the coins is also stored on its own in Globals.
        Globals.I.coinsGoal = customLvl.goal * 2;
        //MAX TRIES
        if (customLvl.withTries)
        {
            coinsValue++;
            coinsValue += 20 - customLvl.tries;
        }
        //TIMER
        if (customLvl.withTime)
        {
            coinsValue++;
            // A limit of more than 120 s per goal earns only the flat 1. Otherwise each full 30 s
            // below 120 adds 1.
            float timePerGoal = customLvl.time / (float)customLvl.goal;
            //TIME
            if (timePerGoal <= 120)
            {
                coinsValue += Mathf.FloorToInt((120f - timePerGoal) / 30f);
            }
        }
        // Reads the toggles themselves, not customLvl's withDuplicate and withEmpty fields.
        if (TG_ColorDouble.isOn)
            coinsValue += 2;
        if (TG_EmptySlots.isOn)
            coinsValue += 2;
        txt_coins.text = coinsValue.ToString();
    }

    //LAUNCH
    public void LaunchGame()
    {
        // A launch is ignored while the click sound found by findcfg is still playing, so a second
        // press during the first click does nothing.
        if (SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying)
            return;
        Globals.I.level = customLvl;
        if (VersusScreen)
        {
            // The versus screen overrides the chosen mode and clears the Custom flag. It passes no
            // coin value.
            Globals.I.level.mode = Enums.eMode.Versus;
            Globals.I.mode = Enums.eMode.Versus;
            Globals.I.Custom = false;
        }
        else
        {
            Globals.I.coinsCustom = coinsValue;
            Globals.I.Custom = true;
        }
        // The loading scene reads this name to know which scene comes next.
        Globals.I.currentLoadingScene = "Game";


        SoundEventManager.I.StopLoopNow(AudioCollection.I.music_menu_loop);
        // The scene change runs in the callback given to Play for the click sound.
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click,
            () => Application.LoadLevel("Loading"));
    }

    static string FormatSeconds(float elapsed)
    {
        // The value is truncated to hundredths and shown as mm:ss without the fraction. For
        // example, 125.7 gives 12570, so 2 minutes and 570 / 100 = 5 seconds, shown as "02:05".
        int hundredths = (int)(elapsed * 100.0f);
        int minutes = hundredths / (60 * 100);
        int seconds = (hundredths % (60 * 100)) / 100;

        return String.Format("{0:00}:{1:00}", minutes, seconds);
    }

    //AUDIO EFFECTS
    void PlayClickSound(bool init)
    {
        // init is isInitialized, so no sound plays before SetInit.
        if (!init)
            return;
        SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_click);
    }
    void PlayMoreLessSound(bool init)
    {
        if (!init)
            return;
        SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_more_less);
    }
    public void SetInit()
    {
        // The only place the sound gate opens. It is called from outside this class once loading
        // is over.
        isInitialized = true;
    }
}
