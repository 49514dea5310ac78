/*
 * Runs one round of a code-guessing game. NewGame reads the current Level from Globals, sizes and
 * colours the colour buttons, picks a mode component and passes it the level's parameter array,
 * then generates a hidden solution and lets the mode build the board. Each frame, Update asks the
 * mode's GameLoop for a state and reacts to a win or a loss. SubmitAnswer, ApplyColor, AskHint and
 * ColorAt pass player actions to that same mode. Win scores stars and records progress, Lost shows
 * the solution, and the Track methods send analytics paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using CommonAnalytics;

public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Achievement ids that Win submits: first-try when the mode's coup is 1, last-try when its
    /// tries is 1, and three stars when the score reaches 3.
    /// </summary>
    [Header("Achievs")]
    [achievment] public string achiev_codeFirstTry;
    [achievment] public string achiev_codeLastTry;
    [achievment] public string achiev_3stars;
    [Header("Game variables")]
    public GameObject draggedPref;
    public ColorButton[] colorButtons;
    public GameObject hintButton;
    public Text hintQT;
    public Sprite hint_sp;
    public Sprite normal_sp;
    public ColorSlot selectedSlot;
    public ColorButton selectedColor;
    public BoardScript[] boards;
    public BoardScript workingBoard;
    public GameObject boardPanel;
    public AdvancedButton submitButton;
    public Button submitMakingButton;
    public List<int> tutorialLevels;


    /// <summary>
    /// Hidden code for the round, one colour per slot. GenerateSolution builds it in NewGame and on
    /// AskForNew, ColorAt reads one slot, and Lost displays it.
    /// </summary>
    Enums.eColor[] solution;
    /// <summary>
    /// These three are copied from the level in NewGame. GenerateSolution may switch withDuplicate
    /// on, and it stays on until the next NewGame.
    /// </summary>
    int toGuess;
    bool withEmpty;
    bool withDuplicate;
    /// <summary>
    /// Mode component chosen in NewGame. Submitting, colouring, hints, the per-frame loop and
    /// scoring values all go through it.
    /// </summary>
    AbstractMode _mode;
    /// <summary>
    /// Static, so it is shared across instances and readable from any script. In this class only
    /// the win setter writes it.
    /// </summary>
    public static bool Over;
    /// <summary>
    /// Static. The first SubmitAnswer of a round sets it, and NewGame, Win and Lost clear it.
    /// Restart charges a life only while it is set.
    /// </summary>
    public static bool MadeMove;
    bool _win;
    /// <summary>
    /// Setting it also sets Over. Lost and the Over state set it too, not only a real win. In this
    /// class it therefore means the round has ended, and Update and SubmitAnswer stop acting.
    /// </summary>
    public bool win
    {
        get { return _win; }
        set
        {
            _win = value;
            Over = value;
        }
    }
    /// <summary>
    /// Blocks Update and SubmitAnswer. It is set by Pause, by a loss found in Update and when the
    /// app pauses, and cleared by NewGame and BackFromAds.
    /// </summary>
    public bool pause = false;
    bool tutorial = false;
    Tutorial tutScript;
    bool _hintAsk;
    /// <summary>
    /// True while a hint has been paid for but not yet used on a slot. NewGame refunds one hint if
    /// it is still set.
    /// </summary>
    public bool hintAsk
    {
        get { return _hintAsk; }
        set
        {
            _hintAsk = value;
        }
    }

    void Start()
    {
        PluginScript.Instance.showPub(0, 0, 0);

        win = true;
        NewGame();
    }

    /// <summary>
    /// Starts a new round after a very short delay, so NewGame runs on a later frame.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.0001f);
        NewGame();
    }

    public void NewGame()
    {
        TrackNewGame(Globals.I.level);
        // In a story level that is neither Custom nor Versus, the life-request time is set to now
        // when the lives balance sits at its maximum.
        if (BonusManager.GetItemBalance("lives") == BonusManager.Instance.maxLives && !Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus)
            CommonAnalytics.LivesManager.setLastLifeRequestNow();

        // A hint taken in the previous round but never applied to a slot is given back.
        if (hintAsk) BonusManager.GiveItem("hint", 1);
        toGuess = Globals.I.level.slotsQT;
        withDuplicate = Globals.I.level.withDuplicate;
        withEmpty = Globals.I.level.withEmpty;

        selectedSlot = null;
        selectedColor = null;

        // Setting win to false here also clears Over.
        win = false;
        pause = false;
        hintAsk = false;
        tutorial = false;
        MadeMove = false;

        // The loop covers the first eight buttons. Each button is shown when the level has a
        // colour at its index and takes that colour, so a 5-colour level shows buttons 0 to 4.
        for (int i = 0; i < 8; i++)
        {
            colorButtons[i].gameObject.SetActive(i < Globals.I.level.colors.Count);
            if (colorButtons[i].gameObject.activeSelf)
                colorButtons[i].color = Globals.I.level.colors[i];
        }

        SetPanelSelect();

        object[] _param = new object[1];
        // Each mode gets its parameter array from the level. The boss versions of these arrays
        // have nine elements, which is what the third SetUI argument tests.
        switch (Globals.I.level.mode)
        {
            case Enums.eMode.Classic:
            case Enums.eMode.BossClassic:
                _mode = GetComponent<Classic>();
                _param = Globals.I.level.GetClassicParameters();
                break;
            case Enums.eMode.Versus:
                _mode = GetComponent<Versus>();
                _param = Globals.I.level.GetClassicParameters();
                // Versus hides the hint button's parent.
                hintButton.transform.parent.gameObject.SetActive(false);
                break;
            case Enums.eMode.Enigma:
            case Enums.eMode.BossEnigma:
                _mode = GetComponent<Enigma>();
                _param = Globals.I.level.GetEnigmaParameters();
                break;
            case Enums.eMode.Memory:
            case Enums.eMode.BossMemory:
                _mode = GetComponent<Memory>();
                _param = Globals.I.level.GetMemoryParameter();
                break;
        }
        // In every array that Level builds, index 0 is withTries and index 2 is withTime.
        UIHandler.SetUI((bool)_param[0], (bool)_param[2], _param.Length == 9);
        _mode.SetGame(_param);

        // The solution is generated after SetGame and before InitBoard, which receives it.
        solution = GenerateSolution();

        // Children past the first twelve are destroyed at once, and DestroyImmediate keeps
        // childCount current for the next loop. The remaining children are re-enabled before the
        // mode sets up the board.
        for (int i = boardPanel.transform.childCount - 1; i >= 12; i--)
        {
            DestroyImmediate(boardPanel.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < boardPanel.transform.childCount; i++)
        {
            boardPanel.transform.GetChild(i).gameObject.SetActive(true);
        }
        _mode.InitBoard(boardPanel, solution);

        // Tutorials run only outside Custom games. In level 1 the hint button's slot starts at
        // zero width, and its LayoutElementTween is enabled so SubmitAnswer can grow it later.
        // Other tutorial levels give the slot a width of 66.
        if (tutorialLevels.Contains(Globals.I.level.id) && !Globals.I.Custom)
        {
            tutorial = true;
            tutScript = GetComponent<Tutorial>();
            tutScript.StartTuto();
            if (Globals.I.level.id == 1)
            {
                hintButton.transform.parent.GetComponent<LayoutElementTween>().enabled = true;
                hintButton.transform.parent.GetComponent<LayoutElement>().preferredWidth = 0;
            }
            else
                hintButton.transform.parent.GetComponent<LayoutElement>().preferredWidth = 66;
        }

        // If the in-game loop is already playing, it is stopped now and WaitEndLoop restarts it
        // 0.1 seconds later.
        if (!SoundEventManager.I.findcfg(AudioCollection.I.music_ingame_loop).isPlaying)
            SoundEventManager.I.PlayLoop(AudioCollection.I.music_ingame_loop, 0f, 0f);
        else
        {
            SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
            StartCoroutine(WaitEndLoop());
        }

        // Hint visuals start in the normal state.
        _mode.ApplyHint(normal_sp);
    }

    IEnumerator WaitEndLoop()
    {
        yield return new WaitForSeconds(0.1f);
        SoundEventManager.I.PlayLoop(AudioCollection.I.music_ingame_loop, 0f, 0f);
    }

    /// <summary>
    /// Sets the button size and the parent layout's spacing from the level's colour count. For
    /// example, 4 colours give buttons of 67 with spacing 33.5. Counts outside 3 to 10 keep the
    /// previous values.
    /// </summary>
    void SetPanelSelect()
    {
        switch (Globals.I.level.colors.Count)
        {
            case 3:
                foreach (var c in colorButtons)
                    c.SetSize(100 * 0.67f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 62f;
                break;
            case 4:
                foreach (var c in colorButtons)
                    c.SetSize(100 * 0.67f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 100 * 0.5f * 0.67f;
                break;
            case 5:
                foreach (var c in colorButtons)
                    c.SetSize(59.35f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 23.5f;
                break;
            case 6:
                foreach (var c in colorButtons)
                    c.SetSize(53.76f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 23.5f;
                break;
            case 7:
                foreach (var c in colorButtons)
                    c.SetSize(41f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 100 * 0.085f;
                break;
            case 8:
                foreach (var c in colorButtons)
                    c.SetSize(100 * 0.34f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 8.5f;
                break;
            case 9:
            case 10:
                foreach (var c in colorButtons)
                    c.SetSize(32f);
                colorButtons[0].transform.GetComponentInParent<HorizontalLayoutGroup>().spacing = 8.5f;
                break;
        }
    }

    public void Restart()
    {
        // A tap made while the previous click or page sound is still playing does nothing.
        if (SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_nextpage).isPlaying || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying)
            return;
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click);
        // TrackRetry reads which panel is active, so it runs before NewGame.
        TrackRetry(Globals.I.level);

        // A life is charged only if a guess was submitted in this round of a story level.
        if (!Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus && MadeMove) BonusManager.TakeItem("lives", 1);

        NewGame();
    }

    public void NextLevel()
    {
        // The last level has no next one: go home.
        if (Globals.I.level.id == LevelSetterManager.I.levels.Count)
        {
            UIHandler.I.GoHome();
            return;
        }
        // Ids start at 1 and the list index starts at 0, so levels[id] is the entry after the
        // current level. For example, level 4 loads levels[4].
        Globals.I.level = LevelSetterManager.I.levels[Globals.I.level.id];
        UIHandler.DisplayLauncher(Globals.I.level);
    }

    /// <summary>
    /// Draws toGuess colours from the level's colours, plus Empty when it is allowed. Without
    /// duplicates, each drawn colour leaves the pool. If there are more slots than pool entries,
    /// duplicates are turned on so the draw cannot run out; for example, 5 slots with 3 colours and
    /// Empty give a pool of 4, so withDuplicate becomes true.
    /// </summary>
    public Enums.eColor[] GenerateSolution()
    {
        Enums.eColor[] colors = new Enums.eColor[toGuess];
        List<Enums.eColor> availableColors = new List<Enums.eColor>();
        foreach (var c in Globals.I.level.colors)
            availableColors.Add(c);
        if (withEmpty) availableColors.Add(Enums.eColor.Empty);
        if (toGuess > availableColors.Count) withDuplicate = true;

        for (int i = 0; i < toGuess; i++)
        {
            int rand = Random.Range(0, availableColors.Count);
            colors[i] = availableColors[rand];
            if (!withDuplicate)
                availableColors.RemoveAt(rand);
        }
        // With empty allowed, a code that drew no Empty gets one in a random slot.
        if (withEmpty && !colors.Contains(Enums.eColor.Empty)) colors[Random.Range(0, toGuess)] = Enums.eColor.Empty;
        // Tutorial levels 1, 2, 3, 5, 6, 8 and 9 replace the first three slots with a fixed order,
        // after any random Empty has been placed.
        if (Globals.I.level.id == 1) //Tutorial
        {
            colors[0] = Enums.eColor.Blue;
            colors[1] = Enums.eColor.Yellow;
            colors[2] = Enums.eColor.Red;
        }
        if (Globals.I.level.id == 2 || Globals.I.level.id == 5 || Globals.I.level.id == 8)
        {
            colors[0] = Enums.eColor.Blue;
            colors[1] = Enums.eColor.Red;
            colors[2] = Enums.eColor.Yellow;
        }
        else if (Globals.I.level.id == 3 || Globals.I.level.id == 6 || Globals.I.level.id == 9)
        {
            colors[0] = Enums.eColor.Yellow;
            colors[1] = Enums.eColor.Red;
            colors[2] = Enums.eColor.Blue;
        }
        return colors;
    }

    /// <summary>
    /// The mode compares the boards with the solution and returns a state, and this method acts on
    /// that state.
    /// </summary>
    public void SubmitAnswer()
    {
        if (win || pause) return;
        MadeMove = true;
        // The cached boards array is reloaded when the panel has more children than the array
        // holds.
        if (boards.Length < boardPanel.transform.childCount)
            boards = boardPanel.GetComponentsInChildren<BoardScript>();

        Enums.eGameState _state = _mode.SubmitAnswer(boards, solution);
        switch (_state)
        {
            case Enums.eGameState.Win:
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                Win();
                break;
            case Enums.eGameState.Lost:
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                // With an ad ready, the player is offered a continue, and BackFromAds resumes with
                // extra tries and time. Otherwise Lost ends the round at once.
                if (UnityAdsManager.I.isUnityAdsReady())
                    UnityAdsManager.I.AskForContinue();
                else
                    Lost();
                break;
            case Enums.eGameState.AskForNew:
                // AskForNew keeps the round going with a new hidden code on the same board panel.
                solution = GenerateSolution();
                _mode.InitBoard(boardPanel, solution);
                break;
            case Enums.eGameState.Over:
                // Over ends the round without Win or Lost, so there are no stars and no loss
                // screen.
                win = true;
                break;
        }
        // In the level 1 tutorial, a submit advances steps 3 and 4. If the step is 4 afterwards,
        // the hint button's slot starts growing.
        if (!win && tutorial && Globals.I.level.id == 1)
        {
            if (this.tutScript.curstep == 3 || this.tutScript.curstep == 4)
                this.tutScript.NextStep();
        }
        if (!win && tutorial && Globals.I.level.id == 1 && tutScript.curstep == 4)
            hintButton.transform.parent.GetComponent<LayoutElementTween>().StartAnim();
    }

    public void ApplyColor(Enums.eColor c)
    {
        _mode.ApplyColor(c);
        // Choosing a colour also advances the level 1 tutorial while it is before step 3.
        if (tutorial && Globals.I.level.id == 1 && GetComponent<Tutorial>().curstep < 3)
            tutScript.NextStep();
    }

    public int GetTutoStep()
    {
        return tutScript.curstep;
    }

    public void CheckTuto()
    {
        // Same tutorial advance as in ApplyColor, without applying a colour.
        if (tutorial && Globals.I.level.id == 1 && tutScript.curstep < 3)
            tutScript.NextStep();
    }

    public void AskHint()
    {
        // Toggles the hint: turning it on spends one hint and turning it off refunds one. Turning it
        // on with no hints and an ad ready offers the ad and reverts the toggle.
        hintAsk = !hintAsk;
        if (hintAsk && BonusManager.GetItemBalance("hint") <= 0 && UnityAdsManager.I.isUnityAdsReady())
        {
            UnityAdsManager.I.AskForHint();
            hintAsk = false;
        }
        else
        {
            if (hintAsk)
            {
                BonusManager.TakeItem("hint", 1);
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_hint);
                // Step 5 of the level 1 tutorial advances when a hint is taken.
                if (tutorial && Globals.I.level.id == 1 && GetComponent<Tutorial>().curstep == 5)
                    tutScript.NextStep();
                _mode.ApplyHint(hint_sp);
            }
            else
            {
                BonusManager.GiveItem("hint", 1);
                SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_menu_back);
                _mode.ApplyHint(normal_sp);
            }
        }
    }

    /// <summary>
    /// Reveals solution slot i and marks the hint as used. ColorSlot then clears hintAsk, so NewGame
    /// refunds only a hint that was never used.
    /// </summary>
    public Enums.eColor ColorAt(int i)
    {
        _mode.hintApplied = true;
        _mode.hintSlot = i;
        SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat[Random.Range(0, AudioCollection.I.sfx_ingame_cat.Length)]);
        // Step 6 of the level 1 tutorial advances when the hint is used on a slot.
        if (tutorial && Globals.I.level.id == 1 && tutScript.curstep == 6)
            tutScript.NextStep();
        _mode.ApplyHint(normal_sp);
        TrackHint(Globals.I.level);
        return solution[i];
    }

    void Update()
    {
        if (win || pause) return;
        // Escape pauses the game unless a popup is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameObject.FindObjectOfType<PopUpScript>())
            Pause(true);

        Enums.eGameState _state = _mode.GameLoop();
        // Submit is enabled when the mode reports CanSubmit, and always in levels that allow empty
        // slots.
        submitButton.interactable = _state == Enums.eGameState.CanSubmit || Globals.I.level.withEmpty;
        if(Globals.I.level.mode == Enums.eMode.Versus)
            submitMakingButton.interactable = _state == Enums.eGameState.CanSubmit || Globals.I.level.withEmpty;

        switch (_state)
        {
            case Enums.eGameState.Win:
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                Win();
                break;
            case Enums.eGameState.Lost:
                // Unlike SubmitAnswer, a loss found here also sets pause. That stops Update until
                // BackFromAds or a new round clears it.
                pause = true;
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                if (UnityAdsManager.I.isUnityAdsReady())
                    UnityAdsManager.I.AskForContinue();
                else
                    Lost();
                break;
        }
        // In the level 1 tutorial, the hint button is usable only from step 5.
        if (tutorial && Globals.I.level.id == 1)
            hintButton.GetComponent<Button>().interactable = tutScript.curstep >= 5;
    }

    /// <summary>
    /// When a popup is open, it is closed and pause is left unchanged. Analytics records only the
    /// act of pausing.
    /// </summary>
    public void Pause(bool paused)
    {
        PopUpScript _popup = FindObjectOfType<PopUpScript>();
        if (_popup != null)
        {
            _popup.Close();
        }
        else
        {
            pause = paused;
            UIHandler.Pause(pause);
            if (pause)
            {
                TrackPause(Globals.I.level);
            }
        }
    }

    void OnApplicationPause(bool focusStatus)
    {
        if (!focusStatus)
        {
            if (!win)
            {
                // Pause(true) only closes an open popup; the pause then applies here all the same,
                // so the game is paused whenever the app goes to background.
                Pause(true);
                if (!pause)
                {
                    pause = true;
                    UIHandler.Pause(pause);
                    TrackPause(Globals.I.level);
                }
            }
        }
    }

    /// <summary>
    /// In global Versus mode, the player goes home with LoadToVersus set. Custom games and Versus
    /// levels go home with both load flags cleared. Story levels go on to the next level.
    /// </summary>
    public void BackWin()
    {
        Globals.I.LoadToCustom = false;
        Globals.I.LoadToVersus = false;
        if (Globals.I.mode == Enums.eMode.Versus)
        {
            Globals.I.LoadToVersus = true;
            UIHandler.I.GoHome();
        }
        else if (Globals.I.Custom)
        {
            UIHandler.I.GoHome();
        }
        else if (Globals.I.level.mode == Enums.eMode.Versus)
        {
            UIHandler.I.GoHome();
        }
        else
        {
            NextLevel();
        }
    }

    public void BackLost()
    {
        if (Globals.I.Custom)
        {
            UIHandler.I.GoHome();
        }
        else if (Globals.I.level.mode == Enums.eMode.Versus)
        {
            UIHandler.I.GoHome();
        }
        else
        {
            // Retry opens the lost level's own launcher.
            UIHandler.DisplayLauncher(Globals.I.level);
        }
    }

    void Win()
    {
        // Marks the round over, then raises the unlocked count to at least this level's id. For
        // example, winning level 5 with 3 unlocked sets it to 5.
        win = true;
        MadeMove = false;
        TrackWin(Globals.I.level);
        if (selectedColor != null)
            selectedColor.selected = false;


        int _levelIndex = Globals.I.level.id - 1;
        if (Globals.I.level_unlocked.val < _levelIndex + 1)
            Globals.I.level_unlocked.val = _levelIndex + 1;

        // Outside Custom games, the level list prefab, when it exists, takes this level's entry
        // from stars_prefs and unlocks the following entry.
        if (LevelsManagerPrefab.Instance != null && !Globals.I.Custom)
        {
            LevelsManagerPrefab.Instance.levels[_levelIndex].Stars = Globals.I.stars_prefs[_levelIndex];
            LevelsManagerPrefab.Instance.levels[_levelIndex + 1].Unlocked = true;
        }

        if (Globals.I.Custom)
        {
            UIHandler.I.coins_ratio = _mode.GetTurnRatio();
        }

        // Scoring starts at 1 star. Each ratio is (budget minus the mode's value) divided by the
        // budget: below 0.5 adds 2 stars, below 0.8 adds 1. For example, 10 tries with _mode.tries
        // at 3 gives 0.7, so the level scores 2 stars.
        int _stars = 1;
        if (Globals.I.level.withTries)
        {
            float _ratio = 0;
            if (Globals.I.level.mode == Enums.eMode.Enigma)
            {
                // Enigma subtracts alreadyPlayed from the tries budget. For example, tries 10 and
                // alreadyPlayed 4 give 6, and _mode.tries 2 then gives 4/6 ≈ 0.67, which adds one
                // star.
                int _realTries = Globals.I.level.tries - Globals.I.level.alreadyPlayed;
                _ratio = (_realTries - _mode.tries) / (float)_realTries;
            }
            else
                _ratio = ((float)Globals.I.level.tries - _mode.tries) / (float)Globals.I.level.tries;
            if (_ratio < 0.5f)
                _stars += 2;
            else if (_ratio < 0.8f)
                _stars += 1;

            // When tries and time are both scored, the total can reach 5, so it is capped at 3.
            if (Globals.I.level.withTime)
            {
                _ratio = (Globals.I.level.time - _mode.time) / Globals.I.level.time;
                if (_ratio < 0.5f)
                    _stars += 2;
                else if (_ratio < 0.8f)
                    _stars += 1;
            }

            _stars = Mathf.Min(_stars, 3);
        }
        else if (Globals.I.level.withTime)
        {
            // With only a time limit, the total is at most 3, so no cap is needed.
            float _ratio = (Globals.I.level.time - _mode.time) / Globals.I.level.time;
            if (_ratio < 0.5f)
                _stars += 2;
            else if (_ratio < 0.8f)
                _stars += 1;
        }
        else
        {
            // Levels with neither limit always give 3 stars.
            _stars = 3;
        }

        if (_stars == 3)
            PluginScript.Instance.submitAchievement(achiev_3stars);

        if (_mode.coup == 1)
            PluginScript.Instance.submitAchievement(achiev_codeFirstTry);

        if (_mode.tries == 1)
            PluginScript.Instance.submitAchievement(achiev_codeLastTry);

        // The new score replaces this level's stored stars, while stars_count adds it to a running
        // total on every win.
        Globals.I.stars_prefs[_levelIndex] = _stars;

        Globals.I.stars_count.val += _stars;

        if (Globals.I.Custom)
            Globals.I.custom_game.val++;
        // Only the exact Enigma and Memory modes are counted here, not their boss variants, and
        // only with 3 stars.
        if (Globals.I.level.mode == Enums.eMode.Enigma && _stars == 3)
            Globals.I.finished_enigma.val++;

        if (Globals.I.level.mode == Enums.eMode.Memory && _stars == 3)
            Globals.I.finished_memory.val++;

        UIHandler.Win(_stars);
    }
    public void Lost()
    {
        // Sets win as well, so the round counts as over in Update and SubmitAnswer. The loss
        // screen receives the solution.
        win = true;
        MadeMove = false;
        TrackLost(Globals.I.level);
        if (selectedColor != null)
            selectedColor.selected = false;
        UIHandler.Lost(solution);
    }

    public void BackFromAds()
    {
        // Resumes after a continue ad: pause is cleared, the mode gains 5 tries and its time is
        // reset to 30 seconds, and the music loop restarts.
        pause = false;
        _mode.tries += 5;
        _mode.resetTime(30f);
        SoundEventManager.I.PlayLoop(AudioCollection.I.music_ingame_loop, 0f, 0f);
    }

    void TrackNewGame(Level l)
    {
        // Builds an analytics path. Story ids are padded to four digits. A Custom Classic game
        // with 8 tries, no time, 4 slots and 6 colours gives
        // "NewGame/Custom/Classic-Tries_08-Slots_4-Colors_06/".
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            s = "NewGame/Custom/" + l.mode + "-";
            s += l.withTime ? "Time_" + Common.FormatSeconds(l.time, false) + "-" : string.Empty;
            s += l.withTries ? "Tries_" + l.tries.ToString("00") + "-" : string.Empty;
            s += "Slots_" + l.slotsQT + "-Colors_" + l.colors.Count.ToString("00") + "/";
        }
        else if (Globals.I.mode == Enums.eMode.Versus)
        {
            s = "NewGame/2Players/Turns_" + l.turns.ToString("00") + "-";
            s += l.withTime ? "Time_" + Common.FormatSeconds(l.time, false) + "-" : string.Empty;
            s += l.withTries ? "Tries_" + l.tries.ToString("00") + "-" : string.Empty;
            s += "Slots_" + l.slotsQT + "-Colors_" + l.colors.Count.ToString("00") + "/";
        }
        else
        {
            s = "NewGame/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
    void TrackWin(Level l)
    {
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            s = "Win/Custom/";
        }
        else if (Globals.I.mode == Enums.eMode.Versus)
        {
            Versus _versus = GetComponent<Versus>();
            // The Versus suffix is Player01 when score1 is higher, PlayerDraw on equal scores, and
            // Player02 otherwise.
            s = "Win/2Players/Player" + (_versus.score1 > _versus.score2 ? "01" : _versus.score2 == _versus.score1 ? "Draw" : "02");
        }
        else
        {
            s = "Win/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
    void TrackLost(Level l)
    {
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            s = "Lost/Custom/";
        }
        else
        {
            s = "Lost/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
    void TrackHint(Level l)
    {
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            s = "Hint/Custom/";
        }
        else
        {
            s = "Hint/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
    void TrackPause(Level l)
    {
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            s = "Pause/Custom/";
        }
        else if (Globals.I.mode == Enums.eMode.Versus)
        {
            s = "Pause/2Players/";
        }
        else
        {
            s = "Pause/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
    void TrackRetry(Level l)
    {
        // The prefix comes from the panel on screen: PauseRetry when the pause panel is active,
        // otherwise WinRetry or LostRetry depending on the win panel.
        string s = string.Empty;
        if (Globals.I.Custom)
        {
            if (UIHandler.I.PauseUI.activeSelf)
                s = "PauseRetry/Custom/";
            else
                s = (UIHandler.I.WinUI.activeSelf ? "Win" : "Lost") + "Retry/Custom/";
        }
        else if (Globals.I.mode == Enums.eMode.Versus)
        {
            if (UIHandler.I.PauseUI.activeSelf)
                s = "PauseRetry/2Players/";
            else
                s = (UIHandler.I.WinUI.activeSelf ? "Win" : "Lost") + "Retry/2Players/";
        }
        else
        {
            if (UIHandler.I.PauseUI.activeSelf)
                s = "PauseRetry/Story/" + l.id.ToString("0000") + "/";
            else
                s = (UIHandler.I.WinUI.activeSelf ? "Win" : "Lost") + "Retry/Story/" + l.id.ToString("0000") + "/";
        }
        PluginScript.Instance.track(s);
    }
}
