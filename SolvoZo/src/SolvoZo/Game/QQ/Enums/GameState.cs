/*
 * Declares seven named phases that a QQ game can be in.
 */
namespace SolvoZo.Game.QQ.Enums
{
    public enum GameState
    {
        Start,
        Idle,
        CollectBlind,
        Deal,
        Bid,
        Confirm,
        Reveal
    }
}
