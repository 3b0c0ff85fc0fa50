/*
 * Runs the home screen. Buttons send inbox, leaderboard, friend-list, room-list and auto-match
 * requests, usually behind the loading panel, and the matching NetworkCallback events fill the
 * list views or change scene. Events are subscribed only while the component is enabled, except
 * the auto-match handler, which is added once per request and removed on its first reply or when
 * the object is destroyed. Leaderboard and friend replies are sorted by chips descending, with
 * wins as the tiebreaker, before being copied into the list views.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.Game.Data;
using CardGame.UI;
using SolvoZo.Locale.Messages;

namespace NewCardGame.Scene
{
    public class HomePage : MonoBehaviour
    {
        public InboxMessage inbox;
        [Header("Player Info")]
        public ProfileSettings profileSettings;
        [Header("LeaderBoard")]
        public PlayerRankList playerRank;
        public GameObject playerRankObject;
        [Header("Friends")]
        public PlayerFriendList friendList;
        public GameObject friendListObject;
        [Header("Audio")]
        public AudioMixer mixer;
        [Header("Invite")]
        public PesanList pesanList;
        public GameObject inviteButton;
        public UnityEngine.UI.Text VersionText;
        public UnityEngine.UI.Button StoreButton;
        /// <summary>
        /// Held in a field so the same delegate instance can later be unsubscribed.
        /// </summary>
        private System.Action<EnterRoomMessage> _onAutoMatch;

        private void Start()
        {
            VersionText.text = NetworkManager.Version;

            // Applies the saved volumes to the mixer's exposed parameters.
            mixer.SetFloat("SoundVolume", Settings.useSound);
            mixer.SetFloat("MusicVolume", Settings.useMusic);

            float sound;
            float music;

            mixer.GetFloat("SoundVolume", out sound);
            mixer.GetFloat("MusicVolume", out music);
        }

        private void OnEnable()
        {
            NetworkCallback.OnGetInbox += OnGetInbox;
            NetworkCallback.OnGetFriendList += OnGetFriends;
            NetworkCallback.OnGetLeaderboard += OnGetLeaderBoard;
            NetworkCallback.OnGetRoomList += OnGetRooms;
        }

        private void OnDisable()
        {
            NetworkCallback.OnGetInbox -= OnGetInbox;
            NetworkCallback.OnGetFriendList -= OnGetFriends;
            NetworkCallback.OnGetLeaderboard -= OnGetLeaderBoard;
            NetworkCallback.OnGetRoomList -= OnGetRooms;
        }

        /// <summary>
        /// Drops a pending auto-match handler if the scene closes before the room reply arrives.
        /// </summary>
        private void OnDestroy()
        {
            NetworkCallback.OnEnterRoom -= _onAutoMatch;
        }

        public void GetInbox()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.GetInbox();
        }
        private void OnGetInbox(InboxMessage message)
        {
            LoadingPanel.Instance.HidePanel();

            if (message.IsSuccess)
            {
                inbox = message;
                // Only a successful reply replaces the stored inbox; a failed one keeps the old
                // messages and just hides the loader.
                pesanList.Inbox = inbox.Messages;
                pesanList.Reload();
            }
        }

        public void SignOut()
        {
            NetworkManager.Logout();
        }

        public void GotoLobby()
        {
            Debug.Log("HomePage.GotoLobby()");

            // No loading panel is shown here; the scene change happens in OnGetRooms when the room
            // list arrives.
            NetworkManager.GetRooms();
        }

        public void GoToStore()
        {
            SceneManager.LoadScene("Main_Store");
        }

        /// <summary>
        /// The room list itself isn't used; any room-list reply while the page is enabled loads the
        /// lobby scene.
        /// </summary>
        private void OnGetRooms(List<global::SolvoZo.Game.QQ.QqRoom> roomList)
        {
            SceneManager.LoadScene("QQ_Lobby");
        }

        public void AutoMacth()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            
            // Removing the previous handler first keeps at most one pending handler when the
            // button is pressed repeatedly.
            NetworkCallback.OnEnterRoom -= _onAutoMatch;
            NetworkCallback.OnEnterRoom += _onAutoMatch = msg => 
            {
                // Unsubscribes itself on the first room-entry message, whether success or error,
                // so later room entries don't trigger it.
                NetworkCallback.OnEnterRoom -= _onAutoMatch;
                LoadingPanel.Instance.HidePanel();
                if (msg.IsError)
                    PopupPanel.Instance.Show("Automatch Error", msg.ErrorMessage);
            };

            NetworkManager.AutoMatchQqGame();
        }

        public void Rank()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.GetLeaderboard();
        }

        public void Friend()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.GetFriendList();
        }

        private void OnGetLeaderBoard(LeaderboardMessage message)
        {
            var datas = message.Leaderboard;

            var addData = false;
            // The list is rebuilt only if some incoming entry has no existing row with the same
            // name, chip and win values. An empty reply, or one whose entries all match, keeps the
            // current rows and order, including rows that are not in the reply.
            foreach (var player in datas)
            {
                if (playerRank.playerRankData.Exists(x => x.Name == player.Name && x.Chip == player.Chip && x.Win == player.Win) == false)
                    addData = true;
            }

            if (addData)
            {
                // OrderByDescending is a stable sort, so sorting by wins and then by chips orders
                // rows by chips with ties broken by wins. For example, (100 chips, 5 wins), (100,
                // 9), (200, 1) becomes (200, 1), (100, 9), (100, 5).
                datas = datas.OrderByDescending(x => x.Win).ToList();
                datas = datas.OrderByDescending(x => x.Chip).ToList();

                playerRank.playerRankData.Clear();

                foreach (var player in datas)
                    playerRank.playerRankData.Add(player);
            }

            // The panel opens and reloads whether or not the rows changed.
            LoadingPanel.Instance.HidePanel();
            playerRankObject.SetActive(true);
            playerRank.Reload();
        }
        private void OnGetFriends(FriendListMessage message)
        {
            var datas = message.Friends;
            Debug.Log(datas.Count);

            datas = datas.OrderByDescending(x => x.Win).ToList();
            datas = datas.OrderByDescending(x => x.Chip).ToList();

            // Unlike the leaderboard, the friend rows are always replaced by the latest reply.
            friendList.playerRankData.Clear();

            foreach (var player in datas)
                friendList.playerRankData.Add(player);

            LoadingPanel.Instance.HidePanel();
            friendListObject.SetActive(true);
            friendList.Reload();
        }

        public void SortLeaderboardByChip()
        {
            // ToList builds a new list that is assigned to playerRankData; the stable sort keeps
            // the previous order among equal chip counts.
            playerRank.playerRankData = playerRank.playerRankData.OrderByDescending(x => x.Chip).ToList();
            playerRank.Reload();
        }

        public void SortLeaderboardByWin()
        {
            playerRank.playerRankData = playerRank.playerRankData.OrderByDescending(x => x.Win).ToList();
            playerRank.Reload();
        }
    }
}
