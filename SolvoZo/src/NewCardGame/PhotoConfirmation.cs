/*
 * Confirmation dialog that previews a chosen avatar and uploads it as JPEG when accepted. Awake
 * wires the buttons and hides the dialog. While it is enabled, it listens for user-data changes
 * and upload errors, and either one hides the loading panel that SaveProfilePicture shows. Cancel
 * closes the dialog and reopens the parent's image picker.
 */
using UnityEngine;
using UnityEngine.UI;
using SolvoZo.Network;
using CardGame.UI;
using SolvoZo.Locale.Messages;

namespace NewCardGame
{
    public class PhotoConfirmation : MonoBehaviour
    {
        public Image PhotoDisplay;
        /// <summary>
        /// The setter destroys the old sprite and its texture before storing the new one, so this
        /// component owns and frees each sprite assigned to it.
        /// </summary>
        public Sprite AvatarSprite
        {
            get
            {
                return PhotoDisplay.sprite;
            }

            set
            {
                if (PhotoDisplay.sprite != null)
                {
                    Destroy(PhotoDisplay.sprite.texture);
                    Destroy(PhotoDisplay.sprite);
                }
                PhotoDisplay.sprite = value;
            }
        }

        public ProfileSettings Parent;

        public Button CloseButton;
        public Button OkButton;
        public Button CancelButton;

        private void Awake()
        {
            CloseButton.onClick.AddListener(OnClose);
            OkButton.onClick.AddListener(SaveProfilePicture);
            CancelButton.onClick.AddListener(OnCancel);

            // Hidden after the button wiring, so it starts inactive; network subscriptions wait
            // for OnEnable.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            Debug.Log("PhotoConfirmation enabled.");
            NetworkCallback.OnUserDataChanged.AddListener(OnProfileUpdated);
            NetworkCallback.OnUploadPhotoError += OnPhotoUpdateFailed;
        }

        private void OnDisable()
        {
            NetworkCallback.OnUserDataChanged.RemoveListener(OnProfileUpdated);
            NetworkCallback.OnUploadPhotoError -= OnPhotoUpdateFailed;
        }

        /// <summary>
        /// Lets the user pick another image right after rejecting this one.
        /// </summary>
        void OnCancel()
        {
            OnClose();
            Parent.SelectImage();
        }

        void OnClose()
        {
            LoadingPanel.Instance.HidePanel();
            gameObject.SetActive(false);
        }

        void SaveProfilePicture()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            // Encodes the previewed sprite's texture, so a sprite must have been assigned and its
            // texture must allow encoding.
            NetworkManager.UpdateProfilePicture(PhotoDisplay.sprite.texture.EncodeToJPG());
        }

        void OnPhotoUpdateFailed(string err)
        {
            LoadingPanel.Instance.HidePanel();
            PopupPanel.Instance.Show("Change Photo Error", err);
        }

        /// <summary>
        /// Any user-data change counts as a successful upload and ends the wait.
        /// </summary>
        void OnProfileUpdated()
        {
            LoadingPanel.Instance.HidePanel();
        }
    }
}
