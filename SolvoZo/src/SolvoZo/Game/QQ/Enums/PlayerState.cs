/*
 * Declares fourteen per-player states for a QQ game, covering seating, betting actions and
 * outcomes.
 */
namespace SolvoZo.Game.QQ.Enums
{
    public enum PlayerState
    {
        Start,
        Spectator,
        Idle,
        Ready,
        Deal,
        Wait,
        Bid,
        Raise,
        Call,
        Fold,
        AllIn,
        Confirm,
        Win,
        Lose
    }
}
