/*
 * Callbacks that a listener receives when a QqPlayer's data, state, bid, chips, quit flag, combo,
 * cards or chair index change; each passes that player as source.
 */
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Main.Interfaces;

namespace SolvoZo.Game.QQ
{
    public interface IQqPlayerListener : IListener
    {
        void OnUserDataChanged(QqPlayer source, UserData data);
        void OnPlayerStateChanged(QqPlayer source, PlayerState state);
        /// <summary>
        /// The bid argument is a change amount named delta, not a total.
        /// </summary>
        void OnBidChanged(QqPlayer source, long delta);
        void OnChipChanged(QqPlayer source, long chip);
        void OnQuitChanged(QqPlayer source, bool quit);
        void OnCardComboChanged(QqPlayer source, QqCombo combo);
        void OnCardsChanged(QqPlayer source, QqCards cards);
        void OnChairIndexChanged(QqPlayer source, int index);
    }
}
