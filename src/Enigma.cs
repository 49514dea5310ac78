/*
 * Sets up a puzzle that opens with rows already played. SetGame reads the prefilled row count
 * (arr[6]) and the number of slots to blank (arr[7]) and takes those rows off the try budget.
 * InitBoard runs the base setup, then SetHelp generates rows that never equal the solution, blanks
 * random slots, orders the rows so the closest to the solution comes last, and stores that row in
 * previousTry. The content padding and scrolling are then set from the prefilled count; submitting
 * and the frame loop are the base versions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Enigma : AbstractMode
{
    /// <summary>
    /// alreadyPlayed is the number of prefilled rows, capped at 4 for 3-slot codes; hidden is how
    /// many random slot blanks are made.
    /// </summary>
    int alreadyPlayed, hidden;

    public override void SetGame(object[] arr)
    {
        base.SetGame(arr);

        alreadyPlayed = (int)arr[6];
        hidden = (int)arr[7];

        // Prefilled rows use up tries: maxtries 10 with 3 prefilled rows leaves 7.
        tries = maxtries - alreadyPlayed;
    }

	public override void InitBoard(GameObject boardPanel, Enums.eColor[] solution)
    {

        base.InitBoard(boardPanel, solution);
        SetHelp(solution);
        boardPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        VerticalLayoutGroup v = ScrollBehavior.Content().GetComponent<VerticalLayoutGroup>();

        // Recomputes the padding set by the base InitBoard: from 4 prefilled rows on it is 0 with
        // scrolling enabled at factor 0; below that it drops by 110 per row, floored at 0, so 2
        // rows on a non-boss level give 500 - 220 = 280.
        v.padding.top = isBoss ? 425 : 500;

        if (alreadyPlayed >= 4)
        {
            v.padding.top = 0;
            ScrollBehavior.SetFactor(0);
            ScrollBehavior.Enable();
        }
        else
        {
            v.padding.top -= (110 * alreadyPlayed);
            if (v.padding.top < 0)
                v.padding.top = 0;
            ScrollBehavior.Disable();
        }
    }

    /// <summary>
    /// Builds the prefilled rows in the scroll content in generation order; their sibling order is
    /// rewritten after the sort at the end.
    /// </summary>
    private void SetHelp(Enums.eColor[] solution)
    {
        int randomIndex;
        int linesNeeded = 0;
        // With more colors than slots, the first two rows together show as many distinct colors as
        // possible: row one draws toGuess distinct colors from the full pool, row two draws what
        // is left and, once that runs out, picks colors not yet in its own row. With 6 colors and
        // 4 slots, row two gets the 2 unused colors plus 2 others.
        if (toGuess < Globals.I.level.colors.Count)
        {
            List<Enums.eColor> all;

            GameObject temp = Instantiate(Globals.I.pnlPref);
            temp.transform.SetParent(ScrollBehavior.Content());
            temp.transform.localScale = Vector3.one;

            BoardScript board = temp.GetComponent<BoardScript>();
            board.Reset();

            board.Set(solution.Length, _board.slots);
            // Each draw, a redraw of a row equal to the solution too, takes from the full pool.
            do
            {
                all = new List<Enums.eColor>(Globals.I.level.colors);
                for (int j = 0; j < toGuess; j++)
                {
                    randomIndex = Random.Range(0, all.Count);
                    board.slots[j].color = all[randomIndex];

                    all.RemoveAt(randomIndex);
                }
            } while (board.CheckSolution(solution));



            temp = Instantiate(Globals.I.pnlPref);
            temp.transform.SetParent(ScrollBehavior.Content());
            temp.transform.localScale = Vector3.one;

            board = temp.GetComponent<BoardScript>();
            board.Reset();

            board.Set(solution.Length, _board.slots);
            // A redraw of the second row does not refill all, so it draws from whatever the
            // previous attempt left.
            do
            {
                for (int j = 0; j < toGuess; j++)
                {
                    if (all.Count > 0)
                    {
                        randomIndex = Random.Range(0, all.Count);
                        board.slots[j].color = all[randomIndex];

                        all.RemoveAt(randomIndex);
                    }
                    else
                    {
                        do
                        {//i wanna stop people from burning their eyes. this will force the last colors to be different
                            randomIndex = Random.Range(0, Globals.I.level.colors.Count);
                        } while (board.ContainsColor(Globals.I.level.colors[randomIndex]));

                        board.slots[j].color = Globals.I.level.colors[randomIndex];
                    }
                }
            } while (board.CheckSolution(solution));

            // These two rows count toward alreadyPlayed.
            linesNeeded += 2;
        }

        // Repeats are allowed when the level permits duplicates or has fewer colors than slots.
        bool withDouble = (Globals.I.level.withDuplicate || Globals.I.level.colors.Count < solution.Length);

        // With 3 slots, at most 4 rows are generated. The cap also holds for the padding and
        // currentBoard set later, and gives back the tries of the rows not generated.
        if (solution.Length == 3 && alreadyPlayed > 4)
        {
            tries += alreadyPlayed - 4;
            alreadyPlayed = 4;
        }

        // Each further row reveals one solution color in a random empty slot when the level has
        // more than 3 colors or allows repeats. The rest is filled from the full palette with
        // repeats, or without them from a pool that loses each color used. Rows equal to the
        // solution or to an earlier row are destroyed and redrawn; only kept rows count.
        while (linesNeeded < alreadyPlayed)
        {
            GameObject temp = Instantiate(Globals.I.pnlPref);
            temp.transform.SetParent(ScrollBehavior.Content());
            temp.transform.localScale = Vector3.one;

            BoardScript board = temp.GetComponent<BoardScript>();
            board.Reset();

            board.Set(solution.Length, _board.slots);

            List<Enums.eColor> colorPool = new List<Enums.eColor>();
            for (int i = 0; i < Globals.I.level.colors.Count; i++)
            {
                colorPool.Add(Globals.I.level.colors[i]);
            }

            if (Globals.I.level.colors.Count > 3 || withDouble)
            {
                randomIndex = 0;
                do
                    randomIndex = Random.Range(0, solution.Length);
                while (board.slots[randomIndex].color != Enums.eColor.Empty);

                board.slots[randomIndex].color = solution[randomIndex];

                if (!withDouble)
                    colorPool.Remove(solution[randomIndex]);
            }
            for (int u = 0; u < solution.Length; u++)
            {
                if (board.slots[u].color != Enums.eColor.Empty)
                    continue;

                int index = Random.Range(0, withDouble ? Globals.I.level.colors.Count : colorPool.Count);
                board.slots[u].color = withDouble ? Globals.I.level.colors[index] : colorPool[index];

                if (!withDouble)
                    colorPool.RemoveAt(index);
            }

            //cancel a try if too similar to the correct answer. because you know... kinda useless if it's 100% (or max% possible) similar
            if (board.CheckSolution(solution))
            {
                DestroyImmediate(temp);
                continue;
            }

            if (CheckDoubleLine(board))
            {
                DestroyImmediate(temp);
                continue;
            }

            linesNeeded++;
        }

        BoardScript[] bss = ScrollBehavior.Content().GetComponentsInChildren<BoardScript>();
        // Each pass blanks a random slot in a random row among the first alreadyPlayed; the same
        // slot can be picked again, so fewer than hidden slots may end up blank.
        for (int i = 0; i < hidden; i++)
        {
            randomIndex = Random.Range(0, alreadyPlayed);
            int randomSlot = Random.Range(0, solution.Length);
            //Hide one
            bss[randomIndex].slots[randomSlot].color = Enums.eColor.Empty;
        }

        List<Transform> helppanels = new List<Transform>();
        for (linesNeeded = 0; linesNeeded < ScrollBehavior.Content().childCount; linesNeeded++)
        {
            helppanels.Add(ScrollBehavior.Content().GetChild(linesNeeded));
        }

        // Rows with more slots left unmatched by the two counts from CheckColorCount sort first;
        // on a tie, a higher second count comes first, then a lower first count. With 4 slots,
        // counts {1,1} (2 unmatched) sort before {2,1} (1 unmatched), so the closest row ends
        // last.
        helppanels.Sort((Transform a, Transform b) =>
        {
            BoardScript A = a.GetComponent<BoardScript>();
            BoardScript B = b.GetComponent<BoardScript>();

            int[] ca = A.CheckColorCount(solution);
            int[] cb = B.CheckColorCount(solution);

            int toBePlacedA = toGuess - (ca[0] + ca[1]);
            int toBePlacedB = toGuess - (cb[0] + cb[1]);

            if (toBePlacedA == toBePlacedB)
            {
                return ca[1] == cb[1] ? ca[0].CompareTo(cb[0]) : cb[1].CompareTo(ca[1]);
            }
            else
                return toBePlacedB.CompareTo(toBePlacedA);
        });

        // Writes the sorted order back as sibling indices so the display follows it.
        for (linesNeeded = 0; linesNeeded < helppanels.Count; linesNeeded++)
        {
            helppanels[linesNeeded].SetSiblingIndex(linesNeeded);
        }

        currentBoard = alreadyPlayed;

        // The last row after sorting becomes previousTry, so submitting it again is caught by
        // CheckPreviousLine.
        BoardScript lastTried = ScrollBehavior.Content().GetChild(ScrollBehavior.Content().childCount - 1).GetComponent<BoardScript>();
        for (linesNeeded = 0; linesNeeded < toGuess; linesNeeded++)
        {
            previousTry[linesNeeded] = lastTried.slots[linesNeeded].color;
        }
    }

    /// <summary>
    /// True if bs equals another content row in every slot; the last content child is skipped, as
    /// that is the candidate row SetHelp just added.
    /// </summary>
    public bool CheckDoubleLine(BoardScript bs)
    {
        int sum;
        BoardScript[] boardHelp = ScrollBehavior.Content().GetComponentsInChildren<BoardScript>();
        for (int i = 0; i < boardHelp.Length - 1; i++)
        {
            sum = 0;
            for (int slot = 0; slot < toGuess; slot++)
            {
                if (bs.slots[slot].color == boardHelp[i].slots[slot].color)
                    sum++;
                else
                {
                    // Setting slot to toGuess ends the inner loop at the first mismatch.
                    slot = toGuess;
                }
            }

            if (sum == toGuess)
                return true;
        }

        return false;
    }

    public override Enums.eGameState SubmitAnswer(BoardScript[] boards, Enums.eColor[] solution)
    {
        return base.SubmitAnswer(boards ,solution);
    }

    public override Enums.eGameState GameLoop()
    {
        return base.GameLoop();
    }
}
