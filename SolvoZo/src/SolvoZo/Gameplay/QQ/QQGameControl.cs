/*
 * Client-side controller for a QQ card table in Unity. Awake publishes the singleton, sets up chip
 * values and network callbacks, and creates the QqGame model. Start then asks the server for the
 * table state. Server updates go through OnGameUpdate, which syncs the model and runs the gameUI
 * animation for each game state. Sit and stand events attach or detach this object as a listener
 * on each QqPlayer and track the local seat. Player commands go to the server only while the local
 * player is in a hand, and bid increases are drawn as chip stacks sized by SpawnChip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CardGame.UI;
using CardGame.UI.SitPanel;
using DigitalRuby.Tween;
using Sfs2X.Entities.Data;
using SolvoZo.Enums;
using SolvoZo.Game.QQ;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Game.QQ.Messages;
using SolvoZo.Locale.Messages;
using SolvoZo.Main.Interfaces;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolvoZo.Gameplay.QQ
{
    /// <summary>
    /// Implements IQqPlayerListener so that each seated QqPlayer reports its state, bid and other
    /// changes back to this table controller.
    /// </summary>
    public class QQGameControl : MonoBehaviour, IQqPlayerListener
    {
        #region Fields

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null while no table scene is loaded.
        /// </summary>
        public static QQGameControl Instance;

        /// <summary>
        /// Chip denominations, one per chip graphic in gameUI.chips, filled with powers of ten in
        /// Awake.
        /// </summary>
        [HideInInspector] public int[] chipValue;
        public QQGameUI gameUI;
        public RaisePanel raisePanel;
        public GameObject newMessage;

        [HideInInspector] public int winner = -1;
        [Space] public JoinPanel joinPanel;
        public Slider chipToJoin;

        [HideInInspector]
        public GameState State = GameState.Idle;

        /// <summary>
        /// Becomes true when another player raises or goes all-in, and is reset only when an update
        /// arrives in the Start or Idle state.
        /// </summary>
        private bool _raised = false;

        public QqGame Game;

        public Action<QqPlayer> OnPlayerSit;
        public Action<QqPlayer> OnPlayerStand;

        #endregion

        #region Properties

        [HideInInspector]
        public int PlayerIndex { get { return Game.PlayerIndex; } }

        /// <summary>
        /// Null while the local user is standing, because SeatId is then -1.
        /// </summary>
        public QqPlayer Me
        { get { return SeatId == -1 ? null : Game.Players[SeatId]; } }

        /// <summary>
        /// -1 means the local user is not seated; OnSit sets it when the seated user's id matches
        /// the logged-in user.
        /// </summary>
        public int SeatId { get; private set; }

        public bool IsSitting => SeatId >= 0;

        /// <summary>
        /// Used as the guard for every command method, so nothing is sent unless the local player
        /// is seated and in the current hand.
        /// </summary>
        public bool IsPlaying => SeatId >= 0 && Game.Players[SeatId].IsPlaying;

        public bool Raised { get { return _raised; } }

        #endregion

        void Awake()
        {
            // Cache
            Instance = this;

            // Fields
            SeatId = -1;

            // Chip Value
            chipValue = new int[gameUI.chips.Length];
            // With four chip graphics this yields 10, 100, 1000 and 10000.
            for (int i = 0; i < chipValue.Length; i++)
            {
                chipValue[i] = (int)Math.Pow(10, i + 1);
            }

            // Callbacks
            NetworkCallback.OnGetMessage = OnGetMessage;
            // OnGetMessage is assigned with "=", replacing any other handler, while OnQuitRoom is
            // added with "+=".
            NetworkCallback.OnQuitRoom += OnQuitRoom;

            // Game
            Game = new QqGame()
            {
                OnDeal = () => gameUI.ShuffleCard(() => { }),
                OnPotChanged = (pot) => gameUI.SetPotText(pot)
            };
        }

        /// <summary>
        /// Unsubscribes both callbacks and stops running tweens without changing the values they
        /// were animating.
        /// </summary>
        void OnDestroy()
        {
            // Cache
            Instance = null;

            // Callbacks
            NetworkCallback.OnGetMessage -= OnGetMessage;
            NetworkCallback.OnQuitRoom -= OnQuitRoom;

            // Anim
            TweenFactory.StopAll(TweenStopBehavior.DoNotModify);
        }

        /// <summary>
        /// Runs as a coroutine, so the request goes out 0.1 s after the loading panel appears; the
        /// panel is hidden again by OnGameUpdate, OnSit or OnStand.
        /// </summary>
        IEnumerator Start()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            yield return new WaitForSeconds(0.1f);
            NetworkManager.RequestQqGameUpdate();
        }

        #region Control

        /// <summary>
        /// The seat is claimed only when the "id" in the message's "userData" object equals
        /// NetworkManager.UserData.Id; other players' sits just register the listener and raise
        /// OnPlayerSit.
        /// </summary>
        public void OnSit(QqPlayer player, ISFSObject obj)
        {
            LoadingPanel.Instance.HidePanel();
            var chair = player.ChairIndex;

            // Listeners
            player.AddListener(this);

            // Update seats
            var userDataObj = obj.GetSFSObject("userData");
            var userId = userDataObj.GetInt("id");
            if (userId == NetworkManager.UserData.Id)
            {
                SeatId = chair;
                OnQuitChanged(player, player.Quitting);
            }

            // On seat event
            OnPlayerSit?.Invoke(player);
        }

        /// <summary>
        /// OnPlayerStand fires before SeatId is reset, so handlers still see the local chair when
        /// the local user stands.
        /// </summary>
        public void OnStand(QqPlayer player)
        {
            LoadingPanel.Instance.HidePanel();

            // On seat event
            OnPlayerStand?.Invoke(player);

            // Update seats
            if (player.ChairIndex == SeatId)
            {
                SeatId = -1;
            }

            // Listeners
            player.RemoveListener(this);
        }

        /// <summary>
        /// Only failed commands produce feedback, shown as an error popup.
        /// </summary>
        public void OnCommand(QqCommandMessage msg)
        {
            if (msg.IsError)
            {
                PopupPanel.Instance.Show("Error", msg.ErrorMessage);
            }
        }

        /// <summary>
        /// Applies the server data first and clears the result and winner displays, then picks the
        /// animation from the resulting Game.State.
        /// </summary>
        public void OnGameUpdate(QqUpdateMessage msg)
        {
            LoadingPanel.Instance.HidePanel();
            Game.Update(msg.Data);
            gameUI.HideResult();
            gameUI.HideWinner();

            switch (Game.State)
            {
                case GameState.Start:
                case GameState.Idle:
                    _raised = false;
                    gameUI.ShuffleCardOff(Game);
                    break;

                case GameState.CollectBlind:
                    gameUI.ShuffleCardOff(Game);
                    // MovePlayer runs two seconds later through a coroutine started on gameUI.
                    gameUI.StartCoroutine(gameUI.Wait(() => { gameUI.MovePlayer(); }, 2f));
                    break;

                case GameState.Deal:
                    gameUI.ShuffleCard(() => { });
                    break;

                case GameState.Confirm:
                    gameUI.ShuffleCardFinish(Game);
                    break;

                case GameState.Reveal:
                    gameUI.ShuffleCardFinish(Game);
                    gameUI.SetWinner();
                    break;
            }
        }

        /// <summary>
        /// The new-message marker is shown only while the chat panel is closed.
        /// </summary>
        private void OnGetMessage(MessageMessage msg)
        {
            if (!ChatPanel.Instance.gameObject.activeSelf)
            {
                newMessage.SetActive(true);
            }
        }

        /// <summary>
        /// Ignored if already seated; a user with fewer chips than the room minimum gets an error
        /// popup instead of the join panel.
        /// </summary>
        public void SitHere(int seatId)
        {
            if (SeatId != -1)
                return;

            if (NetworkManager.UserData.Chip < Game.Room.MinChip)
            {
                PopupPanel.Instance.Show("Join Game Error", Errors.NotEnoughChips.ToMessage());
                return;
            }

            joinPanel.Set(NetworkManager.UserData, seatId);
            joinPanel.gameObject.SetActive(true);
        }

        public void ShowRaisePanel() => raisePanel.ShowPanel();

        /// <summary>
        /// Clears every OnQuitRoom handler, so later quit responses are not handled here; only a
        /// successful quit loads the main menu.
        /// </summary>
        private void OnQuitRoom(QuitRoomMessage msg)
        {
            NetworkCallback.OnQuitRoom = null;
            if (msg.IsSuccess)
            {
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
                SceneManager.LoadSceneAsync("Main_Menu");
            }
        }

        /// <summary>
        /// Greedy split from largest to smallest denomination, each count capped at 2, in
        /// largest-first order. With values 10, 100, 1000 and amount 2350: 2 of 1000 leaves 350,
        /// then 3 of 100 (capped to 2) leaves 50, then 5 of 10 (capped to 2), giving [2,2,2]. An
        /// amount under 10 gives [0,0,0] and then one extra entry, giving [0,0,0,1].
        /// </summary>
        private List<int> SpawnChip(long currenChip)
        {
            // Switch chip
            int sum = 0;
            List<int> chips = new List<int>();
            for (int i = chipValue.Length - 1; i >= 0; i--)
            {
                var count = (int)(currenChip / chipValue[i]);
                currenChip -= count * chipValue[i];
                sum += count;
                count = Mathf.Clamp(count, 0, 2);
                chips.Add(count);
            }


            if (sum == 0)
                chips.Add(1);

            return chips;
        }
        #endregion

        #region UI

        public void QuitToLobby()
        { NetworkManager.QuitRoom(); }

        /// <summary>
        /// Empty text is not sent; after sending, the field is cleared and refocused for the next
        /// message.
        /// </summary>
        public void SendMessage(InputField message)
        {
            if (!string.IsNullOrEmpty(message.text))
            {
                NetworkManager.SendPublicMessage(message.text);
                message.text = string.Empty;
                message.Select();
                message.ActivateInputField();
            }
        }
        #endregion

        #region Command
        public void Call()
        {
            if (!IsPlaying)
                return;
            NetworkManager.SendQqCommand(QqCommand.Call);
        }

        public  void Fold()
        {
            if (!IsPlaying)
                return;
            NetworkManager.SendQqCommand(QqCommand.Fold);
        }

        /// <summary>
        /// The raise amount is sent unchanged; no range check is done here.
        /// </summary>
        public void Raise(long value)
        {
            if (!IsPlaying)
                return;

            NetworkManager.SendQqRaiseCommand(value);
        }

        public  void ShuffleCard()
        {
            if (!IsPlaying)
                return;
            NetworkManager.SendQqCommand(QqCommand.Shuffle);
        }
        #endregion

        #region Player Events
        /// <summary>
        /// The chair index selects the player's UI slot. Bid starts that slot's timer with the
        /// room's bid time and shows the "your turn" text only to the local player. A Raise or
        /// AllIn hides the local bid panel, or marks _raised when another player made it.
        /// </summary>
        public void OnPlayerStateChanged(QqPlayer source, PlayerState state)
        {
            var player = gameUI.playerUI[source.ChairIndex];
            switch (state)
            {
                case PlayerState.Bid:
                    gameUI.SetGameStateText(source == Me ? Res.Get(ResType.YourTurn) : string.Empty);
                    player.StartTimer(Game.Room.BidTime);
                    player.ActiveMarker.SetActive(true);
                    break;

                case PlayerState.Call:
                    player.ActiveMarker.SetActive(false);
                    break;

                case PlayerState.Raise:
                case PlayerState.AllIn:

                    if (source == Me)
                        gameUI.PlayPanel.HideBid();
                    else
                        _raised = true;

                    Debug.Log($"QQGameControl.OnPlayerStateChanged() isMe?{source == Me} Raised?{_raised}");

                    player.ActiveMarker.SetActive(false);

                    break;

                default:
                    player.ActiveMarker.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Negative deltas are skipped; a zero delta still animates the single-entry result from
        /// SpawnChip.
        /// </summary>
        public void OnBidChanged(QqPlayer source, long delta)
        {
            if (delta < 0f)
                return;
            gameUI.BidAnimation(SpawnChip(delta), source.ChairIndex);
        }

        /// <summary>
        /// Relies on Unity's overloaded equality, so a destroyed controller reports false even
        /// while references to it remain.
        /// </summary>
        public bool Alive
        { get { return this != null; } }
        #endregion


        #region Nothing
        /// <summary>
        /// These listener callbacks take no action here; OnSit also calls OnQuitChanged with the
        /// player's current quitting flag.
        /// </summary>
        public void OnQuitChanged(QqPlayer source, bool quit)
        {
        }

        public void OnCardsChanged(QqPlayer source, QqCards cards)
        {
        }

        public void OnUserDataChanged(QqPlayer source, Game.Data.UserData data)
        {
        }

        public void OnCardComboChanged(QqPlayer source, QqCombo combo)
        {
        }

        public void OnChipChanged(QqPlayer source, long chip)
        {
        }

        public void OnChairIndexChanged(QqPlayer source, int index)
		{
		}
		#endregion
	}
}
