/*
 * Holds the client copy of one Qiu Qiu table and applies each server snapshot to it. Update copies
 * the table-wide numbers through setters that raise change callbacks. It then walks the seven seat
 * slots, creating, updating or removing QqPlayer objects and telling QQGameControl when someone
 * sits or stands. Room and Blind are read live from NetworkManager.QqRoom rather than stored here.
 */
using System;
using Sfs2X.Entities.Data;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Gameplay.QQ;

namespace SolvoZo.Game.QQ
{
    public class QqGame
    {
        /// <summary>
        /// One slot per seat, indexed by chair; null means the seat is empty.
        /// </summary>
        public QqPlayer[] Players = new QqPlayer[7];

        public Action OnDeal;
        public Action<int> OnPlayerIndexChanged;
        public Action<GameState> OnStateChanged;
        public Action<long> OnBidChanged;
        public Action<long> OnPotChanged;

        private int _playerIndex;
        private GameState _state;
        private long _bid;
        private long _pot;
        private int _openCards;

        public QqRoom Room => Network.NetworkManager.QqRoom;

        public int PlayerIndex
        {
            get => _playerIndex;
            set
            {
                // Unlike State, this raises OnPlayerIndexChanged on every assignment, even when
                // the value is the same.
                _playerIndex = value;
                OnPlayerIndexChanged?.Invoke(_playerIndex);
            }
        }

        public GameState State
        {
            get => _state;
            set
            {
                if (_state == value)
                    return;

                _state = value;
                OnStateChanged?.Invoke(_state);
            }
        }

        public long Bid
        {
            get => _bid;
            set
            {
                _bid = value;
                OnBidChanged?.Invoke(_bid);
            }
        }

        public long Pot
        {
            get => _pot;
            set
            {
                _pot = value;
                OnPotChanged?.Invoke(_pot);
            }
        }

        public long Blind => Room.Blind;

        public int OpenCards
        {
            get => _openCards;
            set
            {
                var oldValue = _openCards;
                _openCards = value;
                // OnDeal fires only when the count grows, so 2 to 3 fires once while a reset from
                // 5 to 0 stays silent.
                if(value > oldValue)
                    OnDeal?.Invoke();
            }
        }

        public void Update(ISFSObject data)
        {
            PlayerIndex = data.GetByte("player");
            Bid = data.GetLong("bid");
            Pot = data.GetLong("pot");
            // State is set before OpenCards, so OnStateChanged listeners run before OnDeal for the
            // same snapshot.
            State = (GameState)data.GetByte("state");
            OpenCards = data.GetByte("openCards");

            var tempPlayers = data.GetSFSArray("players");
            for (var i = 0; i < Players.Length; i++)
            {
                var playerData = tempPlayers.GetSFSObject(i);

                // Player leave
                if (playerData == null)
                {
                    // A slot that turns empty is reported to OnStand before the reference is
                    // dropped, so the handler still gets the leaving player.
                    if(Players[i] != null)
                        QQGameControl.Instance.OnStand(Players[i]);

                    Players[i] = null;
                    continue;
                }

                // Existing player
                if (Players[i] != null)
                {
                    Players[i].Update(playerData);
                    continue;
                }
                
                // A new seat entry without userData is skipped, and the slot stays null until a
                // later snapshot carries it.
                var userData = playerData.GetSFSObject("userData");
                if (userData == null)
                    continue;
                
                var player = new QqPlayer();
                Players[i] = player;
                // ChairIndex is set before OnSit and the first Update runs after it, so the sit
                // handler sees the chair but not yet the player's bid, chips or cards.
                player.ChairIndex = i;
                QQGameControl.Instance.OnSit(player, playerData);
                player.Update(playerData);
            }
        }
    }
}
