/*
 * Drives the table lobby screen: on start it shows the player's chip total and fills the room
 * list, and every sort button or filter toggle rebuilds that list from NetworkManager.Rooms. Each
 * rebuild orders the rooms and keeps those matching the all-in flag and the full or not-full
 * choice. CheckVIP then splits them by minimum stake before roomList.ReloadData redraws. The three
 * toggle flags are state shared by every rebuild.
 */
using CardGame.QQ;
using SolvoZo.Game.QQ;
using SolvoZo.Network;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SolvoZo.Locale.Messages;
using CardGame.UI;
using CardGame.Utility;

namespace NewCardGame.Scene {
    public class QQRoomPage : MonoBehaviour {
        /// <summary>
        /// PlayerInfoPart
        /// </summary>

        #region PlayerInfoPart Attribute
        [Header("PlayerInfo")]
        public Text playerChip;
        #endregion

        /// <summary>
        /// RoomPart
        /// </summary>

        #region RoomPart Attribute
        [Header("RoomScroll")]
        public QQLobbyRoomList roomList;
        public Button VipButton;
        private Vector2 chipLimit;
        /// <summary>
        /// Filter flags read by every sort method. All start false, so the first list shows
        /// non-all-in rooms with free seats and a MinChip below 5000000.
        /// </summary>
        private bool allIn = false, isFull = false, isVIP = false;
        #endregion

        #region  Start
        private void Start() {
            // The chip total is shown abbreviated, e.g. 1234567 chips read as "1.2 M".
            playerChip.text = ChipConverter.Chip2TextConverted(NetworkManager.UserData.Chip.ToString());
            chipLimit = new Vector2(0, 5000000);
            SortByChip();
        }
        #endregion

        /// <summary>
        /// Each toggle stores its flag and rebuilds with SortByChip, so changing a filter replaces
        /// whatever sort order was last picked.
        /// </summary>
        public void ToggleAllIn(bool isAllin) {
            allIn = isAllin;
            SortByChip();
        }

        public void ToggleFull(bool isFull) {
            this.isFull = isFull;
            SortByChip();
        }

        public void ToggleVIP(bool isVIP) {
            this.isVIP = isVIP;
            SortByChip();
        }

        public void BackToHome() {
            // The loading panel is shown before the asynchronous load starts, so the screen is
            // covered while Main_Menu loads.
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            SceneManager.LoadSceneAsync("Main_Menu");
        }

        public void SortByName() {
            if (roomList.m_QQRoomInfo == null) {
                roomList.m_QQRoomInfo = new System.Collections.Generic.List<QqRoom>();
            }
            // Not-full keeps rooms with PlayerCount below MaxPlayer, and full keeps only exact
            // equality. A room whose count exceeded MaxPlayer would show under neither.
            if (!isFull) {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Name).Where(x => x.AllIn == allIn && x.PlayerCount < x.MaxPlayer).ToList();
            } else {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Name).Where(x => x.AllIn == allIn && x.PlayerCount == x.MaxPlayer).ToList();
            }
            CheckVIP();
            roomList.ReloadData();
        }

        public void SortByChip() {
            if (roomList.m_QQRoomInfo == null) {
                roomList.m_QQRoomInfo = new System.Collections.Generic.List<QqRoom>();
            }
            if (!isFull) {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Name).Where(x => x.AllIn == allIn && x.PlayerCount < x.MaxPlayer).ToList();
            } else {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Name).Where(x => x.AllIn == allIn && x.PlayerCount == x.MaxPlayer).ToList();
            }
            // Enumerable.OrderBy is a stable sort, so rooms with the same MinChip keep the name
            // order set above; two rooms at 1000 named B and A come out A then B.
            roomList.m_QQRoomInfo = roomList.m_QQRoomInfo.OrderBy(x => x.MinChip).ToList();
            CheckVIP();
            roomList.ReloadData();
        }

        public void SortByChipDesc() {
            if (roomList.m_QQRoomInfo == null) {
                roomList.m_QQRoomInfo = new System.Collections.Generic.List<QqRoom>();
            }
            if (!isFull) {
                // Descending order uses MaxChip, not MinChip, so this view ranks rooms by their
                // upper stake limit.
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderByDescending(x => x.MaxChip).Where(x => x.AllIn == allIn && x.PlayerCount < x.MaxPlayer).ToList();
            } else {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderByDescending(x => x.MaxChip).Where(x => x.AllIn == allIn && x.PlayerCount == x.MaxPlayer).ToList();
            }
            CheckVIP();
            roomList.ReloadData();
        }

        public void SortByBlind() {
            if (roomList.m_QQRoomInfo == null) {
                roomList.m_QQRoomInfo = new System.Collections.Generic.List<QqRoom>();
            }
            if (!isFull) {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Blind).Where(x => x.AllIn == allIn && x.PlayerCount < x.MaxPlayer).ToList();
            } else {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.Blind).Where(x => x.AllIn == allIn && x.PlayerCount == x.MaxPlayer).ToList();
            }
            CheckVIP();
            roomList.ReloadData();
        }

        public void SortByPlayer() {
            if (roomList.m_QQRoomInfo == null) {
                roomList.m_QQRoomInfo = new System.Collections.Generic.List<QqRoom>();
            }
            if (!isFull) {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.PlayerCount).Where(x => x.AllIn == allIn && x.PlayerCount < x.MaxPlayer).ToList();
            } else {
                roomList.m_QQRoomInfo = NetworkManager.Rooms.OrderBy(x => x.PlayerCount).Where(x => x.AllIn == allIn && x.PlayerCount == x.MaxPlayer).ToList();
            }
            CheckVIP();
            roomList.ReloadData();
        }

        /// <summary>
        /// Runs after the all-in and seat filters. The two branches split rooms at a MinChip of
        /// 5000000 with no overlap, so a room at exactly 5000000 shows only when VIP is on.
        /// </summary>
        private void CheckVIP() {
            if (!isVIP) {
                roomList.m_QQRoomInfo = roomList.m_QQRoomInfo.Where(x => x.MinChip<5000000).ToList();
            } else {
                roomList.m_QQRoomInfo = roomList.m_QQRoomInfo.Where(x => x.MinChip >= 5000000).ToList();
            }
        }
    }
}
