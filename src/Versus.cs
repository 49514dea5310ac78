/*
 * Runs a two-player mode where each round a code is set on a making board and then guessed on the
 * breaking board. PlayerUI recolours one player's panel when its turn flag changes. Versus keeps
 * phase, scores and round in properties whose setters update the UI: the phase swaps panels and
 * the active _board, and the round shows whose turn it is and resets tries and time. SubmitAnswer
 * and GameLoop end a round on a solve, a last failed try or a timeout, check the goal, then return
 * to the making phase.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PlayerUI
{
    public Image bg;
    public Image bg_number;
    public Text player;
    public Text score;

    bool _turn;
    public bool turn
    {
        get { return _turn;}
        set
        {
            _turn = value;
            
            // bg and score share one colour pair and bg_number and player another, each picked by
            // the turn flag.
            bg.color = _turn ? Color.yellow : new Color(89f/255f,72f/255f,62f/255f);
            bg_number.color = _turn ? new Color(29f/255f, 13f/255f, 106f/255f) : new Color(162f/255f, 153f/255f, 144f/255f);
            player.color = _turn ? new Color(29f/255f, 13f/255f, 106f/255f) :  new Color(162f/255f, 153f/255f, 144f/255f);
            score.color = _turn ? Color.yellow : new Color(89f/255f,72f/255f,62f/255f);
        }
    }

    public void SetScore(int i)
    {
        score.text = i.ToString();
    }
}

public class Versus : AbstractMode
{
    private enum ePhase
    {
        CodeMaking,
        CodeBreaking
    }

    public GameObject UIboard;
    public GameObject UIMaking;
    public GameObject MakingPan;
    public GameObject VersusUI;

    public BoardScript _boardMaking;
    public BoardScript _boardBreaking;

    GameScript _gs;

    ePhase _currentPhase;
    private ePhase currentPhase
    {
        get
        {
            return _currentPhase;
        }
        set
        {
            _currentPhase = value;
            UIboard.SetActive(_currentPhase == ePhase.CodeBreaking);
            MakingPan.SetActive(_currentPhase == ePhase.CodeMaking);
            // GameLoop reads _board, so this decides which board counts toward CanSubmit.
            _board = _currentPhase == ePhase.CodeMaking ? _boardMaking : _boardBreaking;
        }
    }

	int _score1;
    public int score1 {
        get { return _score1; }
        set
        {
            _score1 = value;
            UIHandler.SetP1Score(_score1);
        }
    }
	int _score2;
    public int score2 {
        get { return _score2; }
        set
        {
            _score2 = value;
            UIHandler.SetP2Score(_score2);
        }
    }

    int _round;
    int round {
        get { return _round; }
        set
        {
            _round = value;
            // Displays round % 2 + 1, so round 0 shows 1 and round 1 shows 2; each new round also
            // refills tries and time.
            UIHandler.SetTurnVersus(value % 2 + 1);
            UIHandler.SetTurn(value, false);
            tries = maxtries;
            time = startTime;
        }
    } 

    public override void SetGame(object[] arr)
    {
        // The versus game counter goes up before base setup; round = 0 then resets tries, time and
        // the turn display through its setter.
        Globals.I.versus_game.val += 1;
        base.SetGame(arr);
        _gs = FindObjectOfType<GameScript>();
        score1 = 0;
        score2 = 0;
        round = 0;
        UIboard.SetActive(true);
        VersusUI.SetActive(true);
    }

    public override void InitBoard(GameObject boardPanel, Enums.eColor[] solution)
    {
        base.InitBoard(boardPanel, solution);
        MakingPan.SetActive(true);
        UIMaking.SetActive(true);
        BoardScript bs = UIMaking.GetComponentInChildren<BoardScript>();
        bs.Reset();
        bs.Set(solution.Length);
        bs.interactable = true;
        _board = bs;
        // The phase setter hides UIboard, shows MakingPan and sets _board to _boardMaking.
        currentPhase = ePhase.CodeMaking;
    }

    public override Enums.eGameState SubmitAnswer(BoardScript[] boards, Enums.eColor[] solution)
    {
        if (currentPhase == ePhase.CodeMaking)
        {
            BoardScript bs = UIMaking.GetComponentInChildren<BoardScript>();
            // The solution array is filled in place, so the caller's array now holds the code just
            // made.
            for (var i = 0; i < toGuess; i++)
            {
                solution[i] = bs.slots[i].color;
            }
            currentPhase = ePhase.CodeBreaking;
            if (_gs.selectedColor != null)
            {
                _gs.selectedColor.selected = false;
            }

            _gs.selectedColor = null;
            return Enums.eGameState.Normal;
        }
        else
        {
            coup += 1;
            GameObject newpan = Instantiate(Globals.I.pnlPref);
            newpan.transform.SetParent(ScrollBehavior.Content());
            // boards is reloaded from every BoardScript under the scroll content, including the
            // new row; the parent of boards[0] is later passed to InitBoard.
            boards = newpan.transform.parent.GetComponentsInChildren<BoardScript>();
            newpan.transform.localScale = Vector3.one;
            BoardScript board = newpan.GetComponent<BoardScript>();
            board.Reset();
            board.Set(solution.Length, _board.slots);

            // A solve credits score1 in odd rounds and score2 in even ones; for example, a solve
            // in round 0 raises score2.
            if (board.CheckSolution(solution, true))
            {
                ScrollBehavior.Anim(0f, coup);
                _board.interactable = false;
                Debug.Log(round % 2 + 1);
                if (round % 2 != 0)
                {
                    score1 += 1;
                }
                else
                {
                    score2 += 1;
                }

                // The goal ends the game only when an odd round finishes, so a goal reached in
                // round 0 still lets round 1 be played.
                if (score1 == goal || score2 == goal)
                {
                    if (round % 2 != 0)
                    {
                        UIHandler.SetWinVersus(score1, score2);
                        TrackVersusEnd(Globals.I.level);
                        return Enums.eGameState.Over;
                    }
                }
                // Next round: the turn display flips, tries, time and coup reset, and the making
                // board is cleared, sized to the code length and made editable.
                round += 1;
                coup = 0;
                time = startTime;
                InitBoard(boards[0].transform.parent.gameObject, solution);
                currentPhase = ePhase.CodeMaking;
                BoardScript bs = UIMaking.GetComponentInChildren<BoardScript>();
                bs.Reset();
                bs.Set(solution.Length);
                bs.interactable = true;
                _board = bs;
                if (_gs.selectedColor != null)
                {
                    _gs.selectedColor.selected = false;
                }

                _gs.selectedColor = null;
                return Enums.eGameState.Normal;
            }
            else if (withTries && tries - 1 == 0)
            {
                if (score1 == goal || score2 == goal)
                {
                    if (round % 2 != 0)
                    {
                        UIHandler.SetWinVersus(score1, score2);
                        TrackVersusEnd(Globals.I.level);
                        return Enums.eGameState.Over;
                    }
                }
                board.interactable = false;
                round += 1;
                turn += 1;
                InitBoard(boards[0].transform.parent.gameObject, solution);
                currentPhase = ePhase.CodeMaking;

                return Enums.eGameState.Normal;
            }
            else
            {
                // Otherwise one try is spent and AddNewTries prepares the next row.
                tries -= 1;
                AddNewTries(solution);
            }
        }

        return Enums.eGameState.Normal;
    }

    public override Enums.eGameState GameLoop()
    {
        // A full board returns CanSubmit before the timer branch, so time does not run down while
        // every slot is filled.
        if (_board.color_count == toGuess)
        {
            return Enums.eGameState.CanSubmit;
        }
        else if (withTimer && currentPhase == ePhase.CodeBreaking)
        {
            time -= Time.deltaTime;
            // Below 10 s the tick sound starts once, and playing_tic_tac keeps it from restarting
            // each frame.
            if (time <= 10f && !playing_tic_tac)
            {
                tic_tac = PlayTicTac();
                StartCoroutine(tic_tac);
                playing_tic_tac = true;
            }
            // A timeout stops the tick sound and music and plays a ding, then ends the round like
            // a last failed try.
            if (time <= 0f)
            {
                StopCoroutine(tic_tac);
                SoundEventManager.I.StopLoopNow(AudioCollection.I.music_ingame_loop);
                SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_ding, 0f);
                playing_tic_tac = false;
                if (score1 == goal || score2 == goal)
                {
                    if (round % 2 != 0)
                    {
                        UIHandler.SetWinVersus(score1, score2);
                        TrackVersusEnd(Globals.I.level);
                        return Enums.eGameState.Over;
                    }
                }
                round += 1;
                turn += 1;
                BoardScript bs = UIMaking.GetComponentInChildren<BoardScript>(true);
                bs.Reset();
                bs.Set(toGuess);
                bs.interactable = true;
                _board = bs;
                InitBoard(FindObjectOfType<GameScript>().boards[0].transform.parent.gameObject, toGuess);
                currentPhase = ePhase.CodeMaking;

                return Enums.eGameState.Normal;
            }
        }      
        return Enums.eGameState.Normal;
    } 

    private void TrackVersusEnd(Level l)
    {
        // Builds an event path such as Game/Versus/WinVersus/Player1Won/10-4/ when tries are used,
        // with 10 allowed and 4 left; with a timer, a limit-remaining_ part comes before the tries
        // part.
        string name = "Game/";
        name += l.mode.ToString();
        name += "/WinVersus/";
        name += score1 == score2 ? "Draw/" : score1 > score2 ? "Player1Won/" : "Player2Won/";
        name += l.withTime ? Common.FormatSeconds(l.time, false) + "-" + Common.FormatSeconds(time, false) + "_" : string.Empty;
        name += l.withTries ? l.tries.ToString() + "-" + tries.ToString() + "/" : string.Empty;
        PluginScript.Instance.track(name);
    }
}
