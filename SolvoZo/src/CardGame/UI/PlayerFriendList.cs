/*
 * Shows friends or online players in an EnhancedScroller, filtered by a search box. Friend and
 * Online show a loading panel, subscribe a one-shot network callback and send the request. That
 * callback unsubscribes, copies the players into the full list, clears the search text and calls
 * Reload. Reload rebuilds the filtered list that the delegate methods read. OnEnable runs the
 * attached invoker each time the panel is enabled.
 */
using System.Collections.Generic;
using JALTANIA.Unity.Event;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using SolvoZo.Game.Data;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
	public class PlayerFriendList : MonoBehaviour, IEnhancedScrollerDelegate
	{
		public static PlayerFriendList instance;
		public EnhancedScroller _scroller;
		public EnhancedScrollerCellView _cellPrefabs;
		public InputField searchText;
		public Invoker invoker;
		[SerializeField]
		private List<UserData> _rankDataShow = new List<UserData> ();
		private List<UserData> _rankData = new List<UserData> ();

		public List<UserData> playerRankData {
			get {
				return _rankData;
			}
			set {
				_rankData = value;
			}
		}

		void Awake () {
			instance = this;
		}

		void OnEnable () {
			invoker.Invoke();
		}

		void Start ()
		{
			// Replaces the list, so anything assigned through playerRankData before Start is
			// discarded.
			_rankData = new List<UserData>();
			_scroller.Delegate = this;
		}

		public int GetNumberOfCells(EnhancedScroller scroller)
		{
			return _rankDataShow.Count;
		}

		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
		{
			return 47f;
		}

		public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {

			PlayerFriendItem cellView = _scroller.GetCellView (_cellPrefabs) as PlayerFriendItem;
			UserData data = _rankDataShow [dataIndex];

			cellView.Data = data;
			// The rank is the position in the filtered list, counted from zero.
			cellView.PlayerRank = dataIndex;

			return cellView;

		}

		public void Reload ()
		{
			// Case-insensitive substring match. Empty search text keeps every player, since
			// Contains of an empty string is true; for example "ab" matches a name "xAbc".
			_rankDataShow = _rankData.FindAll(x => x.Name.ToLower().Contains(searchText.text.ToLower()));
			_scroller.ReloadData ();
		}

		public void Friend () {
			LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
			NetworkCallback.OnGetFriendList += OnGetFriends;
			NetworkManager.GetFriendList();
		}

		public void Online () {
			Debug.Log("PlayerFriendList.Online()");
			LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
			NetworkCallback.OnGetOnlineUserList += OnOnlinePlayers;
			NetworkManager.GetOnlineList(true);
		}

		void OnGetFriends (FriendListMessage msg) {
			// Unsubscribing first means each request is handled by exactly one reply.
			NetworkCallback.OnGetFriendList -= OnGetFriends;
			UpdatePlayers(msg.Friends);
		}

		void OnOnlinePlayers (OnlinePlayerMessage msg) {
			NetworkCallback.OnGetOnlineUserList -= OnOnlinePlayers;
			UpdatePlayers(msg.Players);
		}

		void UpdatePlayers (List<UserData> players) {
			LoadingPanel.Instance.HidePanel();
			_rankData.Clear();
			foreach (var item in players) {
				_rankData.Add(item);
			}
			searchText.text = string.Empty;
			Reload();
		}
	}
}
