/*
 * Login screen. Its buttons open the sign-in, sign-up, language and exit dialogs. After a sign-in
 * it loads Main_Menu, and after a sign-up it logs in with the credentials NetworkManager holds.
 * Start applies saved audio volumes and, when a username is saved and the host is not offline
 * mode, connects and logs in automatically. Each login handler sets NetworkCallback.OnLogin to
 * null when it runs, so it fires once and also removes any other OnLogin subscribers.
 */
using System;
using System.Collections;
using CardGame.UI;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.Scene;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace NewCardGame.Scene
{
    public class LoginPage : MonoBehaviour
    {
        public SignUpDialog SignUpDialog;

        public SignInDialog SignInDialog;

        public ExitDialog ExitDialog;

        public LanguageDialog LanguageDialog;

        public EmailConfirmDialog EmailConfirmDialog;

        public Button SignInButton;
        public Button SignUpButton;
        public Button LanguageButton;
        public Button ExitButton;

        public Text VersionText;

        [Header("Audio")] public AudioMixer mixer;

        private void Awake()
        {
            // set listener
            SignInButton.onClick.AddListener(SignInDialog.Show);

            SignUpButton.onClick.AddListener(SignUpDialog.Show);

            LanguageButton.onClick.AddListener(LanguageDialog.Show);
            ExitButton.onClick.AddListener(ExitDialog.Show);

            // A finished sign-in only switches scenes; the dialog handles the login itself.
            SignInDialog.OnSignInComplete += () =>
            {
                SceneManager.LoadSceneAsync("Main_Menu");
            };

            SignUpDialog.OnSignUpComplete += () =>
            {
                // The loading panel stays up until the login reply arrives.
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));

                // on login
                NetworkCallback.OnLogin += (loginMsg) =>
                {
                    // reset callback
                    NetworkCallback.OnLogin = null;

                    // This handler only hides the panel and shows errors; it loads no scene on
                    // success.
                    LoadingPanel.Instance.HidePanel();

                    // if error
                    if (loginMsg.IsError)
                    {
                        PopupPanel.Instance.Show("Error", loginMsg.Error.ToString());
                    }
                };

                // login
                NetworkManager.Login(NetworkManager.Username, NetworkManager.Password);
            };
        }

        private IEnumerator Start()
        {
            VersionText.text = NetworkManager.Version;

            // The stored settings values are passed directly as the mixer parameter values.
            mixer.SetFloat("SoundVolume", Settings.useSound);
            mixer.SetFloat("MusicVolume", Settings.useMusic);

            // Start is a coroutine, so this short wait delays the saved-login check without
            // blocking the frame.
            yield return new WaitForSeconds(0.1f);

            if (!string.IsNullOrEmpty(NetworkManager.SavedUsername) &&
                NetworkManager.Instance.Host != NetworkManager.ServerHost.OfflineMode)
            {
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.Connecting));

                AutoLogin();
            }
        }

        /// <summary>
        /// Adds the connection listener before calling Connect, so the login runs once the
        /// connection succeeds. The listener is not removed, so any later OnConnectionToServer
        /// invocation logs in again.
        /// </summary>
        private void AutoLogin()
        {
            Debug.Log("LoginPage.AutoLogin()");

            // when connection to server success
            NetworkCallback.OnConnectionToServer.AddListener(() =>
            {
                // try login
                Login(NetworkManager.SavedUsername, NetworkManager.SavedPassword, err => { LoadingPanel.Instance.HidePanel(); });
            });

            // connect
            NetworkManager.Connect();
        }

        /// <summary>
        /// The panel is hidden only through onLoginFailed; on success it is left showing.
        /// </summary>
        private void Login(string username, string password, Action<string> onLoginFailed)
        {
            Debug.Log("LoginPage.Login():" + username);

            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));

            // The handler clears OnLogin on its first run, so only one login reply is handled per
            // call.
            NetworkCallback.OnLogin += msg =>
            {
                // destroy callback
                NetworkCallback.OnLogin = null;

                // if error occured
                if (!msg.IsSuccess)
                {
                    // The null check lets callers omit the failure callback.
                    if (onLoginFailed != null)
                        onLoginFailed(msg.ErrorMessage);
                }
            };

            // login
            NetworkManager.Login(username, password);
        }
    }
}
