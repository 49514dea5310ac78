/*
 * Runs the in-game interface of a level: a single scene-wide UIHandler, reached through the static
 * property I, shows and hides the play, pause, win, loss, launcher and two-player panels and
 * copies game state (tries, timer, boss life, scores) into them. SetUI lays out a level first;
 * gameplay then pushes values through the setters, and Win or Lost ends the level. Shared fields
 * link the steps: isBoss from SetUI picks ShowWin's path, isWinned picks the panel
 * BackFromLauncher reopens, and the GamePan Pan animation list is edited in turn by SetUI, ShowWin
 * and Lost. Most timed steps run as coroutines on this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
    /// <summary>
    /// Backing field for I; Awake sets it, and the getter fills it lazily if a static call arrives
    /// before Awake.
    /// </summary>
    private static UIHandler _I;
    public static UIHandler I
    {
        get
        {
            if (_I == null)
            {
                _I = FindObjectOfType<UIHandler>();
            }
            return _I;
        }
    }

    [Header("Solo")]
    public GameObject PanelTimer;
    public Image ClockHand;
    public Image FillClock;

    public GameObject PanelTries;
    public Text tries;
    /// <summary>
    /// turnsMax and triesMax keep the starting values so SetTurn and SetTries can restore them on
    /// reset.
    /// </summary>
    int turnsMax;
    int triesMax;

    public Image ModeIcn;
    public Text GoalText;

    public GameObject BossUI;
    public Slider bossLife;
    public Transform UIPropsPan;
    public Transform UITopBoard;
    public Transform boss_canvas;
    public GameObject[] hitParticles;
    public GameObject DogBoss;
    public GameObject RatBoss;
    public GameObject ParrotBoss;

    public LayoutElement GameBoard;
    public Transform StencilQuad;

    public GameObject Curtain;

    [Header("Two Player")]
    public GameObject VersusUI;
    public GameObject Win2PUI;
    public Text payerMaking;
    public PlayerUI p1Score;
    public PlayerUI p2Score;
    public Text win2pText;

    [Header("UIs")]

    public Sprite sp_Enigma;
    public Sprite sp_Memory;
    public Sprite sp_Classic;
    public GameObject sameTryToast;

    [Space(20)]
    public GameObject PauseUI;
    public Text p_level;
    public Text p_typeLevel;
    public Image p_icn_level;
    public Text p_tries;
    public Image p_clockHand;
    public Image p_fillClock;
    public Image p_imgbar;
    public GameObject p_life_indicator;
    public GameObject p_life_indicator_retry;
    public GameObject p_life_counter;
    public GameObject p_retry_button;
    public Sprite p_retry_off;
    public Sprite p_retry_icn_off;
    public Sprite p_retry_on;
    public Sprite p_retry_icn_on;
    public GameObject p_popup_help;

    [Space(20)]
    public GameObject WinUI;
    public Text w_level;
    public Text w_typeLevel;
    public Image w_icn_level;
    public GameObject[] Stars;
    public GameObject w_pnl_star;
    public GameObject w_coins_panel;
    public Text w_coins_custom;
    /// <summary>
    /// Fraction of coinsGoal used in the custom-level coin payout in ShowWin.
    /// </summary>
    public float coins_ratio;
    public GameObject w_next_button;

    [Space(20)]
    public GameObject AskForRateUI;

    [Space(20)]
    public GameObject LostUI;
    public Text ls_level;
    public Text l_typeLevel;
    public Transform ls_solution;
    public Image ls_icn_level;
    public TweenFade minus_life_tween;

    [Space(20)]

    public GameObject TurnGoodJob;
    public Text gj_text;

    [Space(20)]

    public GameObject TurnBadJob;
    public Transform bj_solution;
    public Text bj_text;

    [Space(20)]

    public GameObject LauncherUI;

    public GameObject ShopUI;

    /// <summary>
    /// Star count from the last Win, read later by DelayBoss and DelayStar.
    /// </summary>
    public int stars;

    [Header("Pan")]
    public GameObject FeedbackPan;
    public GameObject GamePan;

    public CanvasGroup GameCan;

    public Lerp OutBack;
    public Lerp Linear;
    public Lerp ZigZag;

    /// <summary>
    /// Records whether the previous ShowWin took the boss path, so the 2.5 second delay added to
    /// GamePan's animations is added once and removed once.
    /// </summary>
    public bool lastWasBoss = false;
    bool isBoss = false;
    public bool isWinned = false;
    /// <summary>
    /// Holds the running BossHit coroutine, or null, so SetBossLife never starts a second burst
    /// while one is playing.
    /// </summary>
    public IEnumerator boss_routine = null;

    public CanvasGroup FeedbackCan;
    public CanvasGroup BossCan;
    public CanvasGroup CurtainCan;

    public Pan VersusPan;

    private void Awake()
    {
        // The first instance wins; a later duplicate destroys its component and its whole
        // GameObject.
        if (_I != null && _I != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
        }
        else
            _I = this;
    }

    /// <summary>
    /// Resets the result and launcher panels, then shows only the HUD pieces the level asks for.
    /// The curtain is left as it is in Memory mode.
    /// </summary>
    public static void SetUI(bool wtries, bool wtime, bool boss)
    {
        if (Globals.I.level.mode != Enums.eMode.Memory)
            I.Curtain.SetActive(false);

        I.PauseUI.SetActive(false);
        I.WinUI.SetActive(false);
        I.LostUI.SetActive(false);
        I.LauncherUI.SetActive(false);
        I.Win2PUI.SetActive(false);

        I.PanelTries.SetActive(wtries);
        I.PanelTimer.SetActive(wtime);
        I.BossUI.SetActive(boss);
        I.bossLife.gameObject.SetActive(boss);
        I.isBoss = boss;

        // Each mode shows its own boss object; in any other mode, such as Versus, all three are
        // hidden.
        I.DogBoss.SetActive(Globals.I.level.mode == Enums.eMode.Classic);
        I.RatBoss.SetActive(Globals.I.level.mode == Enums.eMode.Enigma);
        I.ParrotBoss.SetActive(Globals.I.level.mode == Enums.eMode.Memory);

        // A boss level shrinks the board to 320 and resizes and moves the stencil quad to fit it.
        // Otherwise the board is 427.5, with a stencil height of 412.87 on Amazon and 417.87
        // elsewhere.
        if (boss)
        {
            I.GameBoard.preferredHeight = 320;

            if (AndroidPlugin.Core.IsAmazon())
            {
                I.StencilQuad.localScale = new Vector3(I.StencilQuad.localScale.x, 313.654f, 1f);
                I.StencilQuad.localPosition = new Vector3(-11.7f, 265.9f, 1);
            }
            else
            {
                I.StencilQuad.localScale = new Vector3(I.StencilQuad.localScale.x, 313.654f, 1f);
                I.StencilQuad.localPosition = new Vector3(-11.7f, 265.9f, 1);
            }
        }
        else
        {
            I.GameBoard.preferredHeight = 427.5f;

            if (AndroidPlugin.Core.IsAmazon())
            {
                I.StencilQuad.localScale = new Vector3(I.StencilQuad.localScale.x, 412.87f, 1f);
                I.StencilQuad.localPosition = new Vector3(I.StencilQuad.localPosition.x, 316, 1);
            }
            else
            {
                I.StencilQuad.localScale = new Vector3(I.StencilQuad.localScale.x, 417.87f, 1f);
                I.StencilQuad.localPosition = new Vector3(I.StencilQuad.localPosition.x, 319, 1);
            }
        }

        I.FeedbackPan.SetActive(true);
        I.GamePan.SetActive(Globals.I.level.mode != Enums.eMode.Versus);
        // Lost appends a third animation to GamePan's Pan; removing index 2 here brings the list
        // back to two entries for the next level. anim[1] must exist.
        if (I.GamePan.GetComponent<Pan>().anim.Count > 2)
        {
            I.GamePan.GetComponent<Pan>().anim.RemoveAt(2);
        }

        // Lost sets this timeOut to 1, so it is put back to 0.5 for each new level.
        I.GamePan.GetComponent<Pan>().anim[1].timeOut = 0.5f;

    }

    public static void InitTurns(int t)
    {
        I.turnsMax = t;
    }

    public static void InitTries(int t)
    {
        I.triesMax = t;
        I.tries.text = t.ToString();
    }

    /// <summary>
    /// A zero maxTime returns early so the ratio never divides by zero. Example: time 15, maxTime
    /// 60 turns the hand to 90 degrees and sets the fill to 0.25.
    /// </summary>
    public static void SetTimer(float time, float maxTime)
    {
        if (maxTime == 0)
            return;

        // Mathf.Max keeps the hand from turning past zero when time goes negative; the fill amount is
        // not clamped here.
        I.ClockHand.transform.eulerAngles = new Vector3(0f, 0f, (360 * Mathf.Max(0f, time / maxTime)));
        I.FillClock.fillAmount = time / maxTime;
    }

    /// <summary>
    /// Only a reset has an effect: it restores the turn count and the tries count to the values
    /// from InitTurns and InitTries, which also rewrites the tries text.
    /// </summary>
    public static void SetTurn(int t, bool reset = false)
    {
        if (reset)
        {
            InitTurns(I.turnsMax);
            InitTries(I.triesMax);
        }
    }

    /// <summary>
    /// On reset, triesMax is restored first, but the text always ends up showing t.
    /// </summary>
    public static void SetTries(int t, bool reset = false)
    {
        if (reset)
        {
            InitTries(I.triesMax);
        }

        I.tries.text = t.ToString();
    }

    public static void setToFound(int found, int max)
    {
        // Shown as found over max, for example 2 and 5 give "2/5".
        I.GoalText.text = found.ToString() + "/" + max.ToString();
    }

    /// <summary>
    /// The slider starts full; later SetBossLife calls lower it from here.
    /// </summary>
    public static void InitBossLife(float v)
    {
        I.bossLife.maxValue = v;
        I.bossLife.value = v;
    }

    /// <summary>
    /// Plays a random sound for the mode's boss, then animates the bar toward the value passed in,
    /// which BossLifeAnim treats as the target life rather than an amount to subtract. Hit effects
    /// start only if no BossHit burst is running.
    /// </summary>
    public static void SetBossLife(float damage)
    {
        switch(Globals.I.level.mode)
        {
            case Enums.eMode.Classic:
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_boss_bark[Random.Range(0, AudioCollection.I.sfx_ingame_boss_bark.Length)]);
                break;
            case Enums.eMode.Enigma:
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_boss_rat[Random.Range(0, AudioCollection.I.sfx_ingame_boss_rat.Length)]);
                break;
            case Enums.eMode.Memory:
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_boss_parrot[Random.Range(0, AudioCollection.I.sfx_ingame_boss_parrot.Length)]);
                break;
        }
        
        I.StartCoroutine(I.BossLifeAnim(damage));        

        if ( I.boss_routine == null )
        {
            I.boss_routine = I.BossHit();
            I.StartCoroutine(I.boss_routine);
        }
    }

    /// <summary>
    /// Lowers the bar by 0.25 every 0.02 seconds while it is above the target. Example: 10 to 8
    /// takes 8 steps, about 0.16 seconds; 10 to 7.9 stops at 7.75, because the step overshoots a
    /// target that is not a multiple of 0.25.
    /// </summary>
    public IEnumerator BossLifeAnim(float damage)
    {
        while (I.bossLife.value > damage)
        {
            I.bossLife.value -= 0.25f;
            yield return new WaitForSeconds(0.02f);   
        }
    }

    /// <summary>
    /// Plays one random parrot sound after a one-second wait.
    /// </summary>
    public IEnumerator ParrotSound()
    {
        yield return new WaitForSeconds(1f);
        SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_boss_parrot[Random.Range(0, AudioCollection.I.sfx_ingame_boss_parrot.Length)]);
    }

    /// <summary>
    /// Spawns hit effects at random points over the boss for about 2.5 seconds, with gaps of 0.3 to
    /// 0.6 seconds, which gives 5 to 9 hits. The sound index comes from Random.Range(0, 4), so
    /// sfx_ingame_boss_hit needs at least four clips. Clearing boss_routine at the end lets the
    /// next SetBossLife start a new burst.
    /// </summary>
    public IEnumerator BossHit()
    {
        float elapsed = 0f;
        float duration = 0f;
        while (elapsed < 2.5f)
        {
            Vector3 pos = new Vector3(Random.Range(-140f, 145f), Random.Range(377f, 475f), -140);
            SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_ingame_boss_hit[Random.Range(0, 4)]);
            HitBossEffect(pos);
            duration = Random.Range(0.3f, 0.6f);
            yield return new WaitForSeconds(duration);
            elapsed += duration;
        }
        boss_routine = null;
        
    }

    /// <summary>
    /// Takes a 2D point; z is always forced to -140. SetAsFirstSibling draws the particle behind
    /// the other children of boss_canvas.
    /// </summary>
    public void HitBossEffect(Vector2 pos)
    {
        int index = Random.Range(0, hitParticles.Length);
        GameObject particle = Instantiate(hitParticles[index]);
        particle.transform.SetParent(this.boss_canvas);
        particle.transform.localPosition = new Vector3(pos.x, pos.y, -140f);
        particle.transform.SetAsFirstSibling();        
        float size = 0f;
        // Prefab index 0 gets a small start size of 0.09 to 0.3, and index 1 a larger one of 0.3
        // to 0.5.
        switch (index)
        {
            case 0:
                size = Random.Range(0.09f, 0.3f);
                break;
            case 1:
                size = Random.Range(0.3f, 0.5f);
                break;
        }
        particle.GetComponent<ParticleSystem>().startSize = size;
    }

    /// <summary>
    /// An even i gives player 1 the turn. The shown number is (i + 1) % 2 + 1, so i = 0 shows 2 and
    /// i = 1 shows 1, which is always the player who is not taking the turn.
    /// </summary>
    public static void SetTurnVersus(int i)
    {
        I.p1Score.turn = i % 2 == 0;
        I.p2Score.turn = !I.p1Score.turn;

        I.payerMaking.text = TextManager.translate["res_playerCode"].Replace("%2s",((i + 1) % 2 + 1).ToString());


    }

    public static void SetP1Score(int v)
    {
        I.p1Score.SetScore(v);
    }

    public static void SetP2Score(int v)
    {
        I.p2Score.SetScore(v);
    }

    /// <summary>
    /// Hides the board, opens the two-player result panel and fills its text in a coroutine.
    /// </summary>
    public static void SetWinVersus(int s1, int s2)
    {
        I.GamePan.SetActive(false);
        I.Win2PUI.SetActive(true);

        I.StartCoroutine(I.SetScoreVersus( s1, s2));


    }

    /// <summary>
    /// After a 0.05 second wait, equal scores show the draw text; otherwise the higher score is
    /// named, for example s1 3 and s2 5 put "2" in place of "%2s".
    /// </summary>
    public IEnumerator SetScoreVersus( int s1, int s2)
    {
        yield return new WaitForSeconds(0.05f);

        I.win2pText.text = s1 == s2 ? TextManager.translate["res_draw"] : TextManager.translate["res_playerWin"].Replace("%2s", s1 > s2 ? "1" : "2");

        I.win2pText.text = I.win2pText.text.ToUpper();

    }

    /// <summary>
    /// Plays a click and toggles the pause panel, then refreshes its contents on every call, also
    /// when hiding. Tries and clock values are copied from the HUD, so the panel matches what the
    /// player last saw.
    /// </summary>
    public static void Pause( bool pause)
    {

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click);
        I.PauseUI.SetActive(pause);
        I.p_level.text = TextManager.translate["res_level"].Replace("%1s", Globals.I.level.id.ToString()).ToUpper();
        I.p_typeLevel.text = TextManager.translate["res_" + Globals.I.level.mode.ToString().ToLower()].ToUpper();

        // The level label is hidden in Versus and shown otherwise, and is changed only when its
        // state differs.
        if (Globals.I.level.mode == Enums.eMode.Versus && I.p_level.transform.parent.gameObject.activeSelf)
        {
            I.p_level.transform.parent.gameObject.SetActive(false);
        }
        else if (Globals.I.level.mode != Enums.eMode.Versus && !I.p_level.transform.parent.gameObject.activeSelf )
        {
            I.p_level.transform.parent.gameObject.SetActive(true);
        }
       
        switch (Globals.I.level.mode)
        {
            case Enums.eMode.Classic:
                I.p_icn_level.sprite = I.sp_Classic;
                break;
            case Enums.eMode.Enigma:
                I.p_icn_level.sprite = I.sp_Enigma;
                break;
            case Enums.eMode.Memory:
                I.p_icn_level.sprite = I.sp_Memory;
                break;
        }

        if ( Globals.I.level.withTries)
        {
            I.p_tries.transform.parent.gameObject.SetActive(true);
            I.p_tries.text = I.tries.text;
        }
        else
        {
            I.p_tries.transform.parent.gameObject.SetActive(false);
        }

        if ( Globals.I.level.withTime)
        {
            I.p_clockHand.transform.parent.gameObject.SetActive(true);

            I.p_clockHand.transform.eulerAngles = I.ClockHand.transform.eulerAngles;
            I.p_fillClock.fillAmount = I.FillClock.fillAmount;
        }
        else
        {
            I.p_clockHand.transform.parent.gameObject.SetActive(false);
        }

        // The bar is shown when at least one of the tries or timer blocks is shown.
        I.p_imgbar.gameObject.SetActive(Globals.I.level.withTries || Globals.I.level.withTime);

        // Custom and Versus levels have no lives, so life widgets and the level label are hidden.
        // Otherwise the retry button's sprites and its Button come from the lives balance, and the
        // life-loss indicators appear only after a move with lives left, matching GoHome, which
        // takes a life when GameScript.MadeMove is set.
        if (Globals.I.Custom || Globals.I.level.mode == Enums.eMode.Versus)
        {
            I.p_life_indicator.SetActive(false);
            I.p_life_indicator_retry.SetActive(false);
            I.p_level.transform.parent.gameObject.SetActive(false);
            I.p_life_counter.SetActive(false);
        }
        else
        {            
            I.p_retry_button.GetComponent<Image>().sprite = (BonusManager.GetItemBalance("lives") > 0 ? I.p_retry_on : I.p_retry_off);
            I.p_retry_button.transform.GetChild(0).GetComponent<Image>().sprite = (BonusManager.GetItemBalance("lives") > 0 ? I.p_retry_icn_on : I.p_retry_icn_off);
            I.p_retry_button.GetComponent<Button>().enabled = (BonusManager.GetItemBalance("lives") > 0);

            I.p_life_indicator.SetActive(GameScript.MadeMove && BonusManager.GetItemBalance("lives") > 0);
            I.p_life_indicator_retry.SetActive(GameScript.MadeMove && BonusManager.GetItemBalance("lives") > 0);
        }

    }

    /// <summary>
    /// From the fifth counted win on (askGame above 4), the rating prompt is shown instead: the
    /// counter is reset and ShowWin is not called here. Otherwise the counter goes up and the win
    /// panel opens.
    /// </summary>
    public static void Win(int stars)
    {
        I.stars = stars;
        I.isWinned = true;
        if (Globals.I.showAsk4Rate.val && Globals.I.askGame.val > 4)
        {
            I.AskForRateUI.SetActive(true);
            Globals.I.askGame.val = 0;
            return;
        }

        Globals.I.askGame.val++;

        I.ShowWin();
    }

    /// <summary>
    /// Sets GamePan's exit to slide right with OutBack, then adjusts every delayOut by 2.5 seconds
    /// so the exit waits out the boss hit burst. It is added only when moving into a boss win and
    /// taken off on the first non-boss win after one, so repeated boss wins never stack the delay.
    /// </summary>
    public void ShowWin()
    {
        

        var pan = GamePan.GetComponent<Pan>();
        pan.anim[1].mode = Pan.Transition.MoveToRight;
        pan.anim[1].lerpOut = OutBack;
        
        GamePan.SetActive(false);
        FeedbackPan.SetActive(false);
        if (isBoss)
        {
            foreach (var item in pan.anim)
            {
                if (!lastWasBoss)
                    item.delayOut += 2.5f;
            }

        } else
            if( lastWasBoss )
            {
                foreach ( var item in pan.anim )
                {   
                    item.delayOut -= 2.5f;
                }
            }

        
        // A boss win waits in DelayBoss before showing results; any other win shows them now.
        if (I.isBoss)
        {
            lastWasBoss = true;
            pan = BossUI.GetComponent<Pan>();
            GamePan.SetActive(false);
            FeedbackPan.SetActive(false);
            StartCoroutine(DelayBoss());
        }
        else
        {
            lastWasBoss = false;
            SoundEventManager.I.Play(AudioCollection.I.jingle_victory);
            I.WinUI.SetActive(true);
            I.w_typeLevel.text = TextManager.translate["res_" + Globals.I.level.mode.ToString().ToLower()].ToUpper();

            // Custom levels show a coin payout instead of stars and the level label, and hide the
            // next button.
            if (Globals.I.Custom)
            {
                I.w_pnl_star.SetActive(false);
                I.w_level.transform.parent.gameObject.SetActive(false);
                I.w_coins_panel.SetActive(true);
                // Example: coinsGoal 10, ratio 0.25 gives pass 3, so 10 - 3 = 7 coins are taken
                // from coinsCustom for the shown total, the coins paid.
                int pass = Mathf.CeilToInt((Globals.I.coinsGoal * coins_ratio));
                pass = Globals.I.coinsCustom - (Globals.I.coinsGoal - pass);
                BonusManager.GiveItem("coins", pass);
                I.w_coins_custom.text = pass.ToString() + "/" + Globals.I.coinsCustom.ToString();

                I.w_next_button.SetActive(false);

            }
            else
            {
                I.w_level.text = TextManager.translate["res_level"].Replace("%1s", Globals.I.level.id.ToString()).ToUpper();
                I.w_pnl_star.SetActive(true);
                I.w_coins_panel.SetActive(false);

                // Hides all three stars, then shows the first stars entries; Stars needs three
                // entries and stars must not exceed that.
                for (int i = 0; i < 3; i++)
                {
                    I.Stars[i].SetActive(false);
                }
                for (int i = 0; i < stars; i++)
                {
                    I.Stars[i].SetActive(true);
                }

                switch (Globals.I.level.mode)
                {
                    case Enums.eMode.Classic:
                        I.w_icn_level.sprite = I.sp_Classic;
                        break;
                    case Enums.eMode.Enigma:
                        I.w_icn_level.sprite = I.sp_Enigma;
                        break;
                    case Enums.eMode.Memory:
                        I.w_icn_level.sprite = I.sp_Memory;
                        break;
                }

                StartCoroutine(DelayStar(stars));
            }
        }       

    }

    /// <summary>
    /// Waits 2.5 seconds, the length of the BossHit burst, then hides the boss UI and fills the win
    /// panel as the story branch of ShowWin does, always with stars and the level label.
    /// </summary>
    IEnumerator DelayBoss()
    {
        yield return new WaitForSeconds(2.5f);
        
        BossUI.SetActive(false);        
        SoundEventManager.I.Play(AudioCollection.I.jingle_victory);
        I.WinUI.SetActive(true);
        I.w_level.text = TextManager.translate["res_level"].Replace("%1s", Globals.I.level.id.ToString()).ToUpper();
        I.w_typeLevel.text = TextManager.translate["res_" + Globals.I.level.mode.ToString().ToLower()].ToUpper();

        I.w_pnl_star.SetActive(true);
        I.w_coins_panel.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            I.Stars[i].SetActive(false);
        }
        for (int i = 0; i < stars; i++)
        {
            I.Stars[i].SetActive(true);
        }

        switch (Globals.I.level.mode)
        {
            case Enums.eMode.Classic:
                I.w_icn_level.sprite = I.sp_Classic;
                break;
            case Enums.eMode.Enigma:
                I.w_icn_level.sprite = I.sp_Enigma;
                break;
            case Enums.eMode.Memory:
                I.w_icn_level.sprite = I.sp_Memory;
                break;
        }

        StartCoroutine(DelayStar(stars));

    }

    /// <summary>
    /// Star sounds follow one another: with stars at 2, star1 plays at 1.25 seconds and star2 at
    /// 1.45 seconds.
    /// </summary>
    IEnumerator DelayStar(int starCount)
    {
        yield return new WaitForSeconds(1.25f);
        SoundEventManager.I.Play(AudioCollection.I.sfx_endgame_star1, 0.25f);
        
        // Uses the stars field, not parameter starCount; Win sets the field before this runs.
        if (stars >= 2)
        {
            yield return new WaitForSeconds(0.2f);
            SoundEventManager.I.Play(AudioCollection.I.sfx_endgame_star2, 0.25f);
        }
        if (stars == 3)
        {
            yield return new WaitForSeconds(0.2f);
            SoundEventManager.I.Play(AudioCollection.I.sfx_endgame_star3, 0.25f);
        }
    }
    

    /// <summary>
    /// A press is ignored while a click or page sound plays or while UI.inAnim is set, so it does
    /// nothing during a transition.
    /// </summary>
    public void BackFromLauncher(bool won)
    {
        if( SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying  || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying )
            return;

        if (FindObjectOfType<UI>().inAnim)
            return;

        // After a win, steps back from the level NextLevel moved to (ids are 1-based, so the
        // index is id - 2); after a loss the launcher shows the lost level itself.
        if (won)
            Globals.I.level = LevelSetterManager.I.levels[Globals.I.level.id - 2];

        I.LauncherUI.SetActive(false);
        

        // isWinned, set by Win or Lost, decides which result panel comes back.
        if (I.isWinned)
            I.WinUI.SetActive(true);
        else
            I.LostUI.SetActive(true);
    }

    /// <summary>
    /// Builds an extra exit animation for GamePan (a ZigZag rotation with amplitude 4, 0.5 seconds
    /// delay, 1.5 seconds long) using the rect of anim[0], and sets anim[1] to a linear one-second
    /// drop. SetUI removes and resets these for the next level.
    /// </summary>
    public static void Lost(Enums.eColor[] sol)
    {

        I.isWinned = false;

        Pan.Anim launcher = new Pan.Anim();
        launcher.mode = Pan.Transition.Rotation;
        launcher.active = Pan.Active.Out;
        launcher.rect = I.GamePan.GetComponent<Pan>().anim[0].rect;
        launcher.lerpOut = I.ZigZag;
        launcher.delayOut = .5f;
        launcher.timeOut = 1.5f;
        launcher.amplRotation = 4;

        var pan = I.GamePan.GetComponent<Pan>();
        pan.anim[1].mode = Pan.Transition.MoveToBottom;
        pan.anim[1].lerpOut = I.Linear;
        pan.anim[1].timeOut = 1;
        
        pan.anim.Add(launcher);
        
        I.GamePan.SetActive(false);
        I.FeedbackPan.SetActive(false);

        if( I.isBoss )
            I.BossUI.SetActive(false);
        SoundEventManager.I.Play(AudioCollection.I.jingle_defeat);

        I.LostUI.SetActive(true);
        I.l_typeLevel.text = TextManager.translate["res_" + Globals.I.level.mode.ToString().ToLower()];

        // Each child of ls_solution shows one colour of sol; children past sol.Length are hidden,
        // so there must be at least sol.Length children for the whole solution to appear.
        for (int i = 0; i < I.ls_solution.childCount; i++)
        {
            var child = I.ls_solution.GetChild(i);
            child.gameObject.SetActive(i < sol.Length);
            if (child.gameObject.activeSelf)
            {
                var cSlot = child.GetComponent<ColorSlot>();
                cSlot.color = sol[i];
                cSlot.SetCatSize(sol.Length, false);
            }
        }
        

        switch (Globals.I.level.mode)
        {
            case Enums.eMode.Classic:
                I.ls_icn_level.sprite = I.sp_Classic;
                break;
            case Enums.eMode.Enigma:
                I.ls_icn_level.sprite = I.sp_Enigma;
                break;
            case Enums.eMode.Memory:
                I.ls_icn_level.sprite = I.sp_Memory;
                break;
        }

        // Custom levels hide the life widgets. Story levels play the lose-a-life tweens and take
        // the life 2.75 seconds later in delayLife.
        if (Globals.I.Custom)
        {
            I.ls_level.transform.parent.gameObject.SetActive(false);
            I.minus_life_tween.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            I.ls_level.text = TextManager.translate["res_level"].Replace("%1s", Globals.I.level.id.ToString());
            I.minus_life_tween.PlayForward();
            I.minus_life_tween.GetComponent<TweenAnchoredPosition>().PlayForward();
            I.StartCoroutine(I.delayLife());
        }
    }

    public IEnumerator delayLife()
    {
        yield return new WaitForSeconds(2.75f);
        BonusManager.TakeItem("lives", 1);
    }

    /// <summary>
    /// Plays the validation sound, then shows the good-turn banner.
    /// </summary>
    public static void DisplayGoodJob(int turn, int goal)
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_validation);        
        I.StartCoroutine(I.GoodJobRoutine(turn, goal));
    }

    /// <summary>
    /// The text is written 0.05 seconds after the panel is enabled, with turn and goal in place of
    /// "%1s" and "%2s" (for example 2 and 3). The panel hides one second later.
    /// </summary>
    public IEnumerator GoodJobRoutine(int turn, int goal)
    {


        TurnGoodJob.SetActive(true);
        
        yield return new WaitForSeconds(0.05f);
        
        gj_text.text = TextManager.translate["res_between_tries"].Replace("%1s", turn.ToString()).Replace("%2s", goal.ToString()).ToUpper();

        yield return new WaitForSeconds(1f);

        TurnGoodJob.SetActive(false);

    }

    public static void DisplayBadJob(Enums.eColor[] sol, int turn, int goal)
    {
        I.StartCoroutine(I.BadJobRoutine(sol, turn, goal));
    }

    /// <summary>
    /// Works like GoodJobRoutine, but also shows the solution slots, with children past sol.Length
    /// hidden, and stays for 1.5 seconds.
    /// </summary>
    public IEnumerator BadJobRoutine(Enums.eColor[] sol, int turn, int goal)
    {


        TurnBadJob.SetActive(true);
        yield return new WaitForSeconds(0.05f);

        bj_text.text = TextManager.translate["res_between_tries"].Replace("%1s", turn.ToString()).Replace("%2s", goal.ToString()).ToUpper();

        for (int i = 0; i < bj_solution.childCount; i++)
        {
            var child = bj_solution.GetChild(i);
            child.gameObject.SetActive(i < sol.Length);
            if (child.gameObject.activeSelf)
            {
                var cSlot = child.GetComponent<ColorSlot>();
                cSlot.color = sol[i];
                cSlot.SetCatSize(sol.Length, true);
            }
        }

        yield return new WaitForSeconds(1.5f);

        TurnBadJob.SetActive(false);

    }

    /// <summary>
    /// The tracking path is "Shop", the scene name and " /"; story levels add a four-digit id, so
    /// level 7 adds "0007".
    /// </summary>
    public void ShowShop()
    {
        string track = "Shop" + Application.loadedLevelName + " /";
        if (!Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus)
            track += Globals.I.level.id.ToString("0000");

        PluginScript.Instance.track(track);
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click);
        ShopUI.SetActive(true);
    }

    /// <summary>
    /// Same sound guard as BackFromLauncher. The event is tracked while the panels still show where
    /// the player left from, and flags tell the loading scene whether to return to Custom or
    /// Versus. A story level left after a move costs a life.
    /// </summary>
    public void GoHome()
    {
        if (SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying)
            return;
        PluginScript.Instance.hidePub(0);
        TrackBackHome(Globals.I.level);
        Globals.I.LoadToCustom = Globals.I.Custom;
        Globals.I.LoadToVersus = Globals.I.level.mode == Enums.eMode.Versus;
        if (!Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus && GameScript.MadeMove)
            BonusManager.TakeItem("lives", 1);

        Globals.I.currentLoadingScene = "Home";

        SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_nextpage);

        Application.LoadLevel("Loading");


    }

    /// <summary>
    /// Tracks Globals.I.level; the l argument is not read here.
    /// </summary>
    public static void DisplayLauncher(Level l)
    {

        if (SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying)
            return;

        
            I.TrackLauncher(Globals.I.level);

        // One back listener at a time: the one for the panel the launcher was opened from.
        I.LauncherUI.GetComponent<BackButton>().vnt.RemoveAllListeners();
        // Opening from the win panel makes Back call BackFromLauncher(true), and from the loss
        // panel BackFromLauncher(false).
        if (I.WinUI.activeSelf)
        {
            
            I.LauncherUI.GetComponent<BackButton>().vnt.AddListener(() => { I.BackFromLauncher(true); });
            I.WinUI.SetActive(false);
        }

        if (I.LostUI.activeSelf)
        {
            I.LauncherUI.GetComponent<BackButton>().vnt.AddListener(() => { I.BackFromLauncher(false); });
            I.LostUI.SetActive(false);
        }

        I.LauncherUI.SetActive(true);
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click);
    }

    /// <summary>
    /// Makes the feedback and game canvases fully opaque and turns on the stencil quad's renderer.
    /// </summary>
    public void SetCanvas()
    {
        this.FeedbackCan.alpha = 1f;
        this.GameCan.alpha = 1f;
        this.StencilQuad.GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Reparents the boss life bar under UIPropsPan while keeping its world position, so it does
    /// not jump on screen; it only acts on boss levels.
    /// </summary>
    public void SetBossPos()
    {
        if (isBoss)
        {
            var ppos = this.bossLife.transform.position;
            this.bossLife.transform.SetParent(UIPropsPan);
            this.bossLife.transform.position = ppos;
        }
    }

    /// <summary>
    /// The reverse of SetBossPos: moves the bar back under UITopBoard at the same world position.
    /// </summary>
    public void SetBossInvers()
    {
        if (isBoss)
        {
            var ppos = this.bossLife.transform.position;
            this.bossLife.transform.SetParent(UITopBoard);
            this.bossLife.transform.position = ppos;
        }
    }

    public void SetVersusCanvas()
    {
        this.FeedbackCan.alpha = 1f;
        
    }

    /// <summary>
    /// Sets a one-second entry delay on the first animation of VersusPan.
    /// </summary>
    public void SetVersusTimer()
    {

        VersusPan.anim[0].delayIn = 1f;
    }

    public static void ActivateToast(string key)
    {
        I.StartCoroutine(I.ToastRoutine(key));
    }

    /// <summary>
    /// Enables the toast, writes the translated text 0.05 seconds later into the Text under the
    /// first animation's rect, and hides it after 2 seconds.
    /// </summary>
    public IEnumerator ToastRoutine(string key)
    {
        sameTryToast.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        sameTryToast.GetComponent<Pan>().anim[0].rect.GetComponentInChildren<Text>().text = TextManager.translate[key].ToUpper();

        yield return new WaitForSeconds(2f);

        DeactivateToast();
    }

    public void DeactivateToast()
    {
        sameTryToast.SetActive(false);
    }

    /// <summary>
    /// Creates the help popup under the object named "pnl_ui" and stretches it over its parent,
    /// extending 10 units on each side and 60 at the top. It has a single next button that closes
    /// it.
    /// </summary>
    public void ShowPopUpTuto()
    {
        GameObject popup = Instantiate(p_popup_help);
        popup.transform.SetParent(GameObject.Find("pnl_ui").transform);
        popup.transform.localScale = Vector3.one;


        RectTransform popupRect = popup.GetComponent<RectTransform>();
        popupRect.anchorMin = Vector2.zero;
        popupRect.anchorMax = Vector2.one;
        popupRect.offsetMin = new Vector2(-10, -10);
        popupRect.offsetMax = new Vector2(10, 60);
        PopUpScript ps = popup.GetComponent<PopUpScript>();
        ps.InitPopUpSingle(string.Empty, TextManager.translate["res_next"].ToUpper(), ps.Close, false);

        PluginScript.Instance.track("Pause/Tuto");
    }

    /// <summary>
    /// Builds the tracking path from the level type (Custom, then Versus, then story) and the open
    /// panel: pause, or win, with any other case counted as Lost. The Versus check reads
    /// Globals.I.mode rather than level.mode.
    /// </summary>
    public void TrackBackHome( Level l)
    {
        string track = string.Empty;
        if (Globals.I.Custom)
        {
            if (PauseUI.activeSelf)
            {
                track = "PauseToHome/Custom/";
            }
            else
            {
                track = (WinUI.activeSelf ? "Win" : "Lost") + "ToHome/Custom/";
            }
        }
        else if(Globals.I.mode == Enums.eMode.Versus)
        {
            if (PauseUI.activeSelf)
            {
                track = "Pause/IngameToHome/2Players/";
            }
            else
            {
                track = (WinUI.activeSelf ? "Win" : "Lost") + "/IngameToHome/2Players/";
            }
        }
        else
        {
            if (PauseUI.activeSelf)
            {
                track = "PauseToHome/Story/" + l.id.ToString("0000") + "/";
            }
            else
            {
                track = (WinUI.activeSelf ? "Win" : "Lost") + "ToHome/Story/" + l.id.ToString("0000")+"/";
            }
        }

        PluginScript.Instance.track(track);
    }

    /// <summary>
    /// With the loss panel open, level 12 gives "Launcher/ForRetry/0012/"; otherwise "ForNext" is
    /// used.
    /// </summary>
    public void TrackLauncher( Level l)
    {
        string track = "Launcher/" + (LostUI.activeSelf ? "ForRetry/" : "ForNext/");
        track += l.id.ToString("0000")+"/";
        PluginScript.Instance.track(track);
    }


}
