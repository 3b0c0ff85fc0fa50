/*
 * Shows one seat of the admin room: a player's name, chip count and profile picture, or an
 * empty-seat placeholder. UpdateData takes the server's user object and switches to the shared
 * local-user instance when the ids match. It then assigns Data, whose setter fills the labels.
 * When only a photo URL is known, the setter subscribes OnAvatarLoaded and starts the avatar load.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;
using CardGame.Utility;
using SolvoZo.Network;
using SolvoZo.Game.Data;
using Sfs2X.Entities.Data;

namespace Assets.Scripts.Admin
{
    public class AdminPlayerUI : MonoBehaviour
    {
        public RectTransform ChipTargetTransform;
        [Header("Profile")]
        public Text DisplayName;
        public Text Chip;
        public Image ProfilePicture;
        public Sprite DefaultProfilePicture;
        [Header("Card")]
        public GameObject FullSeat;
        public GameObject EmptySeat;

        /// <summary>
        /// Current user shown in this seat; null while the seat is empty.
        /// </summary>
        UserData _data;

        public string PhotoUrl
        {
            get { return Data?.Photo; }
        }

        public UserData Data
        {
            get { return _data; }
            set
            {
                // The previous user's listener is removed first, so a late avatar load for them
                // cannot overwrite the picture of the new occupant.
                if (_data != null)
                {
                    _data.OnDataChanged.RemoveListener(OnAvatarLoaded);
                }

                _data = value;
                if (_data == null)
                    return;

                DisplayName.text = _data.Name;
                Chip.text = ChipConverter.Chip2TextConverted(_data.Chip);
                // Resetting to the default picture stops a seat that changes occupant from keeping
                // the previous face while the new avatar loads.
                ProfilePicture.sprite = DefaultProfilePicture;

                if (_data.Avatar != null)
                {
                    ProfilePicture.sprite = _data.Avatar;
                }
                else if (!string.IsNullOrEmpty(_data.Photo))
                {
                    _data.OnDataChanged.AddListener(OnAvatarLoaded);
                    _data.LoadAvatar();
                }

            }
        }

        /// <summary>
        /// One-shot handler: it removes itself on the first change notification and falls back to
        /// the default sprite if the load left no avatar.
        /// </summary>
        void OnAvatarLoaded()
        {
            Data.OnDataChanged.RemoveListener(OnAvatarLoaded);
            ProfilePicture.sprite = _data.Avatar != null ? _data.Avatar : DefaultProfilePicture;
        }

        public void UpdateData(ISFSObject data)
        {
            if (data == null)
            {
                Data = null;
                FullSeat.SetActive(false);
                EmptySeat.SetActive(true);
                return;
            }

            FullSeat.SetActive(true);
            EmptySeat.SetActive(false);

            UserData userData = new UserData(data);
            // When the seat holds the local user, the shared NetworkManager.UserData is updated in
            // place and used, so there is a single copy with its listeners and cached avatar.
            if (userData.Id == NetworkManager.UserData.Id)
            {
                NetworkManager.UserData.Update(data);
                userData = NetworkManager.UserData;
            }

            Data = userData;
        }
    }
}
