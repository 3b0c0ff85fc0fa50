/*
 * Lists inbox Msg entries in an EnhancedScroller. As the scroller's delegate it reports the inbox
 * count and a fixed 47-unit row height, and fills a recycled PesanItem for each index. Awake sets
 * the static instance; callers assign Inbox and then call Reload to redraw.
 */
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using SolvoZo.Network.Messages;

namespace CardGame.UI
{
    public class PesanList : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public static PesanList instance;
        public EnhancedScroller _scroller;
        public PesanItem _cellPrefabs;
        [SerializeField]
        private List<Msg> _inbox = new List<Msg>();

        public List<Msg> Inbox {
            get {
                return _inbox;
            }
            set {
                _inbox = value;
            }
        }

        void Awake (){
            instance = this;
        }

        void Start ()
        {
            _scroller.Delegate = this;
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _inbox.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 47f;
        }

        public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {

            PesanItem cellView = _scroller.GetCellView (_cellPrefabs) as PesanItem;
            Msg message = _inbox [dataIndex];

            cellView.message = message;
            cellView.pesan.text = message.Message;

            // The claim button appears only for unread "chip" messages. Every other type hides it,
            // which also clears any state a recycled cell kept from an earlier row.
            if (message.Type == "chip") {
                cellView.claim.gameObject.SetActive (!message.IsRead ());
            } else {
                cellView.claim.gameObject.SetActive (false);
            }

            return cellView;

        }

        public void Reload ()
        {
            _scroller.ReloadData ();
        }
    }
}
