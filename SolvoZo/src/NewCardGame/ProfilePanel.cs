/*
 * Singleton panel showing another player's profile: name, chips, gender, photo, statistics and a
 * VIP label. Show fills the widgets from a UserData, asks the server whether the player is a
 * friend, then activates the panel. While enabled, it listens for the friend-check and
 * friend-added replies, which decide whether the add-friend button is visible. The button is
 * hidden before every request and shown again only by a reply.
 */
using UnityEngine;
using UnityEngine.UI;
using SolvoZo.Game.Data;
using CardGame.UI;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.UI;

namespace NewCardGame
{
    public class ProfilePanel : MonoBehaviour
    {
        public static ProfilePanel Instance;
        
        public Image photo;

        public Text nama;
        public Text chips;

        public Toggle female;
        public Toggle male;

        public Text statistics;
        public GameObject addFriend;

        public GameObject VipLabel;

        /// <summary>
        /// Player last passed to Show; AddFriend reads its Id.
        /// </summary>
        private UserData _player;

        #region Monobehaviour
        private void Awake()
        {
            // Only the first instance registers; later ones stay out of Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // Hidden in Start after Awake has set Instance, so Show can still reach the inactive
            // panel.
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            NetworkCallback.OnCheckFriend += OnCheckFriend;
            NetworkCallback.OnFriendAdded += OnFriendAdded;
        }

        private void OnDisable()
        {
            NetworkCallback.OnCheckFriend -= OnCheckFriend;
            NetworkCallback.OnFriendAdded -= OnFriendAdded;
        }
        #endregion

        public void Show(UserData player, Sprite profilePicture)
        {
            _player             = player;

            nama.text           = player.Name;
            // "#,##0" groups thousands, e.g. 1234567 shows as 1,234,567 (separator depends on
            // culture).
            chips.text          = player.Chip.ToString("#,##0");

            // Gender is compared case-insensitively; any value other than "male" selects the
            // female toggle.
            male.isOn           = player.Gender.ToLower().Equals("male");
            female.isOn         = !male.isOn;

            photo.sprite        = profilePicture;

            // Play 0 gives 0 rather than dividing by zero; Win 3, Play 8 gives 37.5, shown as
            // "37.50%".
            float winRatio      = player.Play > 0 ? (float)player.Win / player.Play * 100f : 0f;

            statistics.text     = LanguageManager.Locale == LanguageManager.Language.Indonesia ?
            "Menang Terbesar : " + player.MaxChip.ToString("#,##0") +
            "\nMenang : " + player.Win +
            "\nKalah : " + player.Lose +
            "\nTotal Permainan : " + player.Play +
            "\nRasio Menang : " + winRatio.ToString("F2") + "%\n" :
            "Biggest Win : " + player.MaxChip.ToString("#,##0") +
            "\nWon : " + player.Win +
            "\nLost : " + player.Lose +
            "\nTotal Plays : " + player.Play +
            "\nWinning Ratio : " + winRatio.ToString("F2") + "%\n";

            // The button stays hidden for the local user's own profile, because no friend check is
            // sent.
            if (addFriend != null)
            {
                addFriend.SetActive(false);
                if (player.Username != NetworkManager.Username)
                {
                    NetworkManager.CheckIfFriend(player.Id);
                }
            }

            VipLabel.SetActive(_player.IsVip);

            gameObject.SetActive(true);
        }

        public void AddFriend()
        {
            // Hidden at once so a second tap can't repeat the request; OnFriendAdded shows it
            // again on error.
            addFriend.SetActive(false);
            NetworkManager.AddFriend(_player.Id);
        }

        public void OnCheckFriend(CheckFriendMessage msg)
        {
            // A failed check leaves the button hidden; a successful one shows it only for
            // non-friends.
            if (msg.IsSuccess)
            {
                addFriend.SetActive(!msg.IsFriend);
            }
        }

        public void OnFriendAdded(AddFriendMessage msg)
        {
            if(msg.IsError)
            {
                addFriend.SetActive(true);
            }
        }
    }
}
