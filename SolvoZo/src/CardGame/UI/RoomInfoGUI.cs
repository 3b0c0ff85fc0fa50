/*
 * Fills one lobby room row. The list sets name, chip limits, blind and player count through
 * properties that null-check their Text fields and pass chip strings through ChipConverter. The
 * player count redraws a row of seat icons. A click on the row's Button shows a loading panel and
 * asks the network layer to enter the room held in RoomData.
 */
using CardGame;
using CardGame.Utility;
using EnhancedUI.EnhancedScroller;
using SolvoZo.Game.QQ;
using SolvoZo.Helper;
using SolvoZo.Network;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;
namespace CardGame.UI {
    public class RoomInfoGUI : EnhancedScrollerCellView
    {
        [Header("Assignable")]
        [SerializeField] internal Text m_roomName;
        [SerializeField] internal Text m_roomMin;
        [SerializeField] internal Text m_roomMax;
        [SerializeField] internal Text m_roomBlind;
        [SerializeField] Image[] m_playerCountImg;
        [SerializeField] Sprite m_playerOn;
        [SerializeField] Sprite m_playerOff;
        internal QqRoom RoomData;

        private int m_numOfPlayer;

        public string RoomName
        {
            get { return m_roomName == null ? null : m_roomName.text; }
            set { if (m_roomName) m_roomName.text = value; }
        }

        public string RoomMin
        {
            get { return m_roomMin == null ? null : m_roomMin.text; }
            set { if (m_roomMin) m_roomMin.text = ChipConverter.Chip2TextUnConverted(value); }
        }

        public string RoomMax
        {
            get { return m_roomMax == null ? null : m_roomMax.text; }
            set { if (m_roomMax) m_roomMax.text = ChipConverter.Chip2TextUnConverted(value); }
        }

        public string RoomBlind
        {
            get { return m_roomBlind == null ? null : m_roomBlind.text; }
            set { if (m_roomBlind) m_roomBlind.text = ChipConverter.Chip2TextUnConverted(value); }
        }

        public int RoomPlayerCount
        {
            get { return m_numOfPlayer; }
            set
            {
                // Icons are only redrawn when the count differs from the stored value. For
                // example, with a stored 0, a new value of 3 and five images, the first three
                // icons turn on and the last two turn off.
                if (m_numOfPlayer != value)
                {
                    m_numOfPlayer = m_numOfPlayer < 0 ? 0 : value;

                    for (int count = m_playerCountImg.Length, j = 0; j < count; j++)
                    {
                        m_playerCountImg[j].sprite = j < m_numOfPlayer ? m_playerOn : m_playerOff;
                    }
                }

                m_numOfPlayer = value;
            }
        }

        void Awake()
        {
            // Requires a Button on the same object. The handler reads RoomData when clicked, so a
            // recycled cell enters whichever room it was last filled with.
            var button = GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                LoadingPanel.Instance.ShowPanel("Memuat Room");
                NetworkManager.EnterRoom(RoomData.Id);
            });            
        }
    }
}
