/*
 * Shows chat lines in a scrolling list. Each network message, or text passed to AddChatText, is
 * appended to m_chatList; the scroller then reloads and the view jumps to the bottom. The class is
 * the scroller's delegate, so the scroller asks it for the count, size and view of each cell.
 * Showing and hiding run a position tween instead of BasePanel's sequences, with _shown as the
 * guard. A blocker object is turned on by OnEnable and off by OnDisable.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using UnityEngine;
using UnityEngine.UI;
using JALTANIA.Unity.Animation;

namespace CardGame.UI
{
    public class ChatPanel : BasePanel, IEnhancedScrollerDelegate
    {
        public AudioSource MessageSfx;
        [SerializeField]
        private List<ChatItem> m_chatList;
        public EnhancedScroller _scroller;
        public ScrollRect scrollRect;
        public int maxLoadChat = 100000;
        public EnhancedScrollerCellView _cellViewPrefabs;
        public GameObject Blocker;
        private Text m_bufferText;
        public static ChatPanel Instance;

        private RectTransformTweener _tweener;
        private bool _shown;

        protected override void Awake()
        {
            Instance = this;
            _scroller.Delegate = this;

            _tweener = GetComponent<RectTransformTweener>();

            // The handler is added in Awake and removed in OnDestroy, so messages are still
            // collected while the panel is hidden.
            NetworkCallback.OnGetMessage += OnGetMessage;

            base.Awake();
        }

        protected void OnDestroy()
        {
            NetworkCallback.OnGetMessage -= OnGetMessage;
        }

        private void OnEnable()
        {
            Blocker.SetActive(true);
        }

        private void OnDisable()
        {
            Blocker.SetActive(false);
        }

        public override void ShowPanel(bool forceExe)
        {
            if (_shown) return;
            gameObject.SetActive(true);
            _tweener.StartTween();
            _shown = true;
        }

        public override void HidePanel(bool forceExe)
        {
            if (!_shown) return;
            var tween = _tweener.tweenLocalPosition.tweener;
            // The handler deactivates the panel once the reverse tween finishes, then clears
            // OnOnce so handlers don't pile up over repeated hides.
            tween.OnOnce += () => {
                _tweener.tweenLocalPosition.tweener.OnOnce = null;
                gameObject.SetActive(false);
            };

            _tweener.StartReverseTween();
            _shown = false;
        }

        public void AddChatText(string chatText)
        {
            // New items start at a height of 20; GetCellView later replaces it with the height the
            // cell view reports.
            m_chatList.Add(new ChatItem()
            {
                cellSize = 20,
                text = chatText
            });
            _scroller.ReloadData();
            // Zero is the bottom of a vertical ScrollRect, so the newest line comes into view.
            scrollRect.verticalNormalizedPosition = 0;
        }

        private void OnGetMessage(MessageMessage msg)
        {
            AddChatText("<color=#FFFACD>" + msg.Sender + " : </color>" + msg.Message);
            MessageSfx.Play();
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return m_chatList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return m_chatList[dataIndex].cellSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            ChatTextItem cellView = _scroller.GetCellView(_cellViewPrefabs) as ChatTextItem;
            cellView.chatText = m_chatList[dataIndex].text;
            // Stores the view's measured size so later GetCellViewSize calls for this index return
            // it.
            m_chatList[dataIndex].cellSize = cellView.cellSize;
            return cellView;
        }

        protected override void Initialize()
        {
            Blocker.SetActive(false);
        }
    }

    [System.Serializable]
    public class ChatItem
    {
        public string text;
        public float cellSize;
    }
}
