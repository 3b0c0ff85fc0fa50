/*
 * Scroller cell for one user in the admin invite list, showing rank, name, chip count, VIP label
 * and avatar. AdminUserInviteList assigns Data and PlayerRank for each visible row. The Data
 * setter fills the labels and may start an avatar load, which OnAvatarLoaded applies later. The
 * button invites the shown user by id through AdminRoomController.Invite.
 */
using EnhancedUI.EnhancedScroller;
using SolvoZo.Game.Data;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class AdminUserInviteItem : EnhancedScrollerCellView
    {
        [SerializeField]
        Image m_avatar = null;

        [SerializeField]
        Image m_rankBadge = null;

        [SerializeField]
        Sprite[] m_rankBadgeSprite = new Sprite[3];

        [SerializeField]
        Text m_numRank = null;

        [SerializeField]
        Text m_name = null;

        [SerializeField]
        Text m_chipCount = null;
        
        [SerializeField]
        Sprite m_playerAvatarNull;

        public GameObject VipLabel;

        int m_rank;
        long m_chip;
        Sprite m_avatarImage;

        public Button lacakButton;
        int _roomId;

        UserData _data;

        public string PlayerName { get { return _data.Name; } }

        public string Url { get { return _data.Photo; } }

        public string Username { get { return _data.Username; } }

        /// <summary>
        /// Falls back to the placeholder sprite while no avatar has loaded.
        /// </summary>
        public Sprite PlayerAvatar { get { return _data.Avatar == null ? m_playerAvatarNull : _data.Avatar; } }

        public long PlayerChip { get { return _data.Chip; } }

        public int PlayerRank
        {
            get { return m_rank; }
            set
            {
                // The stored rank is kept at zero or above, and the label is one-based: index 0
                // shows "1.".
                m_rank = (value < 0) ? 0 : value;

                // The badge is hidden for every rank, so only the numeric label is shown.
                m_rankBadge.gameObject.SetActive(false);
                m_numRank.gameObject.SetActive(true);
                m_numRank.text = ((value + 1) + ".");
            }
        }

        public UserData Data
        {
            get { return _data; }
            set
            {
                // Cells are recycled, so the listener on the previously shown user is removed
                // before the new one is bound.
                if (_data != null)
                {
                    _data.OnDataChanged.RemoveListener(OnAvatarLoaded);
                }

                _data = value;

                // Each label is written only when its reference is set, since a missing Unity
                // object tests as false.
                if (m_name)
                    m_name.text = _data.Name;
                if (m_chipCount)
                    m_chipCount.text = CardGame.Utility.ChipConverter.Chip2TextConverted(_data.Chip);

                if (m_avatar)
                {
                    if (_data.Avatar != null)
                    {
                        m_avatar.sprite = _data.Avatar;
                    }
                    else if (string.IsNullOrEmpty(_data.Photo))
                    {
                        m_avatar.sprite = m_playerAvatarNull;
                    }
                    else
                    {
                        // Until the load finishes, the cell keeps whatever sprite it already
                        // shows.
                        _data.OnDataChanged.AddListener(OnAvatarLoaded);
                        _data.LoadAvatar();
                    }
                }

                VipLabel.SetActive(_data.IsVip);
            }
        }

        void Awake()
        {
            lacakButton.onClick.AddListener(
                delegate
                {
                    Admin.AdminRoomController.Invite(_data.Id);
                });
        }

        /// <summary>
        /// One-shot: removes itself and changes the sprite only when an avatar was actually loaded.
        /// </summary>
        void OnAvatarLoaded()
        {
            Data.OnDataChanged.RemoveListener(OnAvatarLoaded);
            if (_data.Avatar != null)
            {
                m_avatar.sprite = _data.Avatar;
            }
        }

        public void ShowPlayer()
        {
            NewCardGame.ProfilePanel.Instance.Show(_data, PlayerAvatar);
        }
    }
}
