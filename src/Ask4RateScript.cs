/*
 * Drives a rate-the-app prompt. Start puts the app name into the text and logs which scene showed
 * the prompt. Yes plays a click and hands the rating plugin call to the sound as its callback.
 * Close hides the panel, clears the saved show flag if the never toggle is on, and logs a refusal
 * unless Yes was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Ask4RateScript : MonoBehaviour
{
    public Text AskText;
    public Toggle never;

    public GameObject animPanel;

    public Button.ButtonClickedEvent toDoClose;

    private bool clicked_yes;

    public enum enumAskButton { Yes, No, NeverAgain, Close, None }

    void Start()
    {
        // Both case variants of the placeholder are replaced before the whole text is uppercased.
        AskText.text = AskText.text.Replace("%1S", TextManager.translate["app_name"]);
        AskText.text = AskText.text.Replace("%1s", TextManager.translate["app_name"]).ToUpper();
        if (Application.loadedLevelName == "Home")
            CommonAnalytics.Analytics.ShowAsk4RateHome();
        else
            CommonAnalytics.Analytics.ShowAsk4RateIngame();
    }

    public void YesClicked()
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, () =>
        {
            PluginScript.Instance.rate();
        }, 0);

        clicked_yes = true;
        CommonAnalytics.Analytics.Ask4RateYes();
    }

    public void NeverAgainClicked()
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0);
    }

    public void Close()
    {
        // The flag can only go from true to false here, so ticking never keeps the prompt from
        // showing again.
        Globals.I.showAsk4Rate.val = !never.isOn && Globals.I.showAsk4Rate.val;
        animPanel.SetActive(false);
        if (!clicked_yes)
        {
            CommonAnalytics.Analytics.Ask4RateNo();
            SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_back, 0f);
        }
    }

    public void CallEnd()
    {
        toDoClose.Invoke();
    }

    private void DestroyThis()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs on both pause and resume because pauseStatus is ignored; after Yes it disables future
    /// prompts and closes the panel.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (clicked_yes)
        {
            Globals.I.showAsk4Rate.val = false;
            Close();
        }
    }
}
