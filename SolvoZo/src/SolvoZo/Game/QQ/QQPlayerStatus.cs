/*
 * Declares nine status values that a QQ player can report.
 */
namespace SolvoZo.Game.QQ
{
    public enum QQPlayerStatus
    {
        ReadyToPlay,
        GetCard,
        Call,
        Fold,
        OpenCard,
        ReadyForWinner,
        Finish,
        Quit,
        Playing
    }
}
