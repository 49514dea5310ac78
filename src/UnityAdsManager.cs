using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using System;
using System.Collections;

/// <summary>
/// Kept singleton for the rewarded videos: each offer is a yes/no popup, yes plays a video and a
/// finished video gives the reward. Closing the popup any other way counts as no.
/// </summary>
public class UnityAdsManager : MonoBehaviour
{
    private static UnityAdsManager _I;
    public static UnityAdsManager I
    {
        get
        {
            if (_I == null)
                _I = FindObjectOfType<UnityAdsManager>();
            return _I;
        }
    }

    void Awake()
    {
        if (_I != null && _I != this)
        {
            Destroy(gameObject);
            return;
        }
        _I = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool isUnityAdsReady()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// After a lost game: a video gives 5 more tries and 30 s, anything else ends the game.
    /// </summary>
    public void AskForContinue()
    {
        GameScript gs = FindObjectOfType<GameScript>();
        if (!GlobalManager.Instance.canWatchVideoToContinueGame())
        {
            gs.Lost();
            return;
        }
        Ask("res_ads_continue", () =>
        {
            GlobalManager.Instance.watchVideoToContinueGame();
            gs.BackFromAds();
        }, gs.Lost);
    }

    public void AskForHint()
    {
        Ask("res_ads_hint", () => BonusManager.GiveItem("hint", 1), null);
    }

    /// <summary>
    /// One life for a video, a few times a day, while lives are not full.
    /// </summary>
    public void AskVideoForLife()
    {
        if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives
            || !GlobalManager.Instance.canBuyLifeVideoAdsByDay() || !isUnityAdsReady())
            return;
        Ask("res_ads_life", () =>
        {
            GlobalManager.Instance.watchBuyLifeVideoAdsByDay();
            BonusManager.GiveItem("lives", 1);
        }, null);
    }

    /// <summary>
    /// Plays a video: reward when it was watched to the end, otherwise no.
    /// </summary>
    public void ShowVideo(Action reward, Action no)
    {
        Advertisement.Show(new ShowOptions
        {
            resultCallback = (ShowResult r) =>
            {
                if (r == ShowResult.Finished)
                    reward();
                else if (no != null)
                    no();
            }
        });
    }

    void Ask(string key, Action reward, Action no)
    {
        GameObject popup = Instantiate(Globals.I.prefPopUp);
        popup.transform.SetParent(GameObject.Find("pnl_ui").transform);
        popup.transform.localScale = Vector3.one;
        bool yes = false;
        popup.GetComponent<PopUpScript>().InitPopUpDouble(TextManager.translate[key].ToUpper(),
            new string[] { TextManager.translate["res_no"].ToUpper(), TextManager.translate["res_yes"].ToUpper() },
            new UnityAction[] { () => { }, () => { yes = true; } });
        StartCoroutine(WhenClosed(popup, () =>
        {
            if (yes)
                ShowVideo(reward, no);
            else if (no != null)
                no();
        }));
    }

    IEnumerator WhenClosed(GameObject popup, Action a)
    {
        while (popup != null)
            yield return null;
        a();
    }
}
