/*
 * Acts as the EnhancedScroller delegate for a lobby list of QqRoom entries. The scroller asks it
 * for the row count, a fixed row height and a recycled RoomInfoGUI cell per index, and it fills
 * each cell from the matching room. Start registers the delegate and publishes the static
 * INSTANCE. Callers then replace or edit the room list and call ReloadData so the scroller queries
 * everything again.
 */
using System.Collections.Generic;
using CardGame.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using SolvoZo.Game.QQ;
using UnityEngine;

namespace CardGame.QQ
{
    public class QQLobbyRoomList : MonoBehaviour, IEnhancedScrollerDelegate
    {
        [SerializeField] private EnhancedScroller m_scroller;
        [SerializeField] private EnhancedScrollerCellView m_scrollItemPrefabs;

        public static QQLobbyRoomList INSTANCE;

        [SerializeField]
        internal List<QqRoom> m_QQRoomInfo = new List<QqRoom>();
        [SerializeField] private float CellSize = 35.4f;

        public List<QqRoom> QQRoomInfoSTANDARD {
        get{
            return m_QQRoomInfo;
        }
        set {
            m_QQRoomInfo = value;
        }
        }

        void Start()
        {
            INSTANCE = this;
            m_scroller.Delegate = this;
        }

        public void ReloadData()
        {
            m_scroller.ReloadData();
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return m_QQRoomInfo.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return CellSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // The prefab must carry a RoomInfoGUI; otherwise the as-cast yields null and the
            // assignments below throw.
            RoomInfoGUI cellView = scroller.GetCellView(m_scrollItemPrefabs) as RoomInfoGUI;
            QqRoom data = m_QQRoomInfo[dataIndex];
            cellView.RoomName = data.Name;
            cellView.RoomMin = data.MinChip.ToString();
            cellView.RoomMax = data.MaxChip.ToString();
            cellView.RoomBlind = data.Blind.ToString("F0");
            cellView.RoomPlayerCount = data.PlayerCount;
            // Kept on the cell so its click handler can read the room Id at click time.
            cellView.RoomData = data;

            return cellView;
        }
    }
}
