/*
 * Classic mode plays by the shared AbstractMode rules unchanged: each override here only calls the
 * base version, and the slot-count InitBoard overload is inherited as is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Classic : AbstractMode
{
    public override void SetGame(object[] arr)
    {
        base.SetGame(arr);
    }
    public override void InitBoard(GameObject boardPanel, Enums.eColor[] solution)
    {
        base.InitBoard(boardPanel, solution);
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
