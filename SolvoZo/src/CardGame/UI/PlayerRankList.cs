/*
 * Feeds a UserData list to an EnhancedScroller with fixed 47-unit rows, handing each
 * PlayerRankItem cell its user and its zero-based list position as the rank. Awake sets the static
 * instance; callers set playerRankData and call Reload to redraw.
 */
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using SolvoZo.Game.Data;
using UnityEngine;

namespace CardGame.UI
{
	public class PlayerRankList : MonoBehaviour, IEnhancedScrollerDelegate
	{
		public static PlayerRankList instance;
		public EnhancedScroller _scroller;
		public EnhancedScrollerCellView _cellPrefabs;
		[SerializeField]
		private List<UserData> _rankData = new List<UserData>();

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

		void Start ()
		{
			_scroller.Delegate = this;
		}

		public int GetNumberOfCells(EnhancedScroller scroller)
		{
			return _rankData.Count;
		}

		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
		{
			return 47f;
		}

		public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {

			PlayerRankItem cellView = _scroller.GetCellView (_cellPrefabs) as PlayerRankItem;
			UserData data = _rankData [dataIndex];

			cellView.Data = data;
			// The rank is the index itself, so the first entry gets 0.
			cellView.PlayerRank = dataIndex;

			return cellView;

		}

		public void Reload ()
		{
			_scroller.ReloadData();
		}
	}
}
