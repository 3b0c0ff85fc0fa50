/*
 * Backs the scrolling list of users the admin can invite. On enable it shows the loading panel and
 * requests the online users; the reply fills the full list, clears the search box and reloads.
 * _rankData holds every user, and _rankDataShow holds the subset whose name matches the search
 * text, which the scroller delegate methods read. Other code can fill the full list through
 * playerRankData and then call Reload.
 */
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using SolvoZo.Locale.Messages;
using JALTANIA.Unity;
using NewCardGame.UI;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.Game.Data;

namespace CardGame.UI
{
    public class AdminUserInviteList : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller _scroller;
        public EnhancedScrollerCellView _cellPrefabs;
        public InputField SearchText;
        public JALTANIA.Unity.Event.Invoker invoker;

        [SerializeField]
        private List<UserData> _rankDataShow = new List<UserData>();
        /// <summary>
        /// Full, unfiltered list; Start replaces it with a fresh empty list.
        /// </summary>
        private List<UserData> _rankData = new List<UserData>();

        public List<UserData> playerRankData
        {
            get { return _rankData; }
            set { _rankData = value; }
        }

        private void OnEnable()
        {
            LoadingPanel.Instance.ShowPanel(SolvoZo.Locale.Messages.Res.Get(ResType.PleaseWait));

            // The handler unsubscribes itself after the first reply, and OnDisable removes it in
            // case no reply came.
            NetworkCallback.OnGetOnlineUserList += OnOnlinePlayers;
            NetworkManager.GetOnlineList(false);
        }

        private void OnDisable()
        {
            NetworkCallback.OnGetOnlineUserList -= OnOnlinePlayers;
        }

        // Use this for initialization
        void Start()
        {
            _rankData = new List<UserData>();

            _scroller.Delegate = this;

            SearchText.onValueChanged.AddListener(delegate (string value)
            {
                // Case-insensitive substring match on the name, so typing "ab" keeps a name such
                // as "xAbc".
                _rankDataShow = _rankData.FindAll(x => x.Name.ToLower().Contains(value.ToLower()));

                _scroller.ReloadData();
            });
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _rankDataShow.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every row has the same fixed height.
            return 47f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // Takes a pooled cell of the prefab's type; the rank passed is the row's position in
            // the filtered list, not in the full list.
            AdminUserInviteItem item = _scroller.GetCellView(_cellPrefabs) as AdminUserInviteItem;

            UserData data = _rankDataShow[dataIndex];
            item.Data = data;
            item.PlayerRank = dataIndex;

            return item;
        }

        public void Reload()
        {
            _rankDataShow = _rankData.FindAll(x => x.Name.ToLower().Contains(SearchText.text.ToLower()));

            _scroller.ReloadData();
        }

        void OnOnlinePlayers(OnlinePlayerMessage msg)
        {
            NetworkCallback.OnGetOnlineUserList -= OnOnlinePlayers;
            UpdatePlayers(msg.Players);
        }

        void UpdatePlayers(List<UserData> players)
        {
            LoadingPanel.Instance.HidePanel();

            _rankData.Clear();
            foreach (var data in players)
            {
                _rankData.Add(data);
            }

            // Clearing the search text makes Reload show the whole new list.
            SearchText.text = string.Empty;
            Reload();
        }
    }
}
