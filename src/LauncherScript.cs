/*
 * Drives the pre-game launcher panel. Set fills it from a Level, covering mode icon, level number,
 * slots, time, tries, colors and the duplicate and empty toggles, and decides which of the three
 * boosters can be used. Each Use method previews one booster, first switching off any other
 * booster it finds on. Nothing changes the level until LaunchGame spends the chosen boosters on
 * Globals.I.level and starts or restarts the game. CanSwitch gates both launching and closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LauncherScript : MonoBehaviour
{

    public Image mode;
    public Text Lev, slotsText;
    public GameObject timeText, triesText,bossPanel;

    public LauncherCat[] cats;
    public Toggle colorDouble, emptySlots;

    public LauncherBonusButton RemoveColor, RemoveSlots, MoreTime;

    public Sprite sp_Classic, sp_Enigma, sp_Memory;

	public GameObject LauncherPan;
	public Button btn_shop;

    /// <summary>
    /// Preview state of each booster; Set clears them and LaunchGame spends the ones still on.
    /// </summary>
    bool usedTimeBonus, usedColorBonus, usedSlotsBonus;
    /// <summary>
    /// Index into Globals.I.level.colors chosen by UseColorBonus, -1 while the color booster is
    /// off.
    /// </summary>
    int removedColor = 0;
	/// <summary>
	/// Refreshes the panel from the current global level.
	/// </summary>
	public void CallSet(){
		Set(Globals.I.level);
	}
    public void Set(Level l)
    {

        usedColorBonus = false;
        usedSlotsBonus = false;
        usedTimeBonus = false;

        switch (l.mode)
        {
            case Enums.eMode.Classic:
                mode.sprite = sp_Classic;
                break;
            case Enums.eMode.Enigma:
                mode.sprite = sp_Enigma;
                break;
            case Enums.eMode.Memory:
                mode.sprite = sp_Memory;
                break;
        }

        Lev.text = TextManager.translate["res_level"].Replace("%1s", Globals.I.level.id.ToString()).ToUpper();

        slotsText.text = l.slotsQT.ToString();

        timeText.SetActive(l.withTime);
        if (timeText.activeSelf)
        {
            timeText.GetComponentInChildren<Text>().text = FormatSeconds(l.time);
        }

        triesText.SetActive(l.withTries);
        if (triesText.activeSelf)
        {
            triesText.GetComponentInChildren<Text>().text = l.tries.ToString();
        }

        // cats[i] stands for the color whose enum value is i + 1, so cats needs at least 8
        // entries.
        for (int i = 0; i < 8; i++)
        {
            cats[i].Selected = l.colors.Contains((Enums.eColor)(i + 1));
        }

        colorDouble.isOn = l.withDuplicate;
        emptySlots.isOn = l.withEmpty;

        // Remove-color needs level 15 or above and more than 3 colors. When it is off, the
        // description shows the unlock level, or not-available for exactly 3 colors; with fewer
        // than 3 colors at level 15 or above the text is left as it was.
        RemoveColor.isOn = l.colors.Count > 3 && (l.id >= 15);// unlocked l15
        if (!RemoveColor.isOn)
        {
            if (l.id < 15)
                RemoveColor.desc.text = TextManager.translate["res_bonus_unlock"].Replace("%1s", "15").ToUpper();
            else if (l.colors.Count == 3)
                RemoveColor.desc.text = TextManager.translate["res_bonus_non_available"].ToUpper();
        }
        else
        {
            RemoveColor.desc.text = TextManager.translate["res_remove_color"].ToUpper();
        }

        // Remove-slot needs level 25 or above and more than 3 slots.
        RemoveSlots.isOn = l.slotsQT > 3 && (l.id >= 25);// l25
        if (!RemoveSlots.isOn)
        {
            if (l.id < 25)
                RemoveSlots.desc.text = TextManager.translate["res_bonus_unlock"].Replace("%1s", "25").ToUpper();
            else if (l.slotsQT <= 3)
                RemoveSlots.desc.text = TextManager.translate["res_bonus_non_available"].ToUpper();
        }
        else
        {
            RemoveSlots.desc.text = TextManager.translate["res_remove_slot"].ToUpper();
        }

        // More-time applies when the level has a timer or a try limit.
        MoreTime.isOn = l.withTime || l.withTries;
        if (!MoreTime.isOn)
        {
            MoreTime.desc.text = TextManager.translate["res_bonus_non_available"].ToUpper();
        }
        else
        {
            MoreTime.desc.text = TextManager.translate["res_more_time_tries"].ToUpper();
        }

		bossPanel.SetActive (l.isBoss);
    }

    /// <summary>
    /// Formats as mm:ss, dropping fractions: 125.7 becomes 12570 hundredths, 2 minutes and 5
    /// seconds, so "02:05". Past 99 minutes the minutes take more digits.
    /// </summary>
    static string FormatSeconds(float elapsed)
    {
        int hundredths = (int)(elapsed * 100);
        int minutes = hundredths / 6000;
        hundredths -= minutes * 6000;
        int seconds = hundredths / 100;
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// With no item left, plays the wrong sound with a callback that opens the shop; when
    /// unavailable, only the wrong sound. Otherwise other boosters are switched off by calling
    /// their methods, and turning this on picks a random color to preview as removed.
    /// </summary>
    public void UseColorBonus()
    {
        if (BonusManager.GetItemBalance("removecolor") == 0)
        {//affiche la boutique
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, delegate
                {
                    btn_shop.onClick.Invoke();
                });
            return;
        }
        else if (!RemoveColor.isOn)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
            return;
        }


        if (usedSlotsBonus) UseRemoveSlot();
        if (usedTimeBonus) UseMoreTime();

        usedColorBonus = !usedColorBonus;
        removedColor = usedColorBonus ? UnityEngine.Random.Range(0, Globals.I.level.colors.Count) : -1;
        for (int i = 0; i < 8; i++)
            cats[i].Selected = (removedColor == -1) ? Globals.I.level.colors.Contains(cats[i].color) : Globals.I.level.colors.Contains(cats[i].color) && cats[i].color != Globals.I.level.colors[removedColor];


        RemoveColor.icn_check.enabled = usedColorBonus;
        RemoveColor.amount.enabled = !usedColorBonus;

        // The duplicate toggle shows on when the level has duplicates or removing one color leaves
        // fewer colors than slots; 4 colors and 4 slots leave 3 < 4.
        colorDouble.isOn = Globals.I.level.withDuplicate || (usedColorBonus ? (Globals.I.level.colors.Count - 1) < Globals.I.level.slotsQT : false);

        SoundEventManager.I.Play(usedColorBonus ? AudioCollection.I.sfx_menu_booster : AudioCollection.I.sfx_menu_removebooster);
    }

    /// <summary>
    /// Same gate as UseColorBonus; the preview shows one slot fewer.
    /// </summary>
    public void UseRemoveSlot()
    {
        if (BonusManager.GetItemBalance("removeslot") == 0)
        {//affiche la boutique
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, delegate
            {
                btn_shop.onClick.Invoke();
            });
            return;
        }
        else if (!RemoveSlots.isOn)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
            return;
        }

        if (usedColorBonus) UseColorBonus();
        if (usedTimeBonus) UseMoreTime();

        usedSlotsBonus = !usedSlotsBonus;
        slotsText.text = (Globals.I.level.slotsQT - (usedSlotsBonus ? 1 : 0)).ToString();

        RemoveSlots.icn_check.enabled = usedSlotsBonus;
        RemoveSlots.amount.enabled = !usedSlotsBonus;

        SoundEventManager.I.Play(usedSlotsBonus ? AudioCollection.I.sfx_menu_booster : AudioCollection.I.sfx_menu_removebooster);
    }

    /// <summary>
    /// Same gate; the preview adds 60 seconds and 3 tries, the amounts LaunchGame later adds to the
    /// level. The tries label here uses the res_triesAmount text, unlike the plain number in Set.
    /// </summary>
    public void UseMoreTime()
    {
        if (BonusManager.GetItemBalance("moretime/tries") == 0)
        {//affiche la boutique
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, delegate
            {
                btn_shop.onClick.Invoke();
            });
            return;
        }
        else if (!MoreTime.isOn)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
            return;
        }

        if (usedSlotsBonus) UseRemoveSlot();
        if (usedColorBonus) UseColorBonus();

        usedTimeBonus = !usedTimeBonus;
        if (timeText.activeSelf)
        {
            timeText.GetComponentInChildren<Text>().text = FormatSeconds(Globals.I.level.time + (usedTimeBonus ? 60 : 0));
        }
        int tries = (Globals.I.level.tries + (usedTimeBonus ? 3 : 0));
        if (triesText.activeSelf)
        {
            triesText.GetComponentInChildren<Text>().text = TextManager.translate["res_triesAmount"].Replace("%1s", tries.ToString()).ToUpper();
        }
        MoreTime.icn_check.enabled = usedTimeBonus;
        MoreTime.amount.enabled = !usedTimeBonus;

        SoundEventManager.I.Play(usedTimeBonus ? AudioCollection.I.sfx_menu_booster : AudioCollection.I.sfx_menu_removebooster);
    }

    public void LaunchGame()
    {
        if (!CanSwitch()) return;

        // The tracking path lists active boosters in time, color, slot order, then the level id
        // padded to four digits, e.g. "Home/Launcher/TimeBonus/SlotBonus/0007".
        string trackString = "Home/Launcher" + (usedTimeBonus ? "/TimeBonus" : string.Empty) + (usedColorBonus ? "/ColorBonus" : string.Empty) + (usedSlotsBonus ? "/SlotBonus" : string.Empty);
        trackString += "/";
        trackString += Globals.I.level.id.ToString("0000");
        PluginScript.Instance.track(trackString);

        // Spending edits Globals.I.level directly; a removed color that leaves fewer colors than
        // slots turns duplicates on.
        if (usedColorBonus)
        {
            BonusManager.TakeItem("removecolor", 1);
            Globals.I.level.colors.RemoveAt(removedColor);

            Globals.I.booster_used.val++;
            if (Globals.I.level.colors.Count < Globals.I.level.slotsQT)
                Globals.I.level.withDuplicate = true;
        }

        if (usedSlotsBonus)
        {
            BonusManager.TakeItem("removeslot", 1);
            Globals.I.level.slotsQT--;

            Globals.I.booster_used.val += 1;
        }

        if (usedTimeBonus)
        {
            BonusManager.TakeItem("moretime/tries", 1);
            Globals.I.level.time += 60;
            Globals.I.level.tries += 3;

            Globals.I.booster_used.val += 1;
        }


        // An existing GameScript restarts in place; otherwise currentLoadingScene is set to "Game"
        // and the "Loading" scene is loaded.
        if (FindObjectOfType<GameScript>())
            FindObjectOfType<GameScript>().NewGame();
        else
        {
            Globals.I.currentLoadingScene = "Game";
            PluginScript.Instance.hidePub(0);
            SoundEventManager.I.StopLoopNow(AudioCollection.I.music_menu_loop);
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_nextpage);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// In the game scene, where UIHandler.I is set, this only closes an open shop; elsewhere it
    /// hides the launcher panel.
    /// </summary>
    public void Close()
    {
        if (!CanSwitch()) return;

        if (UIHandler.I != null)
        {
            if (UIHandler.I.ShopUI.activeSelf)
            {
                UIHandler.I.ShopUI.SetActive(false);
                SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_back);
            }
        }
        else
        {
            SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_back);
            LauncherPan.SetActive(false);
        }
    }
    /// <summary>
    /// False while the UI is animating, a popup exists, or the click or next-page sound is playing.
    /// A UI object must exist in the scene.
    /// </summary>
    public bool CanSwitch()
    {
        UI ui = GameObject.FindObjectOfType<UI>();
        bool popUpActive = GameObject.FindObjectOfType<PopUpScript>()!=null;
        bool isSFXLevelPlaying = SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying;
        return !(ui.inAnim || popUpActive || isSFXLevelPlaying);
    }
}
