/*
 * Fills a set of optional UI Text and Image fields with the signed-in user's profile from
 * NetworkManager.UserData. Each property writes only when its target is assigned, so a prefab may
 * leave any of them empty, and getters return null for missing ones. While enabled, the component
 * listens to NetworkCallback.OnUserDataChanged and redraws through OnUpdate. OnUpdate also runs
 * right away on enable when user data is already present. The static Instance points at the most
 * recently awakened component.
 */
using NewCardGame;
using SolvoZo.Game.Data;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.UI;
using SolvoZo.GUI;

namespace CardGame.UI
{
    using Utility;

    public class PlayerInfoGUI : MonoBehaviour
    {
        [Header("Assignable")]
        [SerializeField]
        internal Image m_playerAvatar;
        [SerializeField]
        internal Text m_playerName;
        [SerializeField]
        internal Text m_playerChip;
        [SerializeField]
        internal Text m_playerLevel;
        [SerializeField]
        internal Text m_playerWin;
        [SerializeField]
        internal Text m_playerLose;
        [SerializeField]
        internal Text m_playerPlayCount;
        [SerializeField]
        internal Text m_playerMaxChip;

        [Header("Config")]
        [SerializeField]
        private int _maxNameCharCount = -1;

        public Sprite PlayerAvatar
        {
            get
            {
                return m_playerAvatar != null ? m_playerAvatar.sprite : null;
            }

            set
            {
                if (m_playerAvatar)
                {
                    m_playerAvatar.sprite = value;
                }
            }
        }

        public string PlayerName
        {
            get
            {
                return m_playerName ? m_playerName.text : null;
            }

            set
            {
                if (m_playerName)
                {
                    if (_maxNameCharCount > 0)
                    {
                        // Example with a limit of 10: a 12-character name keeps its first 7
                        // characters plus "...", giving 10 characters.
                        if (value.Length <= _maxNameCharCount)
                            m_playerName.text = value;
                        else
                            m_playerName.text = value.Substring(0, _maxNameCharCount - 3) + "...";
                    }
                    else
                        m_playerName.text = value;
                }
            }
        }

        public string PlayerChip
        {
            get
            {
                return m_playerChip != null ? m_playerChip.text : null;
            }
            set
            {
                if (m_playerChip)
                {
                    // The setter doesn't store the string as given; it goes through
                    // ChipConverter.Chip2TextConverted, while SetPlayerChipUnConverted uses the
                    // unconverted variant.
                    m_playerChip.text = CardGame.Utility.ChipConverter.Chip2TextConverted((value));
                }
            }
        }

        public string PlayerLevel
        {
            get
            {
                return m_playerLevel != null ? m_playerLevel.text : null;
            }

            set
            {
                if (m_playerLevel)
                {
                    m_playerLevel.text = value;
                }
            }
        }

        public string PlayerWin
        {
            get
            {
                return m_playerWin != null ? m_playerWin.text : null;
            }

            set
            {
                if (m_playerWin)
                {
                    m_playerWin.text = value;
                }
            }
        }

        public string PlayerLose
        {
            get
            {
                return m_playerLose != null ? m_playerLose.text : null;
            }

            set
            {
                if (m_playerLose)
                {
                    m_playerLose.text = value;
                }
            }
        }

        public string PlayerPlayCount
        {
            get
            {
                return m_playerPlayCount != null ? m_playerPlayCount.text : null;
            }
            set
            {
                if (m_playerPlayCount)
                {
                    m_playerPlayCount.text = value;
                }
            }
        }

        public string PlayerMaxChip
        {
            get
            {
                return m_playerMaxChip != null ? m_playerMaxChip.text : null;
            }
            set
            {
                if (m_playerMaxChip)
                {
                    m_playerMaxChip.text = value;
                }
            }
        }

        [Header("Config")]
        public ProfileSettings profileSettings;

        public static PlayerInfoGUI Instance;

        public GameObject VipLabel;
        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            NetworkCallback.OnUserDataChanged.AddListener(OnUpdate);
            // Without this, a panel enabled after the data arrived would stay blank until the next
            // change event.
            if (NetworkManager.UserData != null)
            {
                OnUpdate();
            }
        }

        private void OnDisable()
        {
            NetworkCallback.OnUserDataChanged.RemoveListener(OnUpdate);
        }

        /// <summary>
        /// Requires NetworkManager.UserData to be set; every field is overwritten from it.
        /// </summary>
        private void OnUpdate()
        {
            UserData userData = NetworkManager.UserData;

            PlayerName = userData.Name;
            // The chip count is grouped with "#,##0" before the converter sees it.
            PlayerChip = userData.Chip.ToString("#,##0");
            PlayerWin = userData.Win.ToString();
            PlayerLose = userData.Lose.ToString();
            // Play count is derived, not stored: 12 wins and 8 losses show 20.
            PlayerPlayCount = (userData.Win + userData.Lose).ToString();

            PlayerMaxChip = userData.MaxChip.ToString();

            // A missing avatar keeps whatever sprite is already shown.
            if (userData.Avatar != null)
            {
                PlayerAvatar = userData.Avatar;
            }

            // VipLabel must be assigned, since it is used without the null check the text fields
            // get.
            VipLabel.SetActive(userData.IsVip);
        }

        /// <summary>
        /// Writes the chip text directly with the unconverted formatter instead of going through
        /// the PlayerChip setter.
        /// </summary>
        public void SetPlayerChipUnConverted(string chipNum)
        {
            if (m_playerChip)
            {
                m_playerChip.text = CardGame.Utility.ChipConverter.Chip2TextUnConverted((chipNum));
            }
        }

        /// <summary>
        /// Applies a new avatar when given one, then redraws all fields, so it carries OnUpdate's
        /// need for UserData.
        /// </summary>
        public void UpdateInfo(Sprite sprite)
        {
            if (sprite != null)
            {
                PlayerAvatar = sprite;
            }
            OnUpdate();
        }
    }
}
