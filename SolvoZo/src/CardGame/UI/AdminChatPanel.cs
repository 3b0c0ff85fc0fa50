/*
 * Shows incoming public chat in an EnhancedScroller and sends typed text as public messages. Each
 * received message becomes a ChatItem with a starting height of 20, and the scroller reloads. When
 * the scroller asks for a cell, GetCellView fills a ChatTextItem and stores that cell's line-based
 * height back in the list, which later size queries use. The message handler is added in Start and
 * removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using NewCardGame;
using SolvoZo.Network;
using SolvoZo.Network.Messages;

namespace CardGame.UI
{
    public class AdminChatPanel : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public AudioSource MessageSfx;
        [SerializeField]
        private List<ChatItem> m_chatList = null;

        public EnhancedScroller _scroller;
        public ScrollRect scrollRect;
        public EnhancedScrollerCellView _cellViewPrefabs;
        Text m_bufferText;

        public InputField ChatInputField;
        public Button SendChatButton;

        public int maxLoadChat = 100000;

        // Use this for initialization
        protected void Start()
        {

            _scroller.Delegate = this;

            NetworkCallback.OnGetMessage += OnGetMessage;
            // Same send as SendChatAdmin but without refocusing the field; empty text is ignored.
            SendChatButton.onClick.AddListener
            (
                delegate
                {
                    if (string.IsNullOrEmpty(ChatInputField.text))
                        return;

                    NetworkManager.SendPublicMessage(ChatInputField.text);
                    ChatInputField.text = string.Empty;
                }
            );

        }

        public void SendChatAdmin()
        {
            if (string.IsNullOrEmpty(ChatInputField.text))
                return;

            NetworkManager.SendPublicMessage(ChatInputField.text);
            ChatInputField.text = string.Empty;

            // Gives focus back to the field so the admin can keep typing.
            ChatInputField.Select();
            ChatInputField.ActivateInputField();
        }


        protected void OnDestroy()
        {
            NetworkCallback.OnGetMessage -= OnGetMessage;
        }

        void OnGetMessage(MessageMessage msg)
        {
            // Only the sender and separator are coloured by the rich-text tag; the message is
            // appended as it came.
            AddChatText("<color=#FFFACD>" + msg.Sender + " : </color>" + msg.Message);
            MessageSfx.Play();
        }

        public void AddChatText(string chatText)
        {
            m_chatList.Add(new ChatItem()
            {
                cellSize = 20f,
                text = chatText
            });

            _scroller.ReloadData();
            // 0 is the bottom of a vertical ScrollRect, so the view jumps to the newest message.
            scrollRect.verticalNormalizedPosition = 0f;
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
            ChatTextItem chatTextItem = _scroller.GetCellView(_cellViewPrefabs) as ChatTextItem;
            chatTextItem.chatText = m_chatList[dataIndex].text;

            // The height follows the line count: three lines at lineHeight 20 give 60, which
            // GetCellViewSize then returns for this item.
            m_chatList[dataIndex].cellSize = chatTextItem.cellSize;

            return chatTextItem;
        }
    }
}
