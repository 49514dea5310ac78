/// <summary>
/// Game enums: cat colours with 0 as Empty, game modes, and round states.
/// </summary>
public class Enums
{
    // 1..8 are the cats, in CatColor order.
    public enum eColor { Empty = 0, Red, Blue, Yellow, Black, Orange, Pink, Green, Purple }

    public enum eMode { Classic, Enigma, Memory, Versus, BossClassic, BossEnigma, BossMemory }

    public enum eGameState { Normal, CanSubmit, Win, Lost, AskForNew, Over }
}
