/*
 * Runs one round of a code-guessing game. SetGame reads the level settings into tries, timer, goal
 * and boss state. InitBoard reads isBoss, so it must come after SetGame, and resets the board
 * panel and the input row. GameLoop is polled each frame, and SubmitAnswer scores a full row
 * against the solution. The tries, time, turn, found and bossLife properties push every change to
 * UIHandler. Each submitted row is cloned into the scroll content, and AddNewTries stores it in
 * previousTry, scrolls, and clears or hints the input slots. The returned game state tells the
 * caller whether to keep playing, allow a submit, ask for a new code, or end the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class AbstractMode : MonoBehaviour
{
    /// <summary>
    /// Index of the row being played; InitBoard sets it to 0 and Enigma moves it past its prefilled
    /// rows.
    /// </summary>
    protected int currentBoard;
    public BoardScript _board;
	public GameObject gameBoard;

    /// <summary>
    /// Slot count of the code, set by InitBoard; every slot loop here is bounded by it.
    /// </summary>
    protected int toGuess;
    /// <summary>
    /// Tries allowed per code; refilled whenever a new code starts and withTries is on.
    /// </summary>
    protected int maxtries;
    private int _tries;
    /// <summary>
    /// Timer reference passed to UIHandler.SetTimer with the remaining time; resetTime raises it.
    /// </summary>
    protected float startTime;
    private float _time;
    /// <summary>
    /// Number of codes to find; a correct row while turn equals goal - 1 wins.
    /// </summary>
    protected int goal;
    /// <summary>
    /// Count of codes already finished, found or lost.
    /// </summary>
    private int _turn;
    /// <summary>
    /// When a code is lost on its last try, the game ends if the next turn equals this.
    /// </summary>
    protected int maxTurn;
    private int _found;
    private float _bossLife;
    /// <summary>
    /// Starting boss life; the bossLife setter skips the UI update while the value equals it.
    /// </summary>
    private float _maxBossLife;
    protected bool withTimer, withTries, isBoss;

    public bool hintApplied = false;
    public int hintSlot;

	[HideInInspector]
    public int coup;

    /// <summary>
    /// Colors of the last recorded row, used to reject a resubmission of the same row.
    /// </summary>
    protected Enums.eColor[] previousTry;
    /// <summary>
    /// Per slot, true once a correct color there has damaged the boss, so each slot deals damage at
    /// most once.
    /// </summary>
    protected bool[] boss_find;

    public int tries
    {
        get
        {
            return _tries;
        }
        set
        {
            _tries = value;
            UIHandler.SetTries(_tries);
        }
    }

    public float time
    {
        get
        {
            return _time;
        }
        set
        {
            _time = value;
            UIHandler.SetTimer(_time, startTime);
        }
    }

    protected int turn
    {
        get
        {
            return _turn;
        }
        set
        {
            _turn = value;
            UIHandler.SetTurn(_turn);
            // Setting turn also reinitialises the tries display with maxtries.
            UIHandler.InitTries(maxtries);
        }
    }

    protected int found
    {
        get
        {
            return _found;
        }
        set
        {
            _found = value;
            UIHandler.setToFound(_found, goal);
        }
    }

    protected float bossLife
    {
        get
        {
            return _bossLife;
        }
        set
        {
            _bossLife = value;
            // Exact float comparison: only a value equal to the starting life skips SetBossLife.
            if (_bossLife != _maxBossLife)
                UIHandler.SetBossLife(_bossLife);
        }
    }

    /// <summary>
    /// Sets the remaining time to added and raises startTime by the same amount; with startTime 60
    /// and added 30, SetTimer receives 30 and 90.
    /// </summary>
    public void resetTime(float added)
    {
        startTime += added;
        time = added;
    }

	/// <summary>
	/// Layout of arr: [0] withTries, [1] maxtries, [2] withTimer, [3] starting time, [4] goal, [5]
	/// maxTurn, and [8] the boss life, present only when the array has 9 entries. Each cast
	/// unboxes, so the boxed type must match exactly; a boxed int at [3] throws
	/// InvalidCastException.
	/// </summary>
	public virtual void SetGame(object[] arr)
    {
        isBoss = arr.Length == 9;
        if (isBoss)
        {
            // _maxBossLife is set before bossLife so that this first assignment skips SetBossLife.
            _maxBossLife = (float)(arr[8]);
            bossLife = (float)(arr[8]);
            UIHandler.InitBossLife(bossLife);
        }

        withTries = (bool)arr[0];
        maxtries = (int)arr[1];
        withTimer = (bool)arr[2];
        // Boss games always run the timer, even when withTimer is false.
        if (withTimer || isBoss)
        {
            time = (float)(arr[3]);
            startTime = (float)(arr[3]);
        }
        goal = (int)arr[4];
        maxTurn = (int)arr[5];
        if (withTries)
        {
            UIHandler.InitTurns(maxTurn);
            UIHandler.InitTries(maxtries);
        }

        // These property sets push the initial values to the UI; tries comes after turn because
        // the turn setter reinitialises the tries display.
        turn = 0;
        found = 0;
        tries = maxtries;

        coup = 0;

        // Stops the tick-tock of a previous game so GameLoop can start it again near the end of
        // this one.
        playing_tic_tac = false;
        if (tic_tac != null)
            StopCoroutine(tic_tac);
    }

	/// <summary>
	/// Removes every panel child from index 12 up, resets, resizes and hides the remaining
	/// BoardScripts, then makes _board the interactive row; the layout padding and boss_find depend
	/// on isBoss from SetGame.
	/// </summary>
	public virtual void InitBoard(GameObject boardPanel, Enums.eColor[] solution)
    {
		for(int i = boardPanel.transform.childCount-1; i >= 12; i--)
			DestroyImmediate(boardPanel.transform.GetChild (i).gameObject);

        BoardScript[] boards = boardPanel.GetComponentsInChildren<BoardScript>();
        foreach (BoardScript bs in boards)
        {
            bs.Reset();
            bs.Set(solution.Length);
            bs.interactable = false;
            bs.gameObject.SetActive(false);
        }

        _board.Reset();
        _board.Set(solution.Length);
        _board.interactable = true;

        toGuess = solution.Length;
        currentBoard = 0;

        previousTry = new Enums.eColor[toGuess];

        VerticalLayoutGroup v = ScrollBehavior.Content().GetComponent<VerticalLayoutGroup>();
        v.padding.top = isBoss ? 425 : 500;
        ScrollBehavior.SetFactor(1);
        ScrollBehavior.Disable();
        gameBoard.SetActive(true);

        if (isBoss)
        {
            boss_find = new bool[toGuess];
            for (int i = 0; i < toGuess; i++)
            {
                boss_find[i] = false;
            }
        }
    }

	/// <summary>
	/// Mirrors the array overload step for step, taking the slot count directly instead of a
	/// solution.
	/// </summary>
	public virtual void InitBoard(GameObject boardPanel, int solution)
    {
		for(int i = boardPanel.transform.childCount-1; i >= 12; i--)
			DestroyImmediate(boardPanel.transform.GetChild (i).gameObject);

        BoardScript[] boards = boardPanel.GetComponentsInChildren<BoardScript>();
        foreach (BoardScript bs in boards)
        {
            bs.Reset();
            bs.Set(solution);
            bs.interactable = false;
            bs.gameObject.SetActive(false);
        }

        _board.Reset();
        _board.Set(solution);
        _board.interactable = true;

        toGuess = solution;
        currentBoard = 0;

        previousTry = new Enums.eColor[toGuess];

        VerticalLayoutGroup v = ScrollBehavior.Content().GetComponent<VerticalLayoutGroup>();
        v.padding.top = isBoss ? 425 : 500;
        ScrollBehavior.SetFactor(1);
        ScrollBehavior.Disable();
        gameBoard.SetActive(true);

        if (isBoss)
        {
            boss_find = new bool[toGuess];
            for (int i = 0; i < toGuess; i++)
            {
                boss_find[i] = false;
            }
        }
    }

    /// <summary>
    /// A row rejected by CheckIfDouble on a no-duplicate level returns Normal with nothing added.
    /// Otherwise a row built from _board.slots is added to the scroll content before any outcome,
    /// even a repeat that AnimSameTry later removes.
    /// </summary>
    public virtual Enums.eGameState SubmitAnswer(BoardScript[] boards, Enums.eColor[] solution)
    {
        if (!Globals.I.level.withDuplicate)
            if (_board.CheckIfDouble(solution))
                return Enums.eGameState.Normal;


        GameObject temp = Instantiate(Globals.I.pnlPref);
        temp.transform.SetParent(ScrollBehavior.Content());
        boards = temp.transform.parent.GetComponentsInChildren<BoardScript>();
        temp.transform.localScale = Vector3.one;

        BoardScript board = temp.GetComponent<BoardScript>();
        board.Reset();

        board.Set(solution.Length, _board.slots);

        // Each newly correct slot removes 1/n of the remaining life: with life 100 and 4 slots,
        // hits leave 75 then 56.25. Partial hits never reach 0, so only a fully correct row brings
        // life to 0.
        if (isBoss)
        {
            if (board.CheckSolution(solution, true))
            {
                bossLife = 0;
                BossScript.PlayDamage();
            }
            else
            {
                for (int i = 0; i < toGuess; i++)
                {
                    if (board.slots[i].color == solution[i] && boss_find[i] == false)
                    {
                        bossLife -= bossLife / solution.Length;
                        boss_find[i] = true;
                        BossScript.PlayDamage();
                    }
                }
            }

            // A dead boss wins here, before the regular check below.
            if (bossLife <= 0)
            {
                coup++;
                AddNewTries(solution);
                return Enums.eGameState.Win;
            }
        }
        if (board.CheckSolution(solution, true))
        {
            Globals.I.code_count.val++;
            _board.interactable = false;
            found++;

            // turn counts codes already played, lost ones too, so this is the last code of the goal.
            // A custom game is won there with the share of the goal found (GetTurnRatio).
            if (turn == goal - 1)
            {
                coup++;
                AddNewTries(solution);
                return Enums.eGameState.Win;
            }
            else
            {
                // coup is incremented so AddNewTries scrolls for this row, then reset so the next
                // code counts from zero.
                turn++;
                if (withTries)
                    tries = maxtries;
                coup++;
                AddNewTries(solution);
                coup = 0;
                UIHandler.DisplayGoodJob(turn, goal);
                return Enums.eGameState.AskForNew;
            }

        }
        else
        {
            // A row identical to the previous one spends no try; AnimSameTry removes the row just
            // added.
            if (CheckPreviousLine())
            {
                UIHandler.ActivateToast ("res_sametry");
                StartCoroutine(AnimSameTry());
                return Enums.eGameState.Normal;
            }

            coup++;

            // tries - 1 == 0 means this row used the last try of the code. Without withTries the
            // else branch still decreases tries but never ends the code.
            if (withTries && tries - 1 == 0)
            {
                board.interactable = false;
                // Losing a code when the next turn would be maxTurn ends the game.
                if (turn + 1 == maxTurn)
                {
                    return Enums.eGameState.Lost;
                }
                else
                {
                    // In a custom game, losing the last code of the goal ends it too; GetTurnRatio
                    // then gives the share found.
                    if (turn + 1 == goal && Globals.I.Custom)
                    {
                        AddNewTries(solution);
                        return Enums.eGameState.Lost;
                    }
                    // The code is lost but play goes on: the next code starts with full tries and
                    // DisplayBadJob shows the missed solution.
                    turn++;
                    //continue
                    if (withTries)
                        tries = maxtries;

                    coup++;
                    AddNewTries(solution);
                    UIHandler.DisplayBadJob(solution, turn, goal);
                    coup = 0;
                    return Enums.eGameState.AskForNew;
                }
            }
            else
            {
                tries--;
                AddNewTries(solution);
                return Enums.eGameState.Normal;
            }
        }
    }


    /// <summary>
    /// Records the input row in previousTry, then prepares _board for the next row. At exactly coup
    /// 5 (4 on boss levels) the top padding is removed and scrolling enabled; every call animates
    /// the scroll to the coup count.
    /// </summary>
    protected virtual void AddNewTries(Enums.eColor[] solution)
    {
        if (previousTry == null)
            previousTry = new Enums.eColor[toGuess];

        for (int i = 0; i < toGuess; i++)
        {
            previousTry[i] = _board.slots[i].color;
        }

        if (coup == (isBoss ? 4 : 5))
        {
            VerticalLayoutGroup v = ScrollBehavior.Content().GetComponent<VerticalLayoutGroup>();
            v.padding.top = 0;
            ScrollBehavior.Enable();
        }

        ScrollBehavior.Anim(0, coup);

        // Hints apply in easy mode or on levels 10 and below outside custom and Versus games:
        // correct slots are flagged fromHint and kept, the rest cleared, so solution R G B and row
        // R B B give R _ B. The second loop refills every flagged slot, including slots flagged on
        // earlier rows.
        bool easyLevelHint = Globals.I.level.id <= 10 && !Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus;
        if (Globals.I.EasyMode || easyLevelHint)
        {
            for (int i = 0; i < solution.Length; i++)
            {
                if (_board.slots[i].color != solution[i])
                {
                    _board.slots[i].color = Enums.eColor.Empty;
                }
                else
                {
                    _board.slots[i].fromHint = true;
                }
            }

            for (int i = 0; i < solution.Length; i++)
            {
                if (_board.slots[i].fromHint)
                {
                    _board.slots[i].color = solution[i];
                }
            }
        }
        else
        {
            // Outside hint mode, flagged slots are refilled with their solution color and all
            // others cleared.
            for (int i = 0; i < solution.Length; i++)
            {
                _board.slots[i].color = _board.slots[i].fromHint ? solution[i] : Enums.eColor.Empty;
            }
        }   
    }

    /// <summary>
    /// True only when every slot of _board matches previousTry; a null previousTry counts as no
    /// previous row.
    /// </summary>
    protected virtual bool CheckPreviousLine()
    {
        if (previousTry == null)
            return false;

        for (int v = 0; v < toGuess; v++)
        {
            if (_board.slots[v].color != previousTry[v])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Animates the content, after 0.5 s animates down and plays the wrong sound, then after
    /// another 0.5 s destroys the last content child, the repeated row SubmitAnswer added, and
    /// resets the content position.
    /// </summary>
    protected IEnumerator AnimSameTry()
    {
        
        ScrollBehavior.AnimContent();

        yield return new WaitForSeconds(.5f);
        ScrollBehavior.AnimDown();
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
        yield return new WaitForSeconds(.5f);
        DestroyImmediate(ScrollBehavior.Content().GetChild (ScrollBehavior.Content().childCount-1).gameObject);
        ScrollBehavior.Content().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Handle of the running PlayTicTac so it can be stopped; playing_tic_tac keeps GameLoop from
    /// starting a second one.
    /// </summary>
    protected IEnumerator tic_tac;
    protected bool playing_tic_tac;

    /// <summary>
    /// With a timer or boss, subtracts the frame time, starts the tick-tock once at 10 s or less
    /// and returns Lost at 0. Otherwise returns CanSubmit once every slot has a color, else Normal.
    /// </summary>
    public virtual Enums.eGameState GameLoop()
    {
        if (withTimer || isBoss)
        {
            time -= Time.deltaTime;

            if (time <= 10f && playing_tic_tac == false)
            {
                tic_tac = PlayTicTac();
                StartCoroutine(tic_tac);
                playing_tic_tac = true;
            }

            if (time <= 0)
            {
                StopCoroutine(tic_tac);
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_ding);
                return Enums.eGameState.Lost;
            }
        }

        if (_board.color_count == toGuess)
            return Enums.eGameState.CanSubmit;

        return Enums.eGameState.Normal;
    }

    /// <summary>
    /// Puts c in the first empty slot; when none is empty the last slot is overwritten, so a full
    /// 4-slot row gets c in slot 3.
    /// </summary>
    public virtual void ApplyColor(Enums.eColor c)
    {
        for (int j = 0; j < toGuess; j++)
        {
            if (_board.slots[j].color == Enums.eColor.Empty)
            {
                _board.slots[j].color = c;
                return;
            }
        }

        _board.slots[toGuess - 1].color = c;
    }

    /// <summary>
    /// Sets the sprite of every empty slot's Image to c; slot colors are untouched.
    /// </summary>
    public void ApplyHint(Sprite c)
    {
        for (int j = 0; j < toGuess; j++)
        {
            if (_board.slots[j].color == Enums.eColor.Empty)
            {
                _board.slots[j].GetComponent<Image>().sprite = c;
            }
        }
    }

    /// <summary>
    /// Loops until stopped, each cycle playing a tick and a tock with a wait after each. The first
    /// 2 cycles wait 1 s, the next 4 wait 0.5 s because cycles resets to 0 at that switch, and
    /// every later one waits 0.25 s.
    /// </summary>
    protected IEnumerator PlayTicTac()
    {
        float seconds = 1;
        int cycles = 0;
        while (true)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_timer_tic);
            if (cycles == 2 && seconds == 1)
            {
                seconds = .5f;
                cycles = 0;
            }
            else if (cycles == 4 && seconds == .5f)
            {
                seconds = .25f;
            }
            yield return new WaitForSeconds(seconds);
            SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_timer_tac);
            yield return new WaitForSeconds(seconds);
            cycles++;
        }
    }

    /// <summary>
    /// Share of the goal found as a float, e.g. 3 of 4 gives 0.75; a goal of 0 gives NaN or
    /// infinity, not an exception.
    /// </summary>
    public virtual float GetTurnRatio()
    {
        return (float)found / goal;
    }
}
