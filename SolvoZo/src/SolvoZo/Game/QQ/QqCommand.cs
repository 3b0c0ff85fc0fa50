/*
 * Declares QQ game command codes; Null comes first, so an unset command defaults to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Game.QQ
{
    public enum QqCommand
    {
        Null,
        Start,
        Sit,
        Stand,
        Idle,
        Ready,
        Pot,
        Deal,
        Wait,
        Bid,
        Call,
        Raise,
        Fold,
        AllIn,
        Shuffle,
        LastBid,
        Confirm,
        Win,
        Lose
    }
}
