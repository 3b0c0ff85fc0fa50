/*
 * Keeps one seated player's state in step with server snapshots and reports every real change to
 * IQqPlayerListener listeners through Call. Update reads the snapshot and binds or refreshes the
 * UserData. It then pushes bid, chips, combo, prize, raise flag, quit flag, cards and finally
 * state through setters that fire only when the value differs. Dispose unhooks the UserData
 * listener, and CompareTo orders players for ranking by combo and card total.
 */
using System;
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.Events;

namespace SolvoZo.Game.QQ
{
    public class QqPlayer : EventDispatcher<IQqPlayerListener>, IDisposable, IComparable<QqPlayer>
    {
        public UserData Data => _data;

        public PlayerState State
        {
            get => _state;
            private set
            {
                if(_state == value)
                    return;

                _state = value;
                Call(l => l.OnPlayerStateChanged(this, value));
            }
        }

        public long Bid
        {
            get => _bid;
            private set
            {
                if(_bid == value)
                    return;

                // Listeners get the change, not the new total: a bid going from 100 to 250 reports
                // 150, and a drop reports a negative number.
                var delta = value - _bid;
                _bid = value;
                Call(l => l.OnBidChanged(this, delta));
            }
        }

        public long Chip
        {
            get => _chip;
            private set
            {
                if(_chip == value)
                    return;

                _chip = value;
                Call(l => l.OnChipChanged(this, value));
            }
        }

        public QqCombo CardCombination
        {
            get => _combo;
            private set
            {
                if(_combo == value)
                    return;

                _combo = value;
                Call(l => l.OnCardComboChanged(this, value));
            }
        }

        public bool Quitting
        {
            get => _quitting;
            private set
            {
                if(_quitting == value)
                    return;

                _quitting = value;
                Call(l => l.OnQuitChanged(this, value));
            }
        }

        public bool CanRaise { get; private set; }

        public QqCards Cards
        {
            get => _cards;
            private set
            {
                if(_cards == value)
                    return;

                // The old cards object loses its callback, so after being replaced it can no
                // longer raise OnCardsChanged for this player.
                if (_cards != null)
                    _cards.OnDataChanged = null;
                
                _cards = value;
                if (_cards != null)
                    _cards.OnDataChanged = () => Call(l => l.OnCardsChanged(this, _cards));
		        
                Call(l => l.OnCardsChanged(this, _cards));
            }
        }

        public int ChairIndex { get; set; }

        public long Prize { get; private set; }

        public bool IsPlaying =>
            State != PlayerState.Idle &&
            State != PlayerState.Spectator &&
            State != PlayerState.Fold;

        /// <summary>
        /// Read once at construction, so changing DebugStates later does not affect an existing
        /// player.
        /// </summary>
        private readonly bool _debug = NetworkManager.Instance.DebugStates;

        private UserData _data;
        private readonly UnityAction _dataChanged;
        private PlayerState _state;
        private long _bid;
        private long _chip;
        private QqCombo _combo;
        private bool _quitting;
        private QqCards _cards;

        public QqPlayer()
        {
            // Kept in a field so Dispose can remove the exact same delegate that Update added.
            _dataChanged = () => Call(l => l.OnUserDataChanged(this, _data));
            // Cards starts non-null, so Update can call Cards.Update without a null check.
            Cards = new QqCards();
        }

        public void Update(ISFSObject data)
        {
            if(_debug)
                Debug.Log("QqPlayer.Update(). State:" + State);
            
            var userData = data.GetSFSObject("userData");
            if (userData == null)
            {
                Debug.LogError("UserData SFSObject var is null on QQPlayer.Update!");
                return;
            }

            // On the first snapshot the local user reuses the shared NetworkManager.UserData
            // object, so changes to it reach both this seat and the rest of the client; other
            // players get their own UserData.
            if (Data == null)
            {
                _data = userData.GetInt("id") == NetworkManager.UserData.Id
                    ? NetworkManager.UserData
                    : new UserData(userData);   
                _data.OnDataChanged.AddListener(_dataChanged);
                _data.LoadAvatar();
            }
            else
            {
                // A different id in a later snapshot aborts the whole update, leaving bid, chips,
                // cards and state unchanged.
                if (userData.GetInt("id") != Data.Id)
                {
                    Debug.LogError("UserData SFSObject var have invalid ID on QQPlayer.Update!");
                    return;
                }
                // The seat's listeners of the data change show this snapshot's bid and chips.
                Bid = data.GetLong("bid");
                Chip = data.GetLong("chip");
                Data.Update(userData);
            }

            Bid = data.GetLong("bid");
            Chip = data.GetLong("chip");
            // Optional keys keep their previous value when absent, while bid, chip, cards and
            // state are read every time.
            if(data.ContainsKey("combo"))
                CardCombination = (QqCombo)data.GetByte("combo");
            if(data.ContainsKey("prize"))
                Prize = data.GetLong("prize");
            if(data.ContainsKey("canRaise"))
                CanRaise = data.GetBool("canRaise");
            if(data.ContainsKey("quit"))
                Quitting = data.GetBool("quit");
            Cards.Update(data.GetSFSArray("cards"));
            // State is assigned last so OnPlayerStateChanged listeners see the rest of this
            // snapshot already applied.
            State = (PlayerState)data.GetByte("state");
        }

        public void Dispose()
        {
            // A second call returns here because the first one cleared _data.
            if(Data == null)
                return;
            
            Data.OnDataChanged.RemoveListener(_dataChanged);
            _data = null;
        }

        public int CompareTo(QqPlayer other)
        {
            // Players without a combo sort after those with one, and two players without a combo
            // sort by higher card total first. Otherwise the higher combo value comes first: with
            // this combo 6 and the other 4, the result is 4 minus 6 = -2, so this player sorts
            // ahead.
            if (_combo == QqCombo.None && other.CardCombination != QqCombo.None)
                return 1;
		    
            if (other.CardCombination == QqCombo.None && _combo != QqCombo.None)
                return -1;
		    
            if (_combo == QqCombo.None && other.CardCombination == QqCombo.None)
                return other.Cards.Total - Cards.Total;

            return other.CardCombination - _combo;
        }
    }
}
