/*
 * Profile screen for the local user. It displays NetworkManager.UserData and saves name and gender
 * changes through the network. It also lets the user pick a new avatar with the Android image
 * picker. Each save shows a loading panel, and OnUserUpdate hides it and re-runs SetUp when the
 * server's user-data change arrives. The picker and network events are subscribed only while the
 * screen is enabled. A loaded image is cropped to a centred square, scaled to 512x512 and handed
 * to PhotoConfirmation for upload.
 */
using NewCardGame.Scene;
using UnityEngine;
using UnityEngine.UI;
using NewCardGame.UI;
using SolvoZo.Network;
using SolvoZo.Locale.Messages;
using SolvoZo.UI;
using System.IO;
using NewCardGame.Util;

namespace NewCardGame
{
    public class ProfileSettings : MonoBehaviour
    {
        public HomePage home;

        /// <summary>
        /// Its sprite, not avatar's, is what SetUp passes to PlayerInfoGUI.
        /// </summary>
        public Image avatarButton;
        public Image avatar;

        public Text chip;

        public Text displayName;
        public Text statistics;

        public ToggleButton male;
        public ToggleButton female;

        public GameObject VipLabel;

        #region Form
        [Header("Display Name")]
        public GameObject displayNameEditor;
        public InputField displayNameInputEditor;
        #endregion

        [Header("Display Name")]
        public PhotoConfirmation PhotoConfirmation;

        void Awake()
        {
            // Starts hidden; OnEnable runs SetUp every time the screen is shown.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            Debug.Log("ProfileSettings: " + name + " ENABLED");

            NetworkCallback.OnUserDataChanged.AddListener(OnUserUpdate);

            PickerEventListener.onImageSelect += OnImageSelect;
            PickerEventListener.onImageLoad += OnImageLoad;
            PickerEventListener.onError += OnError;
            PickerEventListener.onCancel += OnCancel;

            SetUp();
        }

        private void OnDisable()
        {
            NetworkCallback.OnUserDataChanged.RemoveListener(OnUserUpdate);

            PickerEventListener.onImageSelect -= OnImageSelect;
            PickerEventListener.onImageLoad -= OnImageLoad;
            PickerEventListener.onError -= OnError;
            PickerEventListener.onCancel -= OnCancel;
        }

        public void OnUserUpdate()
        {
            CardGame.UI.LoadingPanel.Instance.HidePanel();

            SetUp();
        }

        public void SetUp()
        {
            // Most widgets are null-checked, but VipLabel and avatarButton are used without checks
            // and must be assigned.
            var userData = NetworkManager.UserData;

            if (avatar != null && userData.Avatar != null)
            {
                avatar.sprite = userData.Avatar;
            }

            if (displayName != null)
            {
                displayName.text = userData.Name;
            }

            if (chip != null)
            {
                chip.text = userData.Chip.ToString("#,##0");
            }

            if (statistics != null)
            {
                float winPerc = 0f;
                if (userData.Play > 0)
                {
                    // Win is multiplied by 100 as an int before the float division: Win 7, Play 20
                    // gives 700 / 20 = 35, shown as "35.00%".
                    winPerc = (float)(userData.Win * 100) / userData.Play;
                }

                statistics.text = LanguageManager.Locale == LanguageManager.Language.Indonesia
                    ? "Menang Terbesar : " + userData.MaxChip.ToString("#,##0") +
                      "\nMenang : " + userData.Win +
                      "\nKalah : " + userData.Lose
                      + "\nTotal Permainan : " + userData.Play +
                      "\nRasio Menang : " + winPerc.ToString("F2") + "%"
                      + "\nTerakhir Login : " + userData.LoginTime + " " + userData.LoginDate
                    : "Largest Winning : " + userData.MaxChip.ToString("#,##0") +
                      "\nWon : " + userData.Win +
                      "\nLost : " + userData.Lose +
                      "\nTotal Play : " + userData.Play +
                      "\nWinning Ratio : " + winPerc.ToString("F2") + "%"
                      + "\nLast Login : " + userData.LoginTime + " " + userData.LoginDate;
            }

            if (male != null)
            {
                // female is updated only inside this male null check and is assumed to be assigned
                // alongside it.
                male.IsOn = userData.Gender.ToLower().Equals("male");
                female.IsOn = !male.IsOn;
            }

            VipLabel.SetActive(userData.IsVip);

            CardGame.UI.PlayerInfoGUI.Instance.UpdateInfo(avatarButton.sprite);
        }

        public void OnFemaleClick()
        {
            // Clicking the already-selected option returns early and sends no request.
            if (female.IsOn) return;

            female.IsOn = true;
            male.IsOn = false;

            SaveGender();
        }

        public void OnMaleClick()
        {
            if (male.IsOn) return;

            female.IsOn = false;
            male.IsOn = true;

            SaveGender();
        }

        public void SaveDisplayName()
        {
            // Trimmed first, so a name of only spaces is ignored like an empty one.
            var displayName = displayNameInputEditor.text.Trim();

            if (string.IsNullOrEmpty(displayName)) return;

            CardGame.UI.LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.UpdateDisplayName(displayName);
        }

        public void SaveGender()
        {
            var gender = male.IsOn ? "male" : "female";

            CardGame.UI.LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.UpdateGender(gender);
        }
        void OnImageSelect(string imgPath)
        {
            Debug.Log("Image Location : " + imgPath);
        }

        public void SelectImage()
        {
            // AndroidJavaClass works only on Android. The result comes back through the
            // PickerEventListener events subscribed in OnEnable.
            var androidJavaClass = new AndroidJavaClass("com.astricstore.imagevideocontactpicker.AndroidPicker");
            androidJavaClass.CallStatic("BrowseForImage", false, 1, 1);  // last : ASPECT RATIO (X/Y)
        }

        /// <summary>
        /// Returns null when the file is missing; the 2x2 texture is resized by LoadImage to the
        /// decoded image size.
        /// </summary>
        Texture2D LoadImage(string filePath)
        {
            Texture2D tex = null;
            byte[] fileData;
     
            if (File.Exists(filePath))
            {
                fileData = File.ReadAllBytes(filePath);
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            }
            return tex;
        }

        void OnImageLoad(string imgPath, Texture2D tex)
        {
            Debug.Log("OnImageLoad: Image path: " + imgPath);   
            Debug.Log("Texture width:" + tex.width + " height:" + tex.height);

            int w = tex.width;
            int h = tex.height;

            int x = 0;
            int y = 0;

            Debug.Log("Texture width:" + w + " height:" + h);

            //**Handles Non Square Dimensions by centering.**
            if (w > h){
                 Debug.Log("width is longer than height");
                 x = (w / 2) - (h / 2);
                 w = h;
            }else if (h > w){
                Debug.Log("height is longer than width");
                y = (h / 2) - (w / 2);
                h = w;
            }else{
                Debug.Log("square texture");
            }
            Debug.Log("Rect: x:" + x + " y:" + y + " w:" + w + " h:" + h);

            // Reading pixels needs a readable texture; the source can be destroyed next because
            // the pixels are now copied.
            Color[] pix = tex.GetPixels(x, y, w, h);
            Destroy(tex);

            Debug.Log("Pixels: " + pix.Length);

            // Uncompressed ARGB32 with no mipmaps, sized to the square crop.
            Texture2D destTex = new Texture2D(w, h, TextureFormat.ARGB32, false);
            destTex.SetPixels(0, 0, w, h, pix);
            destTex.Apply();

            // The 512x512 Rect in Sprite.Create below relies on destTex having this size after the
            // call.
            TextureScale.Bilinear(destTex, 512, 512);

            Debug.Log("Photo width:" + destTex.width + " height:" + destTex.height);

            // The AvatarSprite setter destroys any earlier preview sprite and its texture.
            PhotoConfirmation.AvatarSprite = Sprite.Create(destTex, new Rect(0.0f, 0.0f, 512, 512), new Vector2(0.5f, 0.5f));
            PhotoConfirmation.gameObject.SetActive(true);
            Debug.Log("PhotoConfirmation SHOULD be up");
            // Activates the dialog again if the first SetActive left it inactive or disabled.
            if (!PhotoConfirmation.isActiveAndEnabled)
            {
                PhotoConfirmation.gameObject.SetActive(true);
            }
            Debug.Log("PhotoConfirmation SHOULD be up NOW");
        }
        void OnError(string errorMsg)
        {
            Debug.Log("Error : "+errorMsg);
            // Picker errors go to the popup as well as the log; a cancel is only logged.
            CardGame.UI.PopupPanel.Instance.Show("Load Image Error", errorMsg);
        }

        void OnCancel() 
        {
            Debug.Log("Cancel by user");
        }
    }
}
