/*
 * One player in the leaderboard's scroller: rank (a badge for the first three), avatar, name, chips and
 * the VIP label, kept up to date while the player's data changes; its button (ShowPlayer) opens the profile.
 */
using CardGame.Utility;
using EnhancedUI.EnhancedScroller;
using NewCardGame;
using SolvoZo.Game.Data;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class PlayerRankItem : EnhancedScrollerCellView
    {
        public Image avatar;
        public Sprite avatarNull;
        public Image rankBadge;
        public Sprite[] rankBadgeSprite = new Sprite[3];
        public Text numRank;
        public Text playerName;
        public Text chipCount;
        public GameObject VipLabel;

        private UserData _data;

        /// <summary>
        /// Zero-based. Values below the badge count (0 to 2 with three sprites) show that badge
        /// instead of the number. The text is still set to value+1, so 4 shows "5.".
        /// </summary>
        public int PlayerRank
        {
            set
            {
                var badge = value < rankBadgeSprite.Length;
                rankBadge.gameObject.SetActive(badge);
                numRank.gameObject.SetActive(!badge);
                if (badge)
                    rankBadge.sprite = rankBadgeSprite[value];
                numRank.text = (value + 1) + ".";
            }
        }

        public UserData Data
        {
            get { return _data; }
            set
            {
                // Unsubscribes from the previous player first, so a reused cell stops refreshing
                // for data it no longer shows.
                if (_data != null)
                    _data.OnDataChanged.RemoveListener(Refresh);

                _data = value;
                // A null value fails here, because _data is used at once.
                _data.OnDataChanged.AddListener(Refresh);
                Refresh();
                _data.LoadAvatar();
            }
        }

        private void Refresh()
        {
            playerName.text = _data.Name;
            chipCount.text = _data.Chip.Money();
            // avatarNull stands in while Avatar is null; later data changes redraw through the
            // listener.
            avatar.sprite = _data.Avatar != null ? _data.Avatar : avatarNull;
            VipLabel.SetActive(_data.IsVip);
        }

        protected void Awake()
        {
            // Needs a Button on this object; clicking the whole cell opens the profile.
            GetComponent<Button>().onClick.AddListener(ShowPlayer);
        }

        public void ShowPlayer()
        {
            // Passes the sprite now shown, which is avatarNull when no avatar has loaded.
            ProfilePanel.Instance.Show(_data, avatar.sprite);
        }
    }
}
